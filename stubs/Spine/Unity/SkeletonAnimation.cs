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
        [SerializeField] protected string _animationName; // animation started on track 0 by Initialize

        // Runtime state: each copy made by Instantiate builds its own.
        [NonSerialized] public bool valid;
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

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        /// <summary>Name of the animation on track 0; setting it plays that animation with the loop field.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        /// <summary>Builds skeleton and animation state from the asset (again when overwrite is set).
        /// Applies initialSkinName (other than "default") and the starting animation.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null) return;
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            if (data == null) return;

            // Spine draws through the object's MeshRenderer (sorting order lives there).
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();

            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
                skeleton.SetSkin(initialSkinName);
            state = new Spine.AnimationState(new AnimationStateData(data));
            valid = true;
            if (!string.IsNullOrEmpty(_animationName))
                state.SetAnimation(0, _animationName, loop);
        }

        /// <summary>Empties the animation tracks (used before swapping the asset and re-initializing).</summary>
        public virtual void ClearState()
        {
            if (state != null) state.ClearTracks();
        }

        /// <summary>Advances by Time.deltaTime * timeScale (the state applies its own TimeScale).</summary>
        void Update()
        {
            Initialize(false);
            if (!valid) return;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
