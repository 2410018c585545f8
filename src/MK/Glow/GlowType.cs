/*
 * Two glow modes in the MK.Glow namespace: Selective is 0, Fullscreen is 1.
 */
namespace MK.Glow
{
    public enum GlowType
    {
        Selective,
        Fullscreen,
    }
}
