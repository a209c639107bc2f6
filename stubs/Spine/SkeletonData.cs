// Stand-in for the Spine runtime's skeleton data (SkeletonData, Animation, Skin, EventData, Event): names and timings only, no bones or meshes.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>What a skeleton knows: its animations, skins and event names.</summary>
    public class SkeletonData
    {
        internal readonly List<Animation> Animations = new List<Animation>();
        internal readonly List<Skin> Skins = new List<Skin>();
        internal readonly List<EventData> Events = new List<EventData>();

        public EventData FindEvent(string eventDataName)
        {
            return Events.Find(e => e.Name == eventDataName);
        }

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }

        public Skin FindSkin(string skinName)
        {
            return Skins.Find(s => s.Name == skinName);
        }
    }

    /// <summary>A named animation of known length; its timeline here holds only keyed events, in time order.</summary>
    public class Animation
    {
        internal readonly List<Event> Events = new List<Event>();

        public Animation(string name, float duration) { Name = name; Duration = duration; }

        public string Name { get; private set; }
        public float Duration { get; private set; }

        internal void AddEvent(Event e)
        {
            int i = Events.Count;
            while (i > 0 && Events[i - 1].Time > e.Time) i--;
            Events.Insert(i, e);
        }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>The setup data of a named event; every fired Event points at one of these.</summary>
    public class EventData
    {
        public EventData(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>An event fired at a time within its animation.</summary>
    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
    }
}
