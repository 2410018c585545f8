/*
 * Moves along its right vector at the base speed set by SetLinearBullet plus a random offset
 * within ±randomSpeed.
 */
using UnityEngine;

public class MeteoriteBullet_CS : EnemyBullet_CS
{
    [SerializeField] float randomSpeed;

    public void SetLinearBullet(float velocity)
    {
        _velocity = velocity;
    }

    public override void Shoot()
    {
        _rb.velocity = transform.right * (_velocity + Random.Range(-randomSpeed, randomSpeed));
    }
}
