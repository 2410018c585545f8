/*
 * Fires bursts of pooled bullets from a coroutine: either a fixed number of shots or, when that
 * number is zero or less, until the summed intervals reach _shootTime. Each shot aims along the
 * weapon with optional random spread and shows a muzzle flash. _shooting rejects overlapping Fire
 * calls, and OnStopShooting is raised when a burst ends.
 */
using System;
using UnityEngine;
using System.Collections;

public class MachineGun_eWeapon_CS : Base_eWeapon_CS
{
    [SerializeField] private float _shootTime;
    [SerializeField] private int _shoot_N_Bullets;
    [SerializeField] private float _shootInterval;
    [SerializeField] private float _randInterval;
    [SerializeField] private float _randomAngle;

    
    private bool _shooting;
    public Action OnStopShooting;
    public bool Shooting
    {
        get { return _shooting; }
    }

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        if (_shooting)
        {
            return;
        }
        StartCoroutine(FireRoutine(setFunc));
    }

    IEnumerator FireRoutine(System.Action<EnemyBullet_CS> setFunc)
    {
        _shooting = true;
        float delta = 0;

        float interval = _shootInterval;
        // The random offset is drawn once per burst, so every shot in a burst has the same
        // spacing. For example, 0.1 with a random value of 0.02 gives one fixed value between 0.08
        // and 0.12.
        interval += UnityEngine.Random.Range(-_randInterval, _randInterval);
        if (_shoot_N_Bullets > 0)
        {
            for (int i = 0; i < _shoot_N_Bullets; i++)
            {
                ShootBullet(setFunc);
                yield return new WaitForSeconds(interval);
            }
        }
        else
        {
            // Time is counted by adding intervals, not by reading the clock. With _shootTime 1 and
            // interval 0.3, shots fire at delta 0, 0.3, 0.6 and 0.9, then delta reaches 1.2 and
            // the loop stops after four shots.
            while (delta < _shootTime)
            {
                ShootBullet(setFunc);
                yield return new WaitForSeconds(interval);
                delta += interval;
            }
        }
        // The flag is cleared only after the last wait, so the final interval still counts as part
        // of the burst.
        _shooting = false;
        if (OnStopShooting != null)
        {
            OnStopShooting();
        }
    }

    void ShootBullet(System.Action<EnemyBullet_CS> setFunc)
    {
        EnemyBullet_CS bullet = BulletsPooling_CS.GetBullet(_bullet);
        bullet.transform.right = transform.right;
        if (_projectileSpawn == null)
        {
            bullet.transform.position = transform.position + bullet.transform.right * 0.3f;
        }
        else
        {
            bullet.transform.position = _projectileSpawn.position;
        }

        if (setFunc != null)
        {
            setFunc(bullet);
        }

        // Spread is applied after setFunc, so any rotation the callback set is turned further by a
        // random angle within plus or minus _randomAngle.
        if (!_randomAngle.Equals(0))
        {
            bullet.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(-_randomAngle, _randomAngle)));
        }
        bullet.Shoot();
        if (_muzzleFlahType != MuzzleFlashType.None)
        {
            if (_muzzleFlash == null)
            {
                // The muzzle flash is created from Resources on first use and reused for every
                // later shot.
                _muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashMedium"), transform);
                _muzzleFlash.localPosition = Vector3.zero;
                _muzzleFlash.right = transform.right;
            }

            _muzzleFlash.gameObject.SetActive(true);
        }
    }
}
