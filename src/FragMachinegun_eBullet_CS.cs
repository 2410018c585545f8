/*
 * A bullet that flies forward for _fragTime, then stops and pulses in scale for _pauseTime. It
 * then drifts by _movement while turning to _rotation, and fires linear bullets along _direction
 * every _fragShootTime, optionally mirrored. Firing lasts another _fragTime, after which the
 * bullet is returned to the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FragMachinegun_eBullet_CS : EnemyBullet_CS
{
    [SerializeField]
    float _fragTime;
    [SerializeField]
    Vector3 _direction;
    [SerializeField]
    float _pauseTime;
    [SerializeField]
    float _fragShootTime;
    [SerializeField]
    bool _mirror;
    [SerializeField]
    float _rotation;
    [SerializeField]
    float _timeOfRotation;
    [SerializeField]
    Vector3 _movement;//Movimiento de la bala pricipal al desfragmentar.
    [SerializeField]
    bool _hideMainBullet;
    [SerializeField]
    Linear_eBullet_CS _linearBullet;

    public void SetFragTime(float fragTime)
    {
        _fragTime = fragTime;
    }

    public void SetDefragMovement(float angle, float rotationTime, Vector3 movement)
    {

    }

    public override void Shoot()
    {
        _rb.velocity = transform.right * _velocity;
        StartCoroutine("FragMachinegun");
    }

    IEnumerator FragMachinegun()
    {
        yield return new WaitForSeconds(_fragTime);
        float delta = 0;
        _rb.velocity = Vector3.zero;
        // The yoyo loop scales between the current size and 1.2; DisableRoutine's DOKill stops it
        // when the bullet is pooled.
        transform.DOScale(1.2f, 0.2f).SetLoops(-1,LoopType.Yoyo);
        yield return new WaitForSeconds(_pauseTime);
        if (_hideMainBullet)
        {
            SetRenderer(false);
        }
        SetVelocity(_movement);
        transform.DORotate(new Vector3(0, 0, _rotation), _timeOfRotation);
        // Delta counts shots rather than real time: with _fragTime 1 and _fragShootTime 0.25 this
        // fires 4 times, and a _fragShootTime of 0 never ends the loop.
        while (delta<_fragTime)
        {
            var _bullet = Instantiate(_linearBullet);
            _bullet.transform.position = transform.position;
            // Faces the shot along _direction, so (0, 1, 0) gives 90 degrees; the velocity is
            // _direction itself, so its length is the speed.
            _bullet.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg);
            _bullet.SetVelocity(_direction);
            _bullet.Shoot();
            if (_mirror)
            {
                var _mirrorBullet = Instantiate(_linearBullet);
                _mirrorBullet.transform.position = transform.position;
                // Mirror shot flies opposite to the main one, turned half a circle from it.
                _mirrorBullet.transform.rotation = Quaternion.Euler(0, 0, 180) * _bullet.transform.rotation;
                _mirrorBullet.SetVelocity(-_direction);
                _mirrorBullet.Shoot();
            }
            delta += _fragShootTime;
            yield return new WaitForSeconds(_fragShootTime);
        }
        DisableDelayed(0);
    }
}
