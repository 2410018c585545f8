/*
 * Enemy that moves straight along a direction set beforehand and, while on screen, fires bullets
 * forced to explode inside the screen.
 */
using UnityEngine;

public class A1_Enemy : Base_Enemy_CS
{
    [SerializeField] EnemyBullet_CS _fragBulletPrefab = null;
    Vector3 _enemyDirection;
    Linear_Enemy_CS _linear;

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Move()
    {
        Init();
        _linear = GetComponent<Linear_Enemy_CS>();
        // The direction comes from SetEnemyDirection; if that was never called, the zero vector is
        // passed.
        _linear.SetDirection(_enemyDirection);
        _linear.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire(setFragExplosionForced);
        }

    }

    void setFragExplosionForced(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
    }
}
