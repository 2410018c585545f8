/*
 * Mid-size enemy whose Move initializes it, then drives its Linear_Enemy_CS component along a
 * preset direction.
 */
using DG.Tweening;
using UnityEngine;

public class A1_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
    private Vector3 _enemyDirection;
    private Linear_Enemy_CS _linear;

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();

        _linear = GetComponent<Linear_Enemy_CS>();
        // The direction is read only here, so call SetEnemyDirection before Move.
        _linear.SetDirection(_enemyDirection);
        _linear.Move();
    }

}
