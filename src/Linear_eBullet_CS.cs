/*
 * Moves at a constant velocity along its right axis from Shoot. Optionally it turns its sprite
 * every frame to face the rigidbody's velocity, and it kills DOTween tweens on its transform when
 * disabled.
 */
using DG.Tweening;
using UnityEngine;

public class Linear_eBullet_CS : EnemyBullet_CS
{

    [SerializeField]
    bool rotateTowardMovement;

    public void SetLinearBullet(float velocity)
    {
        _velocity = velocity;
    }

    public override void Shoot()
    {
        _rb.velocity = transform.right * _velocity;
    }

    private void Update()
    {
        if (rotateTowardMovement)
        {
            // Only the renderer's transform is turned, so the root rotation and physics stay
            // untouched.
            _renderer.transform.right = _rb.velocity;
        }
    }

    private void OnDisable()
    {
        DOTween.Kill(transform);
    }
}
