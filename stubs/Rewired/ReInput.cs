namespace Rewired
{
    public static class ReInput
    {
        public static void Reset() { }
        public static void EndFrame() { }
    }
}
