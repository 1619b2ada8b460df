// Stand-in for Unity's audio module (UnityEngine.AudioSource, UnityEngine.AudioClip). No sound is made: playing a clip
// prints "[sfx] <clip name>" to standard output. Written for this project from the calls its scripts make.
using System;

namespace UnityEngine
{
    /// <summary>A sound asset. Clips here are blank placeholders named after their sound.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;

        [NonSerialized] private bool m_Playing;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        /// <summary>A blank clip ends as soon as it starts, so only a looping source keeps playing.</summary>
        public bool isPlaying => m_Playing && m_Loop;

        public void Play()
        {
            // As in Unity, a disabled or inactive source, or one without a clip, plays nothing.
            if (m_Clip == null || !isActiveAndEnabled)
                return;

            m_Playing = true;
            Console.WriteLine("[sfx] " + m_Clip.name);
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
