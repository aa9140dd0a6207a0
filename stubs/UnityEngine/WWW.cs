// Stand-in for Unity's WWW and WWWForm (UnityEngine): real HTTP through HttpClient. The setting
// GAME_SERVER_URL gives the base address that replaces the scheme and host of every request, so runs
// reach the GameServer stand-in on this machine; without it no request leaves the machine and each one
// ends with an error, as with no connection.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        public const string ServerSetting = "GAME_SERVER_URL";

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task<HttpResponseMessage> request;
        bool waitedAFrame, finished;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable(ServerSetting);
            if (string.IsNullOrEmpty(server))
            {
                failure = "Cannot resolve destination host (" + ServerSetting + " is not set)";
                return;
            }
            string target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            request = form == null ? client.GetAsync(target) : client.PostAsync(target, new FormUrlEncodedContent(form.fields));
        }

        /// A request takes at least one frame; after that the coroutine waits until it ends.
        public override bool keepWaiting
        {
            get
            {
                if (!waitedAFrame) return waitedAFrame = true;
                Finish();
                return false;
            }
        }

        void Finish()
        {
            if (request == null || finished) return;
            finished = true;
            try
            {
                HttpResponseMessage response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        public string error
        {
            get
            {
                Finish();
                return failure;
            }
        }

        public string text
        {
            get
            {
                Finish();
                return System.Text.Encoding.UTF8.GetString(body);
            }
        }

        /// The downloaded PNG's size is read from its header; the pixels are not decoded.
        public Texture2D texture
        {
            get
            {
                Finish();
                bool png = body.Length >= 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G';
                if (!png) return new Texture2D(8, 8);
                return new Texture2D(BigEndian(body, 16), BigEndian(body, 20));
            }
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
