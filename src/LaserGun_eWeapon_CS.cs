/*
 * Fires a timed laser from a coroutine. It plays a charge effect for 1.2 seconds, then plays
 * _explosion. It creates the laser as a child aligned with the gun, lets the caller configure it
 * and calls Shoot. After _shootForSeconds it destroys the laser. _shooting rejects new Fire calls
 * until the whole sequence has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserGun_eWeapon_CS : Base_eWeapon_CS
{
    [SerializeField] private float _shootForSeconds;
    private bool _shooting;

    [SerializeField] private ParticleSystem _explosion;
    private ParticleSystem _charge;

    public bool Shooting
    {
        get { return _shooting; }
    }

    private void Start()
    {
        // The charge particles are created once and replayed for every shot.
        _charge = Instantiate<ParticleSystem>(Resources.Load<ParticleSystem>("LaserCharge"), transform);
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
        // Clearing removes leftover particles from the previous charge before playing again.
        _charge.Clear();
        _charge.Play();
        yield return new WaitForSeconds(1.2f);
        _charge.Stop();
        _explosion.Play();
        // Parenting to the gun makes the beam follow the weapon while it is active.
        EnemyBullet_CS laser = Instantiate(_bullet, transform);
        laser.transform.localPosition = Vector3.zero;
        laser.transform.localRotation = Quaternion.identity;
        if (setFunc != null)
        {
            setFunc(laser);
        }
        laser.Shoot();
        yield return new WaitForSeconds(_shootForSeconds);
        Destroy(laser.gameObject);
        _shooting = false;
    }

    
}
