/*
 * Controls an enemy cannon that sweeps back and forth when firing and aims or rests when idle.
 * Fire picks the sweep direction from where the nearest player is, runs a relative yoyo tween and
 * calls StopFiring when it finishes, which clears Shooting and raises OnStopFiring. Update aims
 * only while _default is on, which SetDefault switches at runtime.
 */
using UnityEngine;
using DG.Tweening;
public class RoteatingGun_CS : MonoBehaviour {

    [SerializeField] private float _rotationVelocity = 5f;

    [SerializeField] private bool _default;

    [SerializeField] private bool _lookPlayer;
    [SerializeField] private float _angleFromPlayer;
    [SerializeField] private float _startAngle;
    [SerializeField] private float _angleToRotate;
    [SerializeField] private float _timeOfRotation;
    [SerializeField] private int _loops;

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

            // Positive sweep when the player is above the gun, negative otherwise; with 0.5 s and
            // 4 loops the sweep lasts 2 s.
            _cannon.DORotate(new Vector3(0f, 0f, distance.y > 0 ? _angleToRotate : -_angleToRotate), _timeOfRotation).SetRelative().SetLoops(_loops, LoopType.Yoyo).OnComplete(StopFiring).SetEase(Ease.Linear);
        }
        else
        {
            // With no player, OnStartFiring and OnStopFiring both run within this call.
            StopFiring();
        }
    }

    private void StopFiring ()
    {
        _shooting = false;

        if (OnStopFiring != null)
        {
            OnStopFiring();
        }
    }

    public void SetDefault (bool d)
    {
        _default = d;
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
                // Eases the cannon's right axis toward -x, the same rest direction Awake sets with
                // -180°.
                _cannon.right = Vector2.Lerp(_cannon.right, -Vector2.right, Time.deltaTime * 10f);
            }
            else
            {
                Vector3 distance = _player.transform.position - _cannon.transform.position;
                // Lerps the right axis toward the unnormalized offset at a rate scaled by
                // _rotationVelocity; z is dropped by the Vector2 conversion.
                _cannon.right = Vector2.Lerp(_cannon.right, distance, Time.deltaTime * _rotationVelocity);
            }
            _checkplayerTime -= Time.deltaTime;
        }
        else if (!_shooting && !_lookPlayer)
        {
            // LerpAngle takes the shortest way round, and 180 + _startAngle equals the -180 +
            // _startAngle used elsewhere, e.g. 210° and -150° for 30.
            _cannon.rotation = Quaternion.Euler(_cannon.rotation.eulerAngles.x, _cannon.rotation.eulerAngles.y, Mathf.LerpAngle(_cannon.rotation.eulerAngles.z, (180f + _startAngle), Time.deltaTime * 5f));
        }
    }

}
