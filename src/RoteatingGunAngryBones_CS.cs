/*
 * Tweens an enemy cannon with DOTween from a rest angle to a requested angle and back. Fire and
 * StopFiring are paired: Fire leaves Shooting true until StopFiring is called, and each raises its
 * matching event.
 */
using UnityEngine;
using DG.Tweening;
public class RoteatingGunAngryBones_CS : MonoBehaviour {

    [SerializeField] private float _startAngle;
    [SerializeField] private float _timeOfRotation;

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
        // Angles are offset by -180 so an angle of 0 points the cannon's right axis toward -x.
        _cannon.rotation = Quaternion.Euler(0, 0, -180f + _startAngle);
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

    public void StopFiring()
    {
        _shooting = false;

        if (OnStopFiring != null)
        {
            OnStopFiring();
        }
        _cannon.DORotate(new Vector3(0f, 0f, -180f + _startAngle), _timeOfRotation);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float getTotalTime ()
    {
        // Adds 0.1 s to the tween time, e.g. 0.5 becomes 0.6 s.
        return _timeOfRotation + 0.1f;
    }

}
