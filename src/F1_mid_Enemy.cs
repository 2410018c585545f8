/*
 * Mid-size enemy driven by Coward_Enemy_CS with two machine guns. Shoot fires the first weapon for
 * index 0 and the second otherwise, only while visible and without passing setFunc on. Shooting is
 * true while either gun is busy.
 */
using DG.Tweening;
using UnityEngine;

public class F1_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
    private Vector3 _enemyDirection;
    private Coward_Enemy_CS _coward;
    private MachineGun_eWeapon_CS _gun1;
    private MachineGun_eWeapon_CS _gun2;
    public bool Shooting => (_gun1.Shooting || _gun2.Shooting);

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();

        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _gun2 = _weapon2.GetComponent<MachineGun_eWeapon_CS>();

        _coward = GetComponent<Coward_Enemy_CS>();
        _coward.Move();
    }

    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc)
    {
        if (_renderer.isVisible)
        {
            if (weapon == 0)
            {
                _weapon.Fire();
            }
            else
            {
                _weapon2.Fire();
            }
        }
    }
}
