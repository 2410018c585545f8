/*
 * Enemy that initializes itself and hands movement to its Coward_Enemy_CS component; while its
 * renderer is visible it fires with a callback that leaves each bullet unchanged.
 */
using UnityEngine;

public class A2_Enemy : Base_Enemy_CS {
    
    Vector3 _enemyDirection;
    Coward_Enemy_CS _coward;

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();
        _coward = GetComponent<Coward_Enemy_CS>();
        _coward.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire(SetBullet);
        }

    }

    void SetBullet(EnemyBullet_CS bullet)
    {
    }
}
