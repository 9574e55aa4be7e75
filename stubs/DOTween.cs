// Stand-in for DOTween (DG.Tweening), a small working replacement: sequences of moves, intervals
// and callbacks that run in order as frames pass. A runner object kept across scene loads updates
// them each frame, so tweens outlive a scene load unless cleared.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A step of a given duration; its time runs out in the frames' time.</summary>
    public class Tween
    {
        internal float duration, elapsed;
        bool begun;

        internal virtual void Begin() { }
        internal virtual void Apply(float progress) { }

        /// <summary>Uses what it needs of the time given; true when done.</summary>
        internal virtual bool Run(ref float time)
        {
            if (!begun) { begun = true; Begin(); }
            float used = System.Math.Min(time, duration - elapsed);
            elapsed += used;
            time -= used;
            Apply(elapsed >= duration ? 1 : elapsed / duration);
            return elapsed >= duration;
        }
    }

    /// <summary>Moves a transform linearly and ends exactly on the target; dies with its target.</summary>
    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Vector3 to;
        Vector3 from;

        internal Tweener(Transform target, Vector3 to, float duration) { this.target = target; this.to = to; this.duration = duration; }
        internal override void Begin() { if (target) from = target.position; }

        internal override void Apply(float progress)
        {
            if (target) target.position = progress >= 1 ? to : from + (to - from) * progress;
        }
    }

    class Callback : Tween
    {
        readonly TweenCallback callback;
        internal Callback(TweenCallback callback) { this.callback = callback; }

        internal override bool Run(ref float time)
        {
            callback();
            return true;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int index;

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            steps.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tween { duration = interval });
        public Sequence AppendCallback(TweenCallback callback) => Append(new Callback(callback));

        internal override bool Run(ref float time)
        {
            while (index < steps.Count && DOTween.active.Contains(this) && steps[index].Run(ref time)) index++;
            return index >= steps.Count;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static GameObject runner;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner);
            }
            active.Add(tween);
            return tween;
        }

        /// <summary>Kills all tweens.</summary>
        public static void Clear(bool destroy = false) => active.Clear();

        internal static void Update(float deltaTime)
        {
            foreach (var tween in active.ToList())
            {
                float time = deltaTime;
                if (active.Contains(tween) && tween.Run(ref time)) active.Remove(tween);
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => DOTween.Add(new Tweener(target, endValue, duration));
    }
}
