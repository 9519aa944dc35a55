// Stand-in for DOTween (DG.Tweening): Tween, Sequence, Ease and LoopType, with the usual ease curves.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eases exist here; DOTween's Ease has many more.
    /// </summary>
    public enum Ease { Linear, InBack, OutBack, InBounce, OutBounce, InOutSine, InCubic }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal bool isIndependentUpdate;
        readonly Object target;
        readonly float duration;
        readonly System.Action begin;
        readonly System.Action<float> apply;
        Ease? ease;                 // null: DOTween's default ease, OutQuad
        int loops = 1;              // -1: endless
        LoopType loopType;
        System.Action complete;
        float elapsed;
        bool started;

        internal Tween(Object target, float duration, System.Action begin, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { this.isIndependentUpdate = isIndependentUpdate; return this; }
        public Tween OnComplete(System.Action complete) { this.complete = complete; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        // A zero-duration tween sets its end value at once; any other one goes to the runner.
        internal static Tween Run(Object target, float duration, System.Action begin, System.Action<float> apply)
        {
            Tween tween = new Tween(target, duration, begin, apply);
            if (duration > 0)
            {
                DOTweenRunner.Add(tween);
                return tween;
            }
            begin();
            apply(1);
            return tween;
        }

        // Spends dt seconds; true once the tween is over, dt then holds the time left unspent.
        internal virtual bool Step(ref float dt)
        {
            if (target == null)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            if (duration <= 0 || (loops > 0 && elapsed >= duration * loops))
            {
                dt = elapsed - duration * loops;
                Apply(loops - 1, 1);
                if (complete != null) complete();
                return true;
            }
            if (loops < 0)
            {
                elapsed %= 2 * duration;
            }
            int loop = (int)(elapsed / duration);
            Apply(loop, elapsed / duration - loop);
            dt = 0;
            return false;
        }

        // Yoyo plays every second loop backwards.
        void Apply(int loop, float t)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            switch (ease)
            {
                case Ease.Linear: break;
                case Ease.InBack: t = t * t * (2.70158f * t - 1.70158f); break;
                case Ease.OutBack: t -= 1; t = t * t * (2.70158f * t + 1.70158f) + 1; break;
                case Ease.InBounce: t = 1 - Bounce(1 - t); break;
                case Ease.OutBounce: t = Bounce(t); break;
                case Ease.InOutSine: t = (1 - Mathf.Cos(Mathf.PI * t)) / 2; break;
                case Ease.InCubic: t = t * t * t; break;
                default: t = t * (2 - t); break;
            }
            apply(t);
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    // Appended tweens play one after another, each from its target's value when it begins.
    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        internal Sequence() : base(null, 0, null, null) { }

        public Sequence Append(Tween tween)
        {
            DOTweenRunner.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        /// <summary>
        /// Loops, ease and OnComplete set on a Sequence are ignored here, while DOTween's Sequence
        /// honours them.
        /// </summary>
        internal override bool Step(ref float dt)
        {
            while (tweens.Count > 0 && tweens[0].Step(ref dt))
            {
                tweens.RemoveAt(0);
            }
            return tweens.Count == 0;
        }
    }
}
