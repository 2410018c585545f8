/// <summary>
/// Bullet kinds with explicit values 0 to 11, so each number stays fixed even if entries are
/// reordered.
/// </summary>
public enum BulletType_E
{
    b_small_e_small = 0,
    b_big_e_small = 1,
    b_small_e_medium = 2,
    b_big_enemy_medium = 3,
    b_small_e_big = 4,
    b_big_e_big = 5,
    Mine = 6,
    ProxMine = 7,
    small_missile=8,
    big_missile=9,
    small_granade=10,
    big_granade=11
}
