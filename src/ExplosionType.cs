/// <summary>
/// Six explosion variants, implicitly numbered 0 through 5 in declaration order.
/// </summary>
public enum ExplosionType
{
    SmallEnemyExplosion,
    MediumEnemyExplosion,
    BigEnemyExplosion,
    SmallGreen,
    MediumGreen,
    BigExplosionNoFlash
}
