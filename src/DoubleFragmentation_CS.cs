/*
 * A bullet that falls at a set velocity and then bursts twice. After a delay it hides itself and
 * fires rings of first-stage fragments, and each of those fragments later hides and fires its own
 * ring of second-stage fragments. Explode runs the first burst and starts one Explode2 coroutine
 * per fragment on this object. _pendingFragments counts those coroutines down, and the parent
 * object is destroyed when the count reaches zero. The Set methods overwrite the inspector values
 * and only matter if called before the matching stage runs.
 */
using UnityEngine;
using System.Collections;

public class DoubleFragmentation_CS : EnemyBullet_CS
{
    [SerializeField]
    Linear_eBullet_CS _fragment1;
    [SerializeField]
    Linear_eBullet_CS _fragment2;
    [SerializeField]
    Vector3 _fallVelocity = Vector3.right;
    [Header("First Frag")]
    [SerializeField]
    float _fragmentationTime_1 = 1;
    [SerializeField]
    int _fragments_1 = 4;
    [SerializeField]
    int _shoots_1 = 1;
    [SerializeField]
    float _shootsInterval_1 = 0.2f;
    [SerializeField]
    float _fragmentsPower_1 = 2;
    [SerializeField]
    float _fragmentsVelocity_1 = 5;

    [Header("Second Frag")]
    [SerializeField]
    float _fragmentationTime_2 = 1;
    [SerializeField]
    int _fragments_2 = 4;
    [SerializeField]
    int _shoots_2 = 1;
    [SerializeField]
    float _shootsInterval_2 = 0.2f;
    [SerializeField]
    float _fragmentsPower_2 = 2;
    [SerializeField]
    float _fragmentsVelocity_2 = 5;
    [SerializeField]
    float _fragLife2 = 3;
    /// <summary>
    /// Number of Explode2 coroutines still to finish; it is set once to shoots times fragments
    /// before any of them starts.
    /// </summary>
    int _pendingFragments;

    public void SetFirstFrag(Vector3 fallVelocity, float fragmentationTime, int fragments, int shoots, float shootsInterval, float fragmentsPower, float fragmentsVelocity)
    {
        _fallVelocity = fallVelocity;
        _fragmentationTime_1 = fragmentationTime;
        _fragments_1 = fragments;
        _shoots_1 = shoots;
        _shootsInterval_1 = shootsInterval;
        _fragmentsPower_1 = fragmentsPower;
        _fragmentsVelocity_1 = fragmentsVelocity;
    }

    public void SetSecondFrag(float fragmentationTime, int fragments, int shoots, float shootsInterval, float fragmentsPower, float fragmentsVelocity)
    {
        _fragmentationTime_2 = fragmentationTime;
        _fragments_2 = fragments;
        _shoots_2 = shoots;
        _shootsInterval_2 = shootsInterval;
        _fragmentsPower_2 = fragmentsPower;
        _fragmentsVelocity_2 = fragmentsVelocity;
    }

    public override void Shoot() {
        _rb.velocity = _fallVelocity;
        StartCoroutine("Explode");
    }

    IEnumerator Explode()
    {
        yield return new WaitForSeconds(_fragmentationTime_1);
        // If the bullet is off screen when the timer ends, no fragments spawn, the counter is
        // never set and nothing here destroys the object.
        if (_renderer.isVisible)
        {
            _rb.velocity = Vector3.zero;
            _renderer.enabled = false;
            // Integer division: 4 fragments give 90 degrees, and 7 give 51 because the remainder
            // is dropped; zero fragments throws.
            float angle = 360 / _fragments_1;
            // The integer Random.Range overload returns 0 to 359, so the whole ring is turned by a
            // random whole degree.
            var randomAngle = Random.Range(0, 360);
            _pendingFragments = _shoots_1 * _fragments_1;
            for (int s = 0; s < _shoots_1; s++)
            {
                for (int a = 0; a < _fragments_1; a++)
                {
                    var bullet = Instantiate(_fragment1, transform.position, Quaternion.Euler(0, 0, randomAngle + angle * a));
                    bullet.SetPower(_power);
                    bullet.SetVelocity(bullet.transform.right * _fragmentsVelocity_1);
                    bullet.Shoot();
                    // Each fragment's second stage is timed from that fragment's own spawn, so
                    // later volleys burst later.
                    StartCoroutine("Explode2", bullet);
                }
                yield return new WaitForSeconds(_shootsInterval_1);
            }
        }
    }

    /// <summary>
    /// Runs on the parent's coroutine, so this object is destroyed only when the last fragment's
    /// second stage has ended.
    /// </summary>
    IEnumerator Explode2(EnemyBullet_CS bullet)
    {
        yield return new WaitForSeconds(_fragmentationTime_2);
        if (bullet.GetRenderer().isVisible)
        {
            // Adds a constant 45 degrees on top of the random start angle; with a random angle of
            // 0 and four fragments, the second fragment flies at 0 + 90 + 45 = 135 degrees.
            float randomRotation = 45;
            bullet.SetVelocity(Vector3.zero);
            bullet.SetRenderer(false);
            float angle = 360 / _fragments_2;
            var randomAngle = Random.Range(0, 360);
            for (int s = 0; s < _shoots_2; s++)
            {
                for (int a = 0; a < _fragments_2; a++)
                {
                    var _bullet = Instantiate(_fragment2, bullet.transform.position, Quaternion.Euler(0, 0, randomAngle + angle * a + randomRotation));
                    _bullet.SetPower(_fragmentsPower_2);
                    _bullet.SetVelocity(_bullet.transform.right * _fragmentsVelocity_2);
                    _bullet.Shoot();
                    // Second-stage fragments return to the shared pool after _fragLife2 seconds
                    // instead of being destroyed.
                    _bullet.DisableDelayed(_fragLife2);
                }
                yield return new WaitForSeconds(_shootsInterval_2);
            }
        }
        Destroy(bullet);
        // Reached by each Explode2 that runs to its end, visible or not, so each one counts down
        // once.
        if (--_pendingFragments == 0)
        {
            Destroy(gameObject);
        }
    }
}
