// Stand-in for Unity's AudioSource (UnityEngine), for running the game without the engine: it keeps its settings, plays no sound.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play()
        {
        }

        public void PlayDelayed(float delay)
        {
        }

        public void Stop()
        {
        }
    }
}
