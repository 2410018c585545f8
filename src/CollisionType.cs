/// <summary>
/// Four collision categories, implicitly numbered 0 (Violet) through 3 (Missile).
/// </summary>
public enum CollisionType
{
    Violet,
    Red,
    Green,
    Missile
}
