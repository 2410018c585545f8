/*
 * Mid-size enemy moved by RandomY_Enemy_CS. Shoot fires the first weapon for index 0 and the
 * second for any other index, only while the renderer is visible, and never passes setFunc on.
 */
using DG.Tweening;
using UnityEngine;

public class H1_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
    private Vector3 _enemyDirection;
    private RandomY_Enemy_CS _random;

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();

        _random = GetComponent<RandomY_Enemy_CS>();
        _random.Move();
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
