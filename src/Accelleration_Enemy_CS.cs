/*
 * Moves the enemy left at a constant rigidbody velocity. After a randomized delay it can slow to
 * rest, hold still, and then push left with a per-frame force whose direction jitters randomly.
 * Move must run first, because it caches the Base_Enemy_CS and picks the delay that every phase
 * check in Update reads; until then Update returns at once. One clock, _elapsed, selects the
 * phase. The first force frame starts a one-time DOTween tilt-and-shake on the renderer. Stop
 * kills that tween but leaves the rigidbody velocity as it is.
 */
using DG.Tweening;
using UnityEngine;

public class Accelleration_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _baseVelocity;

    [SerializeField] private bool _stop;
    [SerializeField] private float _stopAfter;
    [SerializeField] private float _randStopAfter;

    [SerializeField] private float _decelerationTIme;
    [SerializeField] private float _stopTime;

    [SerializeField] private float _accelleration;
    [SerializeField] private float _randAccDirection;
    [SerializeField] private bool _animateAccelleration;

    private bool _accellerating;
    public bool Accellerating {get{return _accellerating;}}
    private Base_Enemy_CS _enemy;
    private bool _moving;
    private float _elapsed;
    private Vector3 _direction;
    private float _stopDelta;
    private bool _accAnimated;

    private float _randomizedStopTime;

    public void Move()
    {
        _enemy = GetComponent<Base_Enemy_CS>();
        // The delay is spread symmetrically around _stopAfter: with _stopAfter 2 and
        // _randStopAfter 0.5 the enemy cruises for somewhere between 1.5 and 2.5 seconds.
        _randomizedStopTime = _stopAfter + UnityEngine.Random.Range(-_randStopAfter, _randStopAfter);
        _moving = true;
        _enemy.GetRigidBody().velocity = Vector3.left * _baseVelocity;
    }

    public void Stop()
    {
        _moving = false;
        _enemy.GetRenderer().transform.DOKill();
    }
    private void Update()
    {
        if (!_moving) return;

        // Cruise phase: the velocity set in Move is left untouched.
        if (_elapsed < _randomizedStopTime) { }

        else if (_elapsed < _randomizedStopTime + _decelerationTIme && _stop)
        {
            // _stopDelta grows from 0 by deltaTime/_decelerationTIme each frame, so the velocity
            // lerps from full to zero over roughly _decelerationTIme seconds.
            _enemy.GetRigidBody().velocity = Vector3.Lerp(Vector3.left * _baseVelocity, Vector3.zero, _stopDelta);
            _stopDelta += Time.deltaTime / _decelerationTIme;
        }
        else if (_elapsed < _randomizedStopTime + _decelerationTIme + _stopTime && _stop)
        {
            // The hold phase advances the clock itself and returns, so the velocity stays at the
            // last value the deceleration wrote.
            _elapsed += Time.deltaTime;
            return;
        }
        else
        {
            // With _stop false, both stop phases are skipped and the enemy goes straight from
            // cruise to this force phase.
            if (!_accellerating) _accellerating = true;

            if (!_accAnimated)
            {
                _accAnimated = true;
                // Tilts 2 degrees, then swings -4 degrees relative six times in yoyo, giving a
                // short wobble when acceleration begins.
                _enemy.GetRenderer().transform.DORotate(new Vector3(0, 0, 2), 0.1f).SetRelative(true)
                    .OnComplete(() =>
                    {
                        _enemy.GetRenderer().transform.DORotate(new Vector3(0, 0, -4), 0.1f).SetRelative(true)
                        .SetLoops(6, LoopType.Yoyo);
                    });
            }

            // The force is rotated by a fresh random angle in ±_randAccDirection degrees each
            // frame and is scaled by deltaTime, so the push per second does not depend on frame
            // rate.
            _enemy.GetRigidBody().AddForce(Quaternion.Euler(0, 0, UnityEngine.Random.Range(-_randAccDirection, _randAccDirection)) * Vector2.left * _accelleration * Time.deltaTime);
        }

        _elapsed += Time.deltaTime;
    }
}
