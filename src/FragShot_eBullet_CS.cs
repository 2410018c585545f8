/*
 * A timed fragmentation shot that flies without setting gravity, with callbacks for owners and
 * options to burst early or off screen. Explode waits frame by frame and pulses the shot near the
 * end of the delay. Then, if the shot is visible or forced, it hides the shot and fires rings of
 * pooled fragments, reporting the burst, each spawned fragment and the final volley through the
 * Action fields. The shot pools itself only if it burst, and OnDisable clears the callbacks and
 * resets scale, velocity and tweens for reuse.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using TalleRen.Utilities;
public class FragShot_eBullet_CS : EnemyBullet_CS
{
    [SerializeField]
    float _fragmentationTime = 2;
    [SerializeField]
    bool _fragRandomRotation;
    [SerializeField]
    bool _randomAngle;
    [SerializeField]
    float _fragInterval;
    [SerializeField]
    int _fragments = 8;
    [SerializeField]
    int _shoots = 2;
    [SerializeField]
    float _shootsInterval = 0.2f;
    [SerializeField]
    bool _rotateAfterFrag;
    [SerializeField]
    float _rotationVelocity;
    [SerializeField]
    float _bulletRot;
    [SerializeField]
    EnemyBullet_CS _fragment;
    [SerializeField]
    float _fragLife = 1;
    /// <summary>
    /// Called for every fragment of the last volley, so 8 fragments per ring mean 8 calls.
    /// </summary>
    public Action<EnemyBullet_CS> OnLastBullet;
    public Action<EnemyBullet_CS> OnExplode;
    public Action<EnemyBullet_CS, EnemyBullet_CS> OnSpawnBullet;

    private bool _forceExoplodeOutScreen;
    private bool forceExplodeInScreen;

    bool _explodeNow;

    public override void Shoot()
    {
        _rb.velocity = transform.right * _velocity ;
        StartCoroutine("Explode", _fragmentationTime);
    }

    public void ExplodeDelayed(float delay)
    {
        // Stopping the running Explode leaves only one countdown active, which then restarts with
        // the given delay.
        StopAllCoroutines();
        _explodeNow = true;
        StartCoroutine("Explode", delay);
    }

    public void ForceExplodeOutScreen(bool force)
    {
        _forceExoplodeOutScreen = force;
    }

    public void ForceExplodeInScreen(bool force)
    {
        forceExplodeInScreen = force;
    }

    IEnumerator Explode(float delay)
    {
        float elapsedTime = 0;
        bool scaling = false;
        // With forceExplodeInScreen set, the wait ends early once CheckInCamera returns true.
        while (elapsedTime < delay && (!forceExplodeInScreen || !CheckInCamera(transform.position)))
        {
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            // The pulse starts 0.55 seconds before the delay ends: after 1.45 seconds for a delay
            // of 2, and on the first frame for a delay under 0.55.
            if (elapsedTime > (delay-0.55f) && !scaling)
            {
                scaling = true;
                transform.DOScale(1.8f, 0.13f)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.Flash);
            }
        }
        if (_renderer.isVisible || _forceExoplodeOutScreen)
        {
            _rb.velocity = Vector3.zero;
            _renderer.enabled = false;
            if(OnExplode != null)
            {
                OnExplode(this);
            }
            if (_fragRandomRotation)
            {
                transform.localRotation= Quaternion.Euler(0, 0, UnityEngine.Random.value * 360);

            }
            else if (_rotateAfterFrag)
            {
                transform.DOLocalRotate(new Vector3(0, 0, _rotationVelocity), 0.2f).SetRelative(true).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            }
            float angle = 360f / _fragments;
            for (int s = 0; s < _shoots; s++)
            {
                for (int a = 0; a < _fragments; a++)
                {
                    var bullet = BulletsPooling_CS.GetBullet(_fragment);
                    bullet.transform.position = transform.position;
                    if (_randomAngle)
                    {
                        bullet.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
                    }
                    else
                    {
                        bullet.transform.localRotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angle * a);
                    }
                    // No velocity is set here, so the fragment's own Shoot decides its motion;
                    // OnSpawnBullet runs after it and can change the fragment.
                    bullet.Shoot();
                    if (OnSpawnBullet != null)
                    {
                        OnSpawnBullet(this, bullet);
                    }
                    if (_rotateAfterFrag)
                    {
                        bullet.transform.DOLocalRotate(new Vector3(0, 0, _bulletRot), 0.2f).SetRelative(true).SetLoops(-1, LoopType.Incremental);
                    }
                    bullet.DisableDelayed(_fragLife);
                    if(s == _shoots -1 && OnLastBullet != null)
                    {
                        OnLastBullet(bullet);
                    }
                    if (_fragInterval > 0)
                    {
                        yield return new WaitForSeconds(_fragInterval);
                    }
                }
                if (_shootsInterval > 0)
                {
                    yield return new WaitForSeconds(_shootsInterval);
                }
            }
        }
        // If the shot did not burst, its renderer is still on, and it stays active instead of
        // being pooled.
        if(!_renderer.enabled)
        {
            DisableDelayed(0);
        }
    }

    private bool CheckInCamera(Vector3 pos)
    {
        // True when the point lies beyond 95% of the LevelManager bounds on any side; with a
        // MaxScreenPosition.x of 10, that means x above 9.5.
        return (pos.x < LevelManager_CS.Instance.MinScreenPosition.x * 0.95f ||
             pos.x >  LevelManager_CS.Instance.MaxScreenPosition.x * 0.95f ||
             pos.y <  LevelManager_CS.Instance.MinScreenPosition.y * 0.95f ||
             pos.y >  LevelManager_CS.Instance.MaxScreenPosition.y * 0.95f);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // Handlers are cleared so a reused shot does not call the previous owner's callbacks.
        OnLastBullet = null;
        OnExplode = null;
        OnSpawnBullet = null;
        _explodeNow = false;
        _renderer.enabled = true;
        _rb.velocity = Vector3.zero;
        transform.DOKill(false);
        // Scale is restored because the pulse tween may have been killed partway through a loop.
        transform.localScale = Vector3.one;
    }
}
