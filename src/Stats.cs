/// <summary>
/// Four stat kinds with explicit, fixed values 0 to 3.
/// </summary>
public enum Stats
{
    Health = 0,
    Attack = 1,
    Speed = 2,
    AttackSpeed = 3
}
