// Stand-in for spine-unity's SkeletonDataAsset: instead of exported skeleton files, the host fills in animations, skins and events by hand.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// The host describes the skeleton here (this takes the place of the exported skeleton file):
    ///   asset.AddAnimation("Attack", 1f, ("Attack", 0.5f));   // name, seconds, (event, time)...
    ///   asset.AddSkin("skin1");  asset.AddEvent("Step");
    /// GetSkeletonData builds one SkeletonData from that and caches it, so every SkeletonAnimation
    /// using the asset shares the same Animation/EventData objects (EventData compares by reference).
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        private class AnimationDef
        {
            public string name;
            public float duration;
            public (string evt, float time)[] events;
        }

        private readonly List<AnimationDef> animations = new List<AnimationDef>();
        private readonly List<string> skins = new List<string>();
        private readonly List<string> events = new List<string>();
        [NonSerialized] private SkeletonData skeletonData;

        /// <summary>Adds an animation of the given length (seconds) with its keyed events (event name,
        /// time in seconds). Event names not yet known are registered.</summary>
        public void AddAnimation(string name, float duration, params (string evt, float time)[] events)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (animations.Exists(a => a.name == name)) throw new ArgumentException("Animation already exists: " + name, "name");
            AnimationDef def = new AnimationDef { name = name, duration = duration, events = events ?? new (string, float)[0] };
            foreach ((string evt, float time) in def.events) AddEvent(evt);
            animations.Add(def);
            if (skeletonData != null) Apply(skeletonData, def);
        }

        /// <summary>Adds a skin name (a known name is ignored).</summary>
        public void AddSkin(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (skins.Contains(name)) return;
            skins.Add(name);
            if (skeletonData != null) skeletonData.Skins.Add(new Skin(name));
        }

        /// <summary>Registers an event name (a known name is ignored).</summary>
        public void AddEvent(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (events.Contains(name)) return;
            events.Add(name);
            if (skeletonData != null) skeletonData.Events.Add(new EventData(name));
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                SkeletonData data = new SkeletonData { Name = name };
                foreach (string e in events) data.Events.Add(new EventData(e));
                foreach (string s in skins) data.Skins.Add(new Skin(s));
                foreach (AnimationDef def in animations) Apply(data, def);
                skeletonData = data;
            }
            return skeletonData;
        }

        /// <summary>Drops the cached SkeletonData; the next GetSkeletonData builds it anew from the description.</summary>
        public void Clear()
        {
            skeletonData = null;
        }

        private static void Apply(SkeletonData data, AnimationDef def)
        {
            Animation animation = new Animation(def.name, def.duration);
            foreach ((string evt, float time) in def.events)
                animation.AddEvent(new Event(time, data.FindEvent(evt)));
            data.Animations.Add(animation);
        }
    }
}
