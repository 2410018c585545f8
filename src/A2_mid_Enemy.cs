/*
 * Mid-size enemy whose Move initializes it and then starts the Coward_Enemy_CS movement component
 * on the same object.
 */
using DG.Tweening;
using UnityEngine;

public class A2_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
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

}
