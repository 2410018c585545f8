// Stand-in for the DOTween library (not available here), written from the game's calls: the list of live tweens,
// stepped by the engine stand-in (EngineHost) once a frame, after LateUpdate, and at each physics step.
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class TweenRunner
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        // Forgets every tween: a new start of the player.
        public static void Reset()
        {
            _tweens.Clear();
        }

        // Normal tweens take the scaled time, SetUpdate(true) ones the unscaled time.
        public static void Update(float dt, float unscaledDt)
        {
            Step(UpdateType.Normal, dt, unscaledDt);
        }

        // SetUpdate(UpdateType.Fixed) tweens.
        public static void FixedUpdate(float dt)
        {
            Step(UpdateType.Fixed, dt, dt);
        }

        // The target was destroyed: its tweens are dropped without callbacks.
        public static void KillTarget(object target)
        {
            foreach (Tween t in _tweens)
            {
                if (ReferenceEquals(t.target, target)) t.active = false;
            }
            _tweens.RemoveAll(t => !t.active);
        }

        internal static void Add(Tween t)
        {
            _tweens.Add(t);
        }

        // Tweens made during a step (in a callback, say) first move at the next one.
        private static void Step(UpdateType type, float dt, float unscaledDt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.active && t.updateType == type) t.Advance(t.isIndependentUpdate ? unscaledDt : dt);
            }
            _tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in Of(target))
            {
                count++;
                t.DoKill(complete);
            }
            return count;
        }

        internal static int Complete(object target)
        {
            int count = 0;
            foreach (Tween t in Of(target))
            {
                if (t.loops < 0) continue;
                count++;
                t.DoComplete();
            }
            return count;
        }

        private static List<Tween> Of(object target)
        {
            return target == null ? new List<Tween>() : _tweens.FindAll(t => t.active && ReferenceEquals(t.target, target));
        }
    }
}
