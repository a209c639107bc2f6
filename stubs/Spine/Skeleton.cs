// Stand-in for the Spine runtime's Skeleton: the per-instance pose state (skin, flip, tint); no bones are modelled.
using System;

namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }

        /// <summary>The skin set by SetSkin; null until one is set (the default skin is then used), as in Spine.</summary>
        public Skin Skin { get; private set; }

        public bool FlipX;
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public void SetSkin(string skinName)
        {
            Skin found = Data.FindSkin(skinName);
            if (found == null) throw new ArgumentException("SetSkin: the skeleton has no skin " + skinName);
            Skin = found;
        }

        /// <summary>Slots hold no state in this stand-in, so there is nothing to put back.</summary>
        public void SetSlotsToSetupPose()
        {
        }
    }
}
