// Stand-in for spine-unity's SkeletonAnimation component: builds a Skeleton and AnimationState from its SkeletonDataAsset and advances them each frame.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;
        public bool loop;
        public string AnimationName; // animation started on track 0 by Initialize

        // Runtime state: each copy made by Instantiate builds its own.
        [NonSerialized] private bool valid;
        [NonSerialized] private Skeleton skeleton;
        [NonSerialized] private Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get { Initialize(false); return skeleton; }
        }

        public Spine.AnimationState AnimationState
        {
            get { Initialize(false); return state; }
        }

        /// <summary>Builds skeleton and animation state from the asset (again when overwrite is set).
        /// Applies initialSkinName and the starting animation.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null) return;
            SkeletonData data = skeletonDataAsset.GetSkeletonData();

            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName))
                skeleton.SetSkin(initialSkinName);
            state = new Spine.AnimationState(data);
            valid = true;
            if (!string.IsNullOrEmpty(AnimationName))
                state.SetAnimation(0, AnimationName, loop);
        }

        /// <summary>Advances by Time.deltaTime * timeScale.</summary>
        void Update()
        {
            Initialize(false);
            if (!valid) return;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
