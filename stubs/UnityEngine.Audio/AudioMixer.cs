// Stand-in for Unity's UnityEngine.Audio.AudioMixer: keeps the values of its exposed parameters.
// Written for this project from the calls its scripts make; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        /// <summary>False, with 0, for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => m_Values.TryGetValue(name, out value);
    }
}
