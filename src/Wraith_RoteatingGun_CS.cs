/*
 * This component sweeps an enemy cannon back and forth as a firing pattern. Fire is ignored while
 * a sweep is running, and it raises OnStartFiring before tweening. The sweep turns the cannon by
 * the set angle, then yoyo-loops through twice that angle in the opposite direction; StopFiring
 * then clears the flag, sends the cannon to -180 and raises OnStopFiring. For an angle of 30, a
 * time of 0.5 and 2 loops, the cannon turns +30 in 0.5 s, −60 in 1 s, and +60 in 1 s.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Wraith_RoteatingGun_CS : MonoBehaviour
{
    [SerializeField] private float _angleToRotate;
    [SerializeField] private float _timeOfRotation;
    [SerializeField] private int _loops;

    public bool Shooting { get { return _shooting; } }

    public Action OnStartFiring;
    public Action OnStopFiring;

    private Transform _cannon;

    private Player_CS _player;

    private bool _shooting;

    private float _checkplayerTime;

    private void Awake()
	{
        _cannon = transform.FindParentWithTag("Enemy_Cannon");
	}


    public void Fire()
    {
        if(_shooting)
        {
            return;
        }
        _shooting = true;
        if (OnStartFiring != null)
        {
            OnStartFiring();
        }
        // A return to rest still running is completed first, so the sweep starts from the rest pose.
        _cannon.DOKill(true);
        // SetRelative adds the angle to the cannon's current rotation instead of rotating to an
        // absolute angle.
        _cannon.DOLocalRotate(new Vector3(0,0, _angleToRotate), _timeOfRotation).SetRelative(true)
            .OnComplete(() =>
           {
               // Each yoyo leg takes twice the time because it covers twice the angle, which keeps
               // the sweep speed equal to that of the first turn.
               _cannon.DOLocalRotate(new Vector3(0, 0, -(_angleToRotate * 2)), _timeOfRotation * 2).SetRelative(true)
                      .SetLoops(_loops, LoopType.Yoyo).OnComplete(StopFiring).SetEase(Ease.Linear);
           });
    }

    private void StopFiring()
    {
        _shooting = false;
        // This rotation has no SetRelative, so it goes to an absolute local z of -180.
        _cannon.DOLocalRotate(new Vector3(0, 0, -180), _timeOfRotation);
        if (OnStopFiring != null)
        {
            OnStopFiring();
        }
    }
}
