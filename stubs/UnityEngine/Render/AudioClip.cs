// Stand-in for UnityEngine's AudioClip: a named clip with a length (no sound data here).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Length in seconds.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        AudioClip() { }

        /// <summary>Unity's signature: a clip of lengthSamples samples at frequency Hz.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        /// <summary>For the host: a silent clip of that many seconds (44100 Hz, mono).</summary>
        public static AudioClip Create(string name, float seconds)
        {
            return Create(name, (int)Math.Round(Math.Max(0f, seconds) * 44100), 1, 44100, false);
        }
    }
}
