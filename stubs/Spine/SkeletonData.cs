// Stand-in for the Spine runtime's skeleton data (SkeletonData, Animation, Skin, EventData, Event): names and timings only, no bones or meshes.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>What a skeleton knows: its animations, skins and event names.</summary>
    public class SkeletonData
    {
        public string Name;
        public List<Animation> Animations = new List<Animation>();
        public List<Skin> Skins = new List<Skin>();
        public List<EventData> Events = new List<EventData>();

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null) throw new ArgumentNullException("eventDataName", "eventDataName cannot be null.");
            foreach (EventData e in Events)
                if (e.Name == eventDataName) return e;
            return null;
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
            foreach (Animation a in Animations)
                if (a.Name == animationName) return a;
            return null;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException("skinName", "skinName cannot be null.");
            foreach (Skin s in Skins)
                if (s.Name == skinName) return s;
            return null;
        }
    }

    /// <summary>A named animation of known length; its timeline here holds only keyed events.</summary>
    public class Animation
    {
        private readonly string name;
        private readonly List<Event> events = new List<Event>();

        public Animation(string name, float duration)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
            Duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get; set; }

        /// <summary>The keyed events, sorted by time (an event timeline).</summary>
        public IList<Event> Events { get { return events.AsReadOnly(); } }

        internal void AddEvent(Event e)
        {
            int i = events.Count;
            while (i > 0 && events[i - 1].Time > e.Time) i--;
            events.Insert(i, e);
        }

        public override string ToString() { return name; }
    }

    public class Skin
    {
        private readonly string name;

        public Skin(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
        }

        public string Name { get { return name; } }
        public override string ToString() { return name; }
    }

    /// <summary>The setup data of a named event; every fired Event points at one of these.</summary>
    public class EventData
    {
        private readonly string name;

        public EventData(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
        }

        public string Name { get { return name; } }
        public override string ToString() { return name; }
    }

    /// <summary>An event fired at a time within its animation.</summary>
    public class Event
    {
        private readonly EventData data;
        private readonly float time;

        public Event(float time, EventData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }
        public override string ToString() { return data.Name; }
    }
}
