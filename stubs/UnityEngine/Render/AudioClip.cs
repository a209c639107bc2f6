// Stand-in for UnityEngine's AudioClip: a named clip with a length (no sound data here).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        AudioClip() { }

        /// <summary>For the host: a silent clip of that many seconds.</summary>
        public static AudioClip Create(string name, float seconds)
        {
            return new AudioClip { name = name, length = Math.Max(0f, seconds) };
        }
    }
}
