/// <summary>
/// Muzzle flash sizes with fixed values 0 to 5, where None is the last value, 5.
/// </summary>
public enum MuzzleFlashType
{
    Default = 0,
    Small = 1,
    Medium = 2,
    Big = 3,
    Huge = 4,
    None = 5
}
