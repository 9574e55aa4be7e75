// Stand-in for the Spine runtime (Spine, Spine.Unity), a renderer: it keeps the animation state the
// scripts set and the animation lengths the scene gives, and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop;
        public float timeScale = 1;
        public string AnimationName { get; set; }
    }

    public class SkeletonDataAsset : Object
    {
        /// <summary>Animation lengths in seconds, by name.</summary>
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        public SkeletonData GetSkeletonData(bool quiet) => new SkeletonData(lengths);
    }
}

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, float> lengths;
        internal SkeletonData(Dictionary<string, float> lengths) { this.lengths = lengths; }
        public Animation FindAnimation(string name) => lengths.TryGetValue(name, out float length) ? new Animation { name = name, duration = length } : null;
    }

    public class Animation
    {
        public string name;
        public float duration;
    }
}
