/*
 * Mid-size enemy whose Move initializes it, marks it as moving and caches the machine gun on its
 * first weapon so Shooting can report it.
 */
using UnityEngine;

public class B2_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
    private Player_CS _player;
    private float _checkplayerTime;
    private bool _moving;

    private MachineGun_eWeapon_CS _gun1;
    public bool Shooting => _gun1.Shooting;

    public override void Move()
    {
        Init();

        _moving = true;

        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
    }
}
