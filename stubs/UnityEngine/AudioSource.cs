// Stand-in for Unity's UnityEngine.AudioSource: makes no sound.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        /// <summary>
        /// Silent here; Unity plays the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
