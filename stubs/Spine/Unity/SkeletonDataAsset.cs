// Stand-in for spine-unity's SkeletonDataAsset: instead of exported skeleton files, the host fills in animations and skins by hand.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// The host describes the skeleton here (this takes the place of the exported skeleton file):
    ///   asset.AddAnimation("Attack", 1f, ("Attack", 0.5f));   // name, seconds, (event, time)...
    ///   asset.AddSkin("skin1");
    /// Every SkeletonAnimation using the asset shares its one SkeletonData, so the same
    /// Animation/EventData objects (EventData compares by reference).
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        private readonly SkeletonData data = new SkeletonData();

        /// <summary>Adds an animation of the given length (seconds) with its keyed events (event name,
        /// time in seconds). Event names not yet known are registered.</summary>
        public void AddAnimation(string name, float duration, params (string evt, float time)[] events)
        {
            Animation animation = new Animation(name, duration);
            foreach ((string evt, float time) in events)
            {
                EventData e = data.FindEvent(evt);
                if (e == null) data.Events.Add(e = new EventData(evt));
                animation.AddEvent(new Event(time, e));
            }
            data.Animations.Add(animation);
        }

        public void AddSkin(string name)
        {
            data.Skins.Add(new Skin(name));
        }

        public SkeletonData GetSkeletonData()
        {
            return data;
        }
    }
}
