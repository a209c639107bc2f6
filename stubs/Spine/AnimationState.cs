// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks that advance in time and fire keyed events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    /// <summary>One animation playing on one track.</summary>
    public class TrackEntry
    {
        internal Animation animation;
        internal int trackIndex;
        internal bool loop;
        internal float trackTime;
        internal float lastTime = -1f; // track time of the previous update; -1 so events at 0 fire on the first one

        public Animation Animation { get { return animation; } }
        public bool Loop { get { return loop; } }

        /// <summary>True once the animation has played through at least once.</summary>
        public bool IsComplete { get { return trackTime >= animation.Duration; } }
    }

    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryEventDelegate Event;

        public AnimationState(SkeletonData data) { this.data = data; }

        /// <summary>Replaces whatever plays on the track; the new entry starts at time 0.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("SetAnimation: the skeleton has no animation " + animationName);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= tracks.Count) return null;
            return tracks[trackIndex];
        }

        /// <summary>Advances every track by delta and fires the keyed events passed.</summary>
        public void Update(float delta)
        {
            TrackEntry[] current = tracks.ToArray();
            foreach (TrackEntry entry in current)
            {
                if (entry == null) continue;
                float last = entry.lastTime;
                entry.trackTime += delta;
                entry.lastTime = entry.trackTime;
                Fire(entry, last, entry.trackTime);
            }
        }

        // Fires, in time order, each keyed event in (from, to] of track time, every loop passed.
        private void Fire(TrackEntry entry, float from, float to)
        {
            if (to <= from) return;
            Animation anim = entry.animation;
            float d = anim.Duration;
            bool looped = entry.loop && d > 0;
            long firstLoop = looped ? Math.Max(0, (long)Math.Floor(from / d)) : 0;
            long lastLoop = looped ? (long)Math.Floor(to / d) : 0;
            for (long k = firstLoop; k <= lastLoop; k++)
            {
                float start = looped ? k * d : 0f;
                foreach (Event key in anim.Events)
                {
                    if (key.Time > d) continue;
                    float at = start + key.Time;
                    if (at > from && at <= to)
                    {
                        Call(entry, key);
                        if (GetCurrent(entry.trackIndex) != entry) return; // a handler that replaced the entry ends its events
                    }
                }
            }
        }

        // Each handler runs on its own; what it throws is reported by the host and the rest still run.
        private void Call(TrackEntry entry, Event e)
        {
            if (Event == null) return;
            foreach (Delegate d in Event.GetInvocationList())
            {
                try { ((TrackEntryEventDelegate)d)(entry, e); }
                catch (Exception ex) { UnityEngine.EngineHost.ReportException(ex); }
            }
        }
    }
}
