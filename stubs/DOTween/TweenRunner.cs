namespace DG.Tweening
{
    public static class TweenRunner
    {
        public static void Reset() { }
        public static void Update(float dt, float unscaledDt) { }
        public static void FixedUpdate(float dt) { }
        public static void KillTarget(object target) { }
    }
}
