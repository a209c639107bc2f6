// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks that advance in time and fire keyed events and completions.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationStateData
    {
        private readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            if (skeletonData == null) throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
    }

    /// <summary>One animation playing on one track.</summary>
    public class TrackEntry
    {
        internal Animation animation;
        internal int trackIndex;
        internal bool loop;
        internal float trackTime;
        internal float lastTime = -1f; // track time of the previous update; -1 so events at 0 fire on the first one

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        public Animation Animation { get { return animation; } }
        public int TrackIndex { get { return trackIndex; } }
        public bool Loop { get { return loop; } set { loop = value; } }
        public float TrackTime { get { return trackTime; } set { trackTime = value; } }
        public float TimeScale { get; set; } = 1f;

        /// <summary>True once the animation has played through at least once.</summary>
        public bool IsComplete { get { return trackTime >= animation.Duration; } }

        /// <summary>Time within the animation: wrapped when looping, held at the end otherwise.</summary>
        public float AnimationTime
        {
            get
            {
                float d = animation.Duration;
                if (loop && d > 0) return trackTime % d;
                return Math.Min(trackTime, d);
            }
        }

        internal TrackEntryEventDelegate EventHandlers { get { return Event; } }
        internal TrackEntryDelegate CompleteHandlers { get { return Complete; } }

        public override string ToString() { return animation == null ? "<none>" : animation.Name; }
    }

    public class AnimationState
    {
        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }
        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return SetAnimation(trackIndex, animation, loop);
        }

        /// <summary>Replaces whatever plays on the track; the new entry starts at time 0.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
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

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        public void ClearTracks() { tracks.Clear(); }

        /// <summary>Advances every track by delta * TimeScale and fires the events and completions passed.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            TrackEntry[] current = tracks.ToArray();
            foreach (TrackEntry entry in current)
            {
                if (entry == null) continue;
                float last = entry.lastTime;
                entry.trackTime += delta * entry.TimeScale;
                entry.lastTime = entry.trackTime;
                Fire(entry, last, entry.trackTime);
            }
        }

        // Fires, in time order, each keyed event and each loop's end in (from, to] of track time.
        private void Fire(TrackEntry entry, float from, float to)
        {
            if (to <= from) return;
            Animation anim = entry.animation;
            float d = anim.Duration;
            IList<Event> keys = anim.Events;
            bool looped = entry.loop && d > 0;
            long firstLoop = looped ? Math.Max(0, (long)Math.Floor(from / d)) : 0;
            long lastLoop = looped ? (long)Math.Floor(to / d) : 0;
            for (long k = firstLoop; k <= lastLoop; k++)
            {
                float start = looped ? k * d : 0f;
                foreach (Event key in keys)
                {
                    if (key.Time > d) continue;
                    float at = start + key.Time;
                    if (at > from && at <= to)
                    {
                        if (!Dispatch(entry, key)) return;
                    }
                }
                float end = start + d;
                if (end > from && end <= to)
                {
                    if (!DispatchComplete(entry)) return;
                }
            }
        }

        private bool Dispatch(TrackEntry entry, Event e)
        {
            Call(entry.EventHandlers, entry, e);
            Call(Event, entry, e);
            return GetCurrent(entry.trackIndex) == entry; // a handler that replaced the entry ends its events
        }

        private bool DispatchComplete(TrackEntry entry)
        {
            Call(entry.CompleteHandlers, entry);
            Call(Complete, entry);
            return GetCurrent(entry.trackIndex) == entry;
        }

        // Each handler runs on its own; what it throws is reported by the host and the rest still run.
        private static void Call(TrackEntryEventDelegate handlers, TrackEntry entry, Event e)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { ((TrackEntryEventDelegate)d)(entry, e); }
                catch (Exception ex) { UnityEngine.EngineHost.ReportException(ex); }
            }
        }

        private static void Call(TrackEntryDelegate handlers, TrackEntry entry)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { ((TrackEntryDelegate)d)(entry); }
                catch (Exception ex) { UnityEngine.EngineHost.ReportException(ex); }
            }
        }
    }
}
