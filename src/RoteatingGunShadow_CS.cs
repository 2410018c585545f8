/*
 * Drives an enemy cannon that sweeps back and forth while firing or, when idle, follows the
 * nearest player or eases to a rest angle. Fire() moves to the start angle, then runs a yoyo sweep
 * whose end calls StopFiring; Fire(extraAngle) only turns to a fixed angle and needs an explicit
 * StopFiring. Update aims only when _default is set and no shot is in progress, and _shooting
 * blocks a second Fire until cleared.
 */
using UnityEngine;
using DG.Tweening;
public class RoteatingGunShadow_CS : MonoBehaviour {

    [SerializeField] private bool _default;
    [SerializeField] private bool invertedRotation = true;

    [SerializeField] private bool _lookPlayer;
    [SerializeField] private float _angleFromPlayer;
    [SerializeField] private float _startAngle;
    [SerializeField] private float _angleToRotate;
    [SerializeField] private float _timeOfRotation;
    [SerializeField] private int _loops;
    [SerializeField] private bool pausedAngleCenter;

    public System.Action OnStartFiring;
    public System.Action OnStopFiring;

    private Transform _cannon;
    private Player_CS _player;

    public bool Shooting {
        get {
            return _shooting;
        }
    }

    private bool _shooting;

    private float _checkplayerTime;

    private void Awake()
    {
        _cannon = transform.FindParentWithTag("Enemy_Cannon");
        _cannon.rotation = Quaternion.Euler(0, 0, -180f);
    }

    public void Fire()
    {
        if (_shooting) return;
        _shooting = true;

        if (OnStartFiring != null)
        {
            OnStartFiring();
        }

        Player_CS player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        if (player != null)
        {
            Vector3 distance = player.transform.position - transform.position;
            
            // The approach is speed-based, so 100 is degrees per second rather than a duration;
            // the sweep starts only when it completes.
            _cannon.DORotate(new Vector3(0f, 0f, -180f + _startAngle), 100).SetSpeedBased().OnComplete(() => {
                // Relative sweep of _angleToRotate repeated as _loops yoyo legs; the sign is
                // positive only when invertedRotation is set and the player was above at the
                // moment of firing.
                _cannon.DORotate(new Vector3(0f, 0f, invertedRotation && distance.y > 0 ? _angleToRotate : -_angleToRotate), _timeOfRotation).SetRelative().SetLoops(_loops, LoopType.Yoyo).OnComplete(StopFiring).SetEase(Ease.Linear);
                return;
            });
        }
        else
        {
            // With no player, both events fire within this call and the gun returns to idle.
            StopFiring();
        }
    }

    public void Fire(float extraAngle)
    {
        if (_shooting) return;
        _shooting = true;

        if (OnStartFiring != null)
        {
            OnStartFiring();
        }
        
        _cannon.DORotate(new Vector3(0f, 0f, -180f + extraAngle), _timeOfRotation);
    }

    public void StopFiring ()
    {
        _shooting = false;

        if (OnStopFiring != null)
        {
            OnStopFiring();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_default) return;

        if (!_shooting && _lookPlayer)
        {
            if (_checkplayerTime < 0.5f || _player == null)
            {
                _checkplayerTime = 0.5f;
                _player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
            }

            if (_player == null)
            {
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0f, 0f, -180f), Time.deltaTime * 10f);
            }
            else
            {
                Vector3 distance = _player.transform.position - _cannon.transform.position;
                float angleToPlayer = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
                // A player straight above gives atan2 = 90°, and with _angleFromPlayer 20 the
                // target is 70°; for a player below, the offset is added instead.
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0f, 0f, (distance.y > 0 ? -_angleFromPlayer : _angleFromPlayer) + angleToPlayer), Time.deltaTime * 5f);
            }
            _checkplayerTime -= Time.deltaTime;
        }
        else if (!_shooting && !_lookPlayer)
        {
            if (!pausedAngleCenter)
            {
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0f, 0f, -180f + _startAngle), Time.deltaTime * 10f);
            }
            else
            {
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0f, 0f, -180f), Time.deltaTime * 10f);
            }
        }
    }

    public float getTotalTime ()
    {
        // Covers only the sweep, e.g. 0.5 s × 4 loops + 0.1 = 2.1 s, not the initial move to the
        // start angle.
        return _timeOfRotation * _loops + 0.1f;
    }

}
