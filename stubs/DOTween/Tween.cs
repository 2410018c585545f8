// Stand-in for the DOTween library (not available here), written from the game's calls: a tween's clock (delay,
// loops, ease, speed), its end and kill, and the one value tweener behind every shortcut.
using System;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Float sums of frame times fall a hair short of the duration; this much counts as reaching it.
        private const double Epsilon = 1e-5;

        internal object target;
        internal bool targeted;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, isSpeedBased, isIndependentUpdate;
        internal UpdateType updateType;
        internal TweenCallback onComplete, onKill;
        internal bool active = true, started, completed;
        private float _elapsedDelay;
        private double _elapsed;

        internal Tween(float duration)
        {
            this.duration = duration;
            TweenRunner.Add(this);
        }

        // Reads the start value (after the delay) and resolves relative and speed-based ends.
        internal abstract void Startup();

        // Sets the value at a position between start (0) and end (1); incremental loops go beyond 1.
        internal abstract void Apply(float position);

        // A tween made on a target is dropped once that target is destroyed (a destroyed Object == null).
        internal bool TargetGone => targeted && (target as UnityEngine.Object) == null;

        internal void Advance(float dt)
        {
            if (TargetGone)
            {
                active = false;
                return;
            }
            if (!started)
            {
                _elapsedDelay += dt;
                if (_elapsedDelay < delay) return;
                dt = _elapsedDelay - delay;
                if (!Start()) return;
            }
            _elapsed += dt;
            if (duration <= 0f)
            {
                if (loops < 0) Set(0, 1f);
                else Finish();
                return;
            }
            int loop = (int)Math.Floor((_elapsed + Epsilon) / duration);
            if (loops >= 0 && loop >= loops) Finish();
            else Set(loop, Math.Clamp((float)((_elapsed - loop * (double)duration) / duration), 0f, 1f));
        }

        // Goes to the end and fires OnComplete; tweens that loop forever have no end.
        internal void DoComplete()
        {
            if (!active || completed || loops < 0) return;
            if (TargetGone)
            {
                active = false;
                return;
            }
            if (!started && !Start()) return;
            Finish();
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) DoComplete();
            if (!active) return;
            active = false;
            Call(onKill);
        }

        private bool Start()
        {
            started = true;
            try
            {
                Startup();
                return true;
            }
            catch (Exception e)
            {
                active = false;
                Report(e);
                return false;
            }
        }

        // Yoyo loops run back over the same curve; incremental loops start where the last one ended.
        private void Set(int loop, float p)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float e = Curves.Evaluate(ease, back ? 1f - p : p);
            try
            {
                Apply(loopType == LoopType.Incremental ? loop + e : e);
            }
            catch (Exception ex)
            {
                active = false;
                Report(ex);
            }
        }

        private void Finish()
        {
            Set(Math.Max(loops, 1) - 1, 1f);
            if (!active) return;
            completed = true;
            try
            {
                Call(onComplete);
            }
            finally
            {
                DoKill(false);
            }
        }

        private static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // As the engine does for scripts: logged, or thrown when the tests ask for it.
        private static void Report(Exception e)
        {
            UnityEngine.Debug.LogError(e.GetType().Name + " in a tween: " + e.Message + "\n" + e.StackTrace);
            if (EngineHost.ThrowErrors) ExceptionDispatchInfo.Capture(e).Throw();
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration)
        {
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        private readonly Values.Ops<T1> _ops;
        private readonly T1 _endValue;
        private T1 _start;
        private T1 _end;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Values.Ops<T1> ops)
            : base(duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _ops = ops;
        }

        internal override void Startup()
        {
            _start = _getter();
            _end = _ops.End(_start, _endValue, isRelative);
            if (isSpeedBased) duration = duration > 0f ? _ops.Distance(_start, _end) / duration : 0f;
        }

        internal override void Apply(float position)
        {
            _setter(_ops.Lerp(_start, _end, position));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    internal struct NoOptions
    {
    }
}

namespace DG.Tweening.Core.Surrogates
{
    // The game only names this namespace; an empty namespace is not in the assembly's metadata, so it holds this.
    internal static class Placeholder
    {
    }
}
