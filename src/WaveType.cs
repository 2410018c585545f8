/// <summary>
/// Four wave categories, implicitly numbered 0 (Small) to 3 (Hazard).
/// </summary>
public enum WaveType
{
    Small,
    Medium,
    Big,
    Hazard
}
