/*
 * A bomb that flies along its right axis under gravity and bursts after _fragmentationTime, or at
 * once through ExplodeNow. On bursting it stops, hides and throws pooled fragments in rings, then
 * returns itself to the pool. Fragments are spread evenly from the bomb's rotation or given random
 * angles, get a random speed between fragsVelocity.x and fragsVelocity.y, and are pooled after
 * _fragLife. OnDisable resets the renderer and the flag so a pooled bomb can be shot again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FragBomb_eBullet_CS : EnemyBullet_CS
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
    Vector2 fragsVelocity;

    [SerializeField]
    EnemyBullet_CS _fragment;
    [SerializeField]
    float _fragLife = 1;
    [SerializeField]
    float startGravity = 0.7f;
    bool _explodeNow;

    public override void Shoot()
    {
        _rb.velocity = transform.right * _velocity;
        _rb.gravityScale = startGravity;
        StartCoroutine("Explode");
    }

    public void ExplodeNow()
    {
        // Stopping the timed Explode means only one fragmentation runs; _explodeNow makes the
        // restarted coroutine skip the wait.
        StopAllCoroutines();
        _explodeNow = true;
        StartCoroutine("Explode");
    }

    IEnumerator Explode()
    {
        if (!_explodeNow)
        {
            yield return new WaitForSeconds(_fragmentationTime);
        }
        // Off screen, no fragments spawn, but the bomb is still pooled at the end.
        if (_renderer.isVisible)
        {
            _rb.velocity = Vector3.zero;
            _rb.gravityScale = 0;
            _renderer.enabled = false;
            // The random base rotation and the spinning bomb exclude each other; spinning
            // fragments depend only on _rotateAfterFrag.
            if (_fragRandomRotation)
            {
                transform.rotation = Quaternion.Euler(0, 0, Random.value * 360);

            }
            else if (_rotateAfterFrag)
            {
                transform.DORotate(new Vector3(0, 0, _rotationVelocity), 0.2f).SetRelative(true).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            }
            // For 8 fragments this is 45 degrees, so with the bomb at 10 degrees the fragments
            // point at 10, 55, 100 and so on.
            float angle = 360f / _fragments;
            for (int s = 0; s < _shoots; s++)
            {
                for (int a = 0; a < _fragments; a++)
                {
                    var bullet = BulletsPooling_CS.GetBullet(_fragment);
                    bullet.transform.position = transform.position;
                    if (_randomAngle)
                    {
                        bullet.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
                    }
                    else
                    {
                        bullet.transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angle * a);
                    }
                    bullet.SetVelocity(bullet.transform.right* Random.Range(fragsVelocity.x, fragsVelocity.y));
                    bullet.Shoot();
                    if (_rotateAfterFrag)
                    {
                        bullet.transform.DORotate(new Vector3(0, 0, _bulletRot), 0.2f).SetRelative(true).SetLoops(-1, LoopType.Incremental);
                    }
                    bullet.DisableDelayed(_fragLife);
                    // A positive _fragInterval fires the ring one fragment at a time; zero fires
                    // the whole ring in one frame.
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
        DisableDelayed(0);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        _renderer.enabled = true;
        _explodeNow = false;
    }
}
