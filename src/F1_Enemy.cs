/*
 * Enemy that moves through Coward_Enemy_CS and fires its weapon only while its renderer is
 * visible. SetEnemyDirection only stores the given vector.
 */
using UnityEngine;


public class F1_Enemy : Base_Enemy_CS
{
    private Vector3 _enemyDirection;
    private Coward_Enemy_CS _coward;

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
            _weapon.Fire();
        }
    }
}
