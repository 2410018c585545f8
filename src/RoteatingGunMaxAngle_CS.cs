/*
 * Turns the cannon tagged "Enemy_Cannon" toward the nearest player while active, easing its angle
 * each frame. Fire only raises the start and stop events in order, and _shooting makes a nested
 * call return at once. Activate switches Update's aiming on or off.
 */
using UnityEngine;

public class RoteatingGunMaxAngle_CS : MonoBehaviour {

    public bool Shooting { get { return _shooting; } }
    public System.Action OnStartFiring;
    public System.Action OnStopFiring;

    [SerializeField] private float _timeOfRotation;


    Transform _cannon;
    Player_CS _player;
    bool _active;
    bool _shooting;
    float _checkplayerTime;
    float _angle = 180;


    void Awake() {
        // Searches the parents for the tag; -180 points the cannon left, which matches the initial
        // _angle of 180.
        _cannon = Extension_Methods_CS.FindParentWithTag(transform, "Enemy_Cannon");
        _cannon.rotation = Quaternion.Euler(0, 0, -180);
    }
    public void Activate(bool activate) {
        _active = activate;
    }

    public void Fire() {
        if (_shooting)
            return;
        _shooting = true;
        if (OnStartFiring != null)
            OnStartFiring();
        Player_CS p = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
        if (p != null) {
            Vector3 dir = p.transform.position - transform.position;
        }
        // Update does the aiming, so nothing is left to wait for: the shot ends here.
        StopFiring();
    }
    void StopFiring() {
        _shooting = false;
        if (OnStopFiring != null)
            OnStopFiring();
    }

    private void Update() {
        if (!_active)
            return;
        // The timer is reset to 0.5 here and then reduced, so it is below 0.5 on the next frame
        // and the lookup runs on every active frame.
        if (_checkplayerTime < 0.5f || _player == null) {
            _checkplayerTime = 0.5f;
            _player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
        }
        if (_player == null) {
            // With no player, the cannon's right axis is eased toward pointing left.
            _cannon.right = Vector2.Lerp(_cannon.right, -Vector2.right, Time.deltaTime * 10);
        } else {
            Vector3 dir = _player.transform.position - _cannon.transform.position;
            // A player directly below the cannon gives -90 degrees.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // LerpAngle turns the short way across the ±180 wrap.
            _angle = Mathf.LerpAngle(_angle, angle, Time.deltaTime * _timeOfRotation);
            _cannon.rotation = Quaternion.Euler(0, 0, _angle);
        }
        _checkplayerTime -= Time.deltaTime;
    }
}
