// Stand-in for DOTween (DG.Tweening), which no registry here serves: sequences of intervals,
// callbacks and linear float tweens with ids, advanced each frame of the Unity stand-in's loop by a
// MonoBehaviour of its own.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object id;
        internal bool killed;
        internal float elapsed;

        internal abstract float Duration { get; }

        // Applies the tween as it stands this long after its start.
        internal abstract void Goto(float time);

        internal virtual IEnumerable<Tween> WithParts()
        {
            yield return this;
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly DOSetter<float> setter;
        private readonly float from;
        private readonly float to;
        private readonly float duration;

        internal Tweener(DOSetter<float> setter, float from, float to, float duration)
        {
            this.setter = setter;
            this.from = from;
            this.to = to;
            this.duration = duration;
        }

        internal override float Duration => duration;

        internal override void Goto(float time)
        {
            setter(from + (to - from) * (duration > 0f ? Mathf.Clamp01(time / duration) : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        private class Part
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Part> parts = new List<Part>();
        private float duration;

        internal override float Duration => duration;

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            parts.Add(new Part { start = duration, tween = tween });
            duration += tween.Duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            parts.Add(new Part { start = duration, callback = callback });
            return this;
        }

        internal override void Goto(float time)
        {
            foreach (Part part in parts)
            {
                if (killed)
                {
                    return;
                }
                if (part.done || time < part.start)
                {
                    continue;
                }
                part.done = part.tween == null || time >= part.start + part.tween.Duration;
                if (part.tween == null)
                {
                    part.callback();
                }
                else if (!part.tween.killed)
                {
                    part.tween.Goto(time - part.start);
                }
            }
        }

        internal override IEnumerable<Tween> WithParts()
        {
            return base.WithParts().Concat(parts.Where(p => p.tween != null).SelectMany(p => p.tween.WithParts()));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static GameObject updater;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(setter, startValue, endValue, duration));
        }

        // Kills every tween of this id, also one appended inside a sequence.
        public static int Kill(object targetOrId)
        {
            List<Tween> killed = active.SelectMany(t => t.WithParts()).Where(t => !t.killed && Equals(t.id, targetOrId)).ToList();
            killed.ForEach(t => t.killed = true);
            return killed.Count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in active.ToList())
            {
                if (!tween.killed)
                {
                    tween.elapsed += deltaTime;
                    tween.Goto(tween.elapsed);
                }
                if (tween.killed || tween.elapsed >= tween.Duration)
                {
                    active.Remove(tween);
                }
            }
        }

        private static T Add<T>(T tween) where T : Tween
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenUpdater>();
            }
            active.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }
    }

    internal class DOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
