/*
 * Mid-size enemy that follows Curve_Enemy_CS and pairs each weapon with a RoteatingGun_CS on the
 * same object. A shot is refused while the first machine gun or the first rotating gun is busy.
 * Weapon 0 forces its bullets to explode on screen, and the sprite is held upright while moving.
 */
using System;
using UnityEngine;

public class D2_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init 
    [SerializeField] private float _weapon1Arch;
    [SerializeField] private float _weapon2Arch;

    private Curve_Enemy_CS _curve;
    private Player_CS _player;
    private float _checkplayerTime;
    private bool _moving;
    private bool _shooting;

    private MachineGun_eWeapon_CS _gun1;
    private MachineGun_eWeapon_CS _gun2;
    private RoteatingGun_CS _cannon1;
    private RoteatingGun_CS _cannon2;

    public bool Shooting => (_gun1.Shooting || _cannon1.Shooting);

    public override void Move()
    {
        Init();

        _curve = GetComponent<Curve_Enemy_CS>();
        _curve.Move();

        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _gun2 = _weapon2.GetComponent<MachineGun_eWeapon_CS>();

        _cannon1 = _weapon.GetComponent<RoteatingGun_CS>();
        _cannon2 = _weapon2.GetComponent<RoteatingGun_CS>();

        _moving = true;
    }

    public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc)
    {
        if (Shooting) return;

        if (_renderer.isVisible)
        {
            if (weapon == 0)
            {
                // Each bullet goes through setFragExplosionForced, which needs a
                // FragShot_eBullet_CS component on it.
                _weapon.Fire(setFragExplosionForced);
                _cannon1.Fire();

            }
            else
            {
                _weapon2.Fire();
                _cannon2.Fire();
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        if (_moving)
        {
            // Reset every frame so the sprite keeps world orientation, whatever rotation the
            // parent has.
            _renderer.transform.rotation = Quaternion.identity;
        }
    }

    private void setFragExplosionForced(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
    }
}
