/// <summary>
/// Mid-size enemy that moves by RandomY_Enemy_CS and exposes the busy state of its first weapon's
/// machine gun as Shooting, which can only be read after Move has cached that gun.
/// </summary>
public class B1_mid_Enemy : Base_Mid_Enemy_CS
{
    private RandomY_Enemy_CS _ranY;

    private MachineGun_eWeapon_CS _gun1;
    public bool Shooting => _gun1.Shooting;

    public override void Move()
    {
        Init();

        _ranY = GetComponent<RandomY_Enemy_CS>();
        _ranY.Move();
        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
    }
}
