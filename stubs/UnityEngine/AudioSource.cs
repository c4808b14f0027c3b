// Stand-in for the Unity engine: AudioSource, playing state and volume (no sound is made).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool paused;

        public float volume { get; set; } = 1f;

        /// <summary>
        /// Only Stop or Pause clear it; Unity's clears when a clip ends too.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                isPlaying = true;
                paused = false;
            }
        }
    }
}
