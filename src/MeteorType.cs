/// <summary>
/// Two meteor families in three sizes, where value = family × 3 + size; for example, MeteorB_Medium
/// is 1 × 3 + 1 = 4, matching MeteorSize order.
/// </summary>
public enum MeteorType
{
    MeteorA_Small = 0,
    MeteorA_Medium = 1,
    MeteorA_Big = 2,
    MeteorB_Small = 3,
    MeteorB_Medium = 4,
    MeteorB_Big = 5,
}
