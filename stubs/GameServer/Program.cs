// Stand-in for the game's web servers (feedback, time, offers, banner images, connection probe).
// An HttpListener on 127.0.0.1 answering the paths the game's code calls, in the formats its
// parsers expect. The game's HTTP client replaces scheme and host of every request with
// GAME_SERVER_URL, so these paths are reached here instead of the hosts the code names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static class Server
    {
        // A 1x1 fully transparent RGBA PNG.
        private static readonly byte[] BlankPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82
        };

        private static readonly object FeedbackLock = new object();

        // Listens on http://127.0.0.1:{port}/ and serves requests on a background thread.
        // Call Stop() on the returned listener to end it. folder holds feedback.txt and offers.txt.
        public static HttpListener Start(int port, string folder)
        {
            string dir = folder ?? AppContext.BaseDirectory;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread loop = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { break; } // stopped or closed
                    ThreadPool.QueueUserWorkItem(_ => Serve(context, port, dir));
                }
            });
            loop.IsBackground = true;
            loop.Name = "GameServer";
            loop.Start();
            return listener;
        }

        private static void Serve(HttpListenerContext context, int port, string dir)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string method = context.Request.HttpMethod;
                string path = context.Request.Url.AbsolutePath;
                bool get = method == "GET" || method == "HEAD";
                if (method == "POST" && path == "/BaL_Feedback/InsertFeedback.php")
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    Dictionary<string, string> form = ParseForm(body);
                    string email, message;
                    form.TryGetValue("email", out email);
                    form.TryGetValue("message", out message);
                    string line = Escape(email) + "\t" + Escape(message) + "\n";
                    lock (FeedbackLock)
                        File.AppendAllText(Path.Combine(dir, "feedback.txt"), line, new UTF8Encoding(false));
                    Reply(response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("OK"));
                }
                else if (get && path == "/InfoGames/CurrentTime.php")
                {
                    DateTime now = DateTime.Now;
                    string text = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}/{4}/{5}",
                        now.Day, now.Month, now.Year, now.Hour, now.Minute, now.Second);
                    Reply(response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
                }
                else if (get && path == "/store_offers/petitionOffer.php")
                {
                    Reply(response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Offers(dir, port)));
                }
                else if (get && path.StartsWith("/banners/", StringComparison.Ordinal)
                         && path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                {
                    Reply(response, 200, "image/png", BlankPng);
                }
                else if (get && path == "/")
                {
                    Reply(response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("OK"));
                }
                else
                {
                    Reply(response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found"));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try { Reply(response, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Error")); }
                catch (Exception) { }
            }
        }

        private static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        // Each record of offers.txt as "name$productId$imageUrl$iosPercent$androidPercent#".
        private static string Offers(string dir, int port)
        {
            string file = Path.Combine(dir, "offers.txt");
            if (!File.Exists(file))
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                string[] parts = line.Split('$');
                if (parts.Length > 2 && parts[2].StartsWith("/", StringComparison.Ordinal))
                    parts[2] = "http://127.0.0.1:" + port + parts[2];
                sb.Append(string.Join("$", parts)).Append('#');
            }
            return sb.ToString();
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                form[key] = value;
            }
            return form;
        }

        private static string Escape(string s)
        {
            return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
            string folder = args.Length > 1 ? args[1] : null;
            Start(port, folder);
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
