/// <summary>
/// Three meteor wave patterns, numbered 0 (TopRain) to 2 (Random).
/// </summary>
public enum MeteorWaveType
{
    TopRain, BottomRain, Random
}
