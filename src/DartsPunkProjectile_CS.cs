/*
 * Dart that first eases into a local slot, shakes in place for _fireDelay seconds, and then
 * accelerates along its right vector. GoToPosition starts the sequence, and completion of the move
 * tween sets _readyToFire, after which Update times the delay. Each dart picks a speed between 70%
 * and 100% of _velocity on enable. OnDisable resets the timer, the tweens and the ready flag for
 * pooled reuse.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class DartsPunkProjectile_CS : Projectile_CS
{
    private float _actualVelocity;
    private float _elapsedTime;
    [SerializeField] private float _fireDelay;
    public Vector2 initPosition;
    private bool _readyToFire;
    public Collider2D collider;
    protected override bool _IsAssistedAim => true;

    protected override void OnEnable()
    {
        base.OnEnable();
        // For example, a _velocity of 10 gives a speed somewhere between 7 and 10.
        _actualVelocity = Random.Range(_velocity * 0.7f, _velocity);
    }

    protected override void Update()
    {
        if (_readyToFire)
        {
            _elapsedTime += Time.deltaTime;
        }
        if (_readyToFire && _elapsedTime > _fireDelay )
        {
            // The force is scaled by deltaTime times 30, so the push per second stays about the
            // same at any frame rate.
            _rb.AddForce(transform.right * _actualVelocity * Time.deltaTime * 30);
        }else if(_readyToFire && _elapsedTime <= _fireDelay)
        {
            // During the delay, every frame kills the shake tween and restarts it.
            transform.DOKill();
            transform.DOShakePosition(_fireDelay, 0.1f, 10, 90, false, false);
        }
        
        
    }

    public void GoToPosition()
    {
        transform.DOKill();
        transform.DOLocalMove(initPosition, 0.35f).SetEase(Ease.InOutCirc).OnComplete(() => ReadyToFire());

    }

    protected override void OnDisable()
    {
        base.OnDisable();

        _elapsedTime = 0.0f;
        transform.DOKill();
        _readyToFire = false;
    }

    private void ReadyToFire()
    {
        _readyToFire = true;
    }

    public override void Invisible(bool invisible = true)
    {
        _invisible = invisible;
        // Coming back on screen cancels a pending return, and only one runs at a time.
        StopCoroutine("DisableDelayed");
        if (_invisible)
        {
            StartCoroutine("DisableDelayed");

        }
    }

    IEnumerator DisableDelayed()
    {
        // If the dart is still off screen after three seconds, it returns itself to the pool.
        yield return new WaitForSeconds(3f);
        DestroyProjectile();
    }



}
