// Stand-in for the Spine runtime's Skeleton: the per-instance pose state (skin, flip, tint); no bones are modelled.
using System;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private Skin skin;

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
        }

        public SkeletonData Data { get { return data; } }

        /// <summary>The skin set by SetSkin; null until one is set (the default skin is then used), as in Spine.</summary>
        public Skin Skin { get { return skin; } set { SetSkin(value); } }

        public bool FlipX;
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public void SetSkin(string skinName)
        {
            Skin found = data.FindSkin(skinName);
            if (found == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            SetSkin(found);
        }

        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
        }

        /// <summary>Slots hold no state in this stand-in, so there is nothing to put back.</summary>
        public void SetSlotsToSetupPose()
        {
        }
    }
}
