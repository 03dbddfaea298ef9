// Stand-in for Unity's UnityEngine.AudioSource: keeps the play state, makes no sound.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        /// <summary>
        /// True after Play() with a clip set.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            this.isPlaying = this.clip != null;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
