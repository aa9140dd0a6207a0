// Stand-in for Unity's audio components (UnityEngine): AudioSource, AudioClip and AudioListener. They keep
// the values set and play nothing: a source is playing from Play or PlayDelayed until Stop or Pause.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip clipField;
        [SerializeField] float volumeField = 1f;
        [SerializeField] float pitchField = 1f;

        public AudioClip clip
        {
            get { return clipField; }
            set { clipField = value; }
        }

        public float volume
        {
            get { return volumeField; }
            set { volumeField = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return pitchField; }
            set { pitchField = value; }
        }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void PlayDelayed(float delay) { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
