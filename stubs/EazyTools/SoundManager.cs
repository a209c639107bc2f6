// Stand-in for the EazyTools SoundManager package (a sound device): no audio output, it only keeps track of what plays and for how long.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        private class Playing
        {
            public AudioClip clip;
            public float start;
            public bool loop;
        }

        private static readonly List<Playing> sounds = new List<Playing>();
        private static readonly List<Playing> music = new List<Playing>();

        public static void PlaySound(AudioClip clip)
        {
            PlaySound(clip, 1f, false);
        }

        /// <summary>Starts a one-shot sound (none for no clip). With ignoreDuplicates a clip that is
        /// still playing is not started again.</summary>
        public static void PlaySound(AudioClip clip, float volume, bool ignoreDuplicates)
        {
            if (clip == null) return;
            Prune(sounds);
            if (ignoreDuplicates && sounds.Exists(p => p.clip == clip)) return;
            sounds.Add(Start(clip, false));
        }

        /// <summary>Starts a music track and prints one line naming it. Volume changes nothing (nothing is
        /// heard); music is kept across scene loads whatever persist says (the game always passes true).</summary>
        public static void PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            if (clip == null) return;
            Prune(music);
            music.Add(Start(clip, loop));
            Console.WriteLine("Music: " + clip.name);
        }

        public static void StopAllMusic()
        {
            music.Clear();
        }

        public static bool isSoundPlaying(AudioClip clip)
        {
            Prune(sounds);
            return clip != null && sounds.Exists(p => p.clip == clip);
        }

        public static bool isMusicPlaying(AudioClip clip)
        {
            Prune(music);
            return clip != null && music.Exists(p => p.clip == clip);
        }

        internal static void ResetState()
        {
            sounds.Clear();
            music.Clear();
        }

        private static Playing Start(AudioClip clip, bool loop)
        {
            return new Playing { clip = clip, start = Time.time, loop = loop };
        }

        // A clip plays until its length has passed in game time; looped ones play until stopped.
        private static void Prune(List<Playing> list)
        {
            float now = Time.time;
            list.RemoveAll(p => !p.loop && (p.clip == null || now - p.start >= p.clip.length));
        }
    }
}
