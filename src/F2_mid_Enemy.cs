/*
 * Mid-size enemy moving with Linear_Enemy_CS that fires either weapon by index while visible.
 * Shooting reflects only the machine gun on the second weapon, which Move caches.
 */
using DG.Tweening;
using UnityEngine;

public class F2_mid_Enemy : Base_Mid_Enemy_CS
{
    private Vector3 _enemyDirection;
    private Linear_Enemy_CS _linear;
    private MachineGun_eWeapon_CS _machineGun;
    public bool Shooting => _machineGun.Shooting;

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();

        _machineGun = _weapon2.GetComponent<MachineGun_eWeapon_CS>();

        _linear = GetComponent<Linear_Enemy_CS>();
        _linear.Move();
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
