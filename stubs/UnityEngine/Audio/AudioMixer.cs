// Stand-in for Unity's audio mixer (UnityEngine.Audio), for running the game without the engine: it keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        internal AudioMixer()
        {
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        // False for a parameter never set, as Unity answers for one it does not expose.
        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup()
        {
        }
    }
}
