/*
 * Player flamethrower that keeps one continuous flame projectile alive while Fire is held. While
 * the flame is alive, two repeating timers run: Fire every 0.5 seconds for the shoot notification
 * and sound, and RearAndDoubleShot every rearAndDoubleShotDuration for short extra flames. The
 * proj field holds the main flame, and a null proj is what allows a new flame to start, so every
 * teardown path clears it. Releasing Fire, leaving the primary slot, dying, losing playability or
 * carrying the drone tag deactivates the flame, cancels both timers and stops the sound.
 */
using UnityEngine;

public class Flamethrower_CS : Weapon_CS
{
    [SerializeField] private float rearAndDoubleShotDuration;
    [SerializeField] private float _colliderScaleTime;

    /// <summary>
    /// Main flame; null means no flame is active.
    /// </summary>
    private FlamethrowerProjectile_CS proj;

    protected override void Listening()
    {
        if (!gameObject.CompareTag("DroneWeapon") && player.IsAlive() && player.IsPlayable)
        {
            // A flame starts only when none exists and the switch delay has passed. float.MaxValue
            // as the duration keeps it alive until DeactivateFlame is called.
            if (me.GetButton("Fire") && IsPrimary && proj == null && _waitOnSwitch > WAIT_ON_SWITCH_TIME)
            {
                isFiring = true;
                proj = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
                proj.ActivateFlame(this, 1, float.MaxValue);
                // The IsInvoking guard stops repeats from stacking. A start delay of 0 fires the
                // first call at once.
                if(!IsInvoking("Fire"))
                {
                    InvokeRepeating("Fire", 0, 0.5f);
                }
                if (!IsInvoking("RearAndDoubleShot") && !gameObject.CompareTag("DroneWeapon"))
                {
                    InvokeRepeating("RearAndDoubleShot", 0, rearAndDoubleShotDuration);
                }
            }

            // The && binds tighter than ||, so this also runs every frame while not primary,
            // tearing the flame down on a weapon switch. A release made while paused is seen once
            // the game resumes, since the button is then up while still firing.
            if (!me.GetButton("Fire") && isFiring && IsPrimary && !LevelManager_CS.Instance.GetPaused() || !IsPrimary)
            {
                isFiring = false;
                if (proj != null)
                {
                    proj.DeactivateFlame();
                    proj = null;
                }
                CancelInvoke("Fire");
                CancelInvoke("RearAndDoubleShot");
                SoundManager_cs.Instance.StopFlamethrower();
            }
        }
        else
        {
            if (proj != null)
            {
                proj.DeactivateFlame();
                proj = null;
            }
            CancelInvoke("Fire");
            CancelInvoke("RearAndDoubleShot");
            SoundManager_cs.Instance.StopFlamethrower();
        }
    }

    private void RearAndDoubleShot()
    {
        // Rolls fall in [0.001, 1], so a chance of 0 never passes and a chance of 1 always passes.
        float rearShot = UnityEngine.Random.Range(0.001f, 1);
        float doubleShot = UnityEngine.Random.Range(0.001f, 1);
        // The three checks are independent. If both rolls pass, all three blocks run: flames at
        // 135, -135, -180, 40 and -40, five extras in total. For example, a rear chance of 0.3 and
        // a double chance of 0.5 with rolls of 0.2 and 0.4 give all five.
        if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
        {
            FlamethrowerProjectile_CS proj3 = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);

            FlamethrowerProjectile_CS proj4 = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);

            // Extra flames last one timer period, rearAndDoubleShotDuration, unlike the main
            // flame.
            proj3.ActivateFlame(this, 135, rearAndDoubleShotDuration);

            proj4.ActivateFlame(this, -135, rearAndDoubleShotDuration);
        }
        if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
        {
            FlamethrowerProjectile_CS proj2 = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            
            proj2.ActivateFlame(this, -180, rearAndDoubleShotDuration);
        }
        if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
        {
            FlamethrowerProjectile_CS proj3 = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            
            FlamethrowerProjectile_CS proj4 = (FlamethrowerProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            
            proj3.ActivateFlame(this, 40, rearAndDoubleShotDuration);
            
            proj4.ActivateFlame(this, -40, rearAndDoubleShotDuration);
        }
    }

    #region VirtualMethods
    public override void Fire()
    {
        if(!gameObject.CompareTag("DroneWeapon"))
        {
            player.PlayerShoot();
        }
        SoundManager_cs.Instance.StartFlamethrower();
    }

    public override void updateStats()
    {
        // Scales the current _damage in place. For example, damage 10 with attack 2 gives 20, or 4
        // on a drone because of the extra 0.2 factor.
        _damage *= LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        if (_equippedByDrone) _damage *= 0.2f;
    }

    public override void updateStats(float attackSpeed, float att)
    {
        // A higher attack speed shortens the interval between shots; for example, rate 0.5 with
        // speed 2 becomes 0.25.
        _weaponRate /= attackSpeed;
        _damage *= att;
        if (_equippedByDrone) _damage *= 0.2f;
    }
    #endregion

    /// <summary>
    /// Stops the looping flame sound when the weapon object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        SoundManager_cs.Instance.StopFlamethrower();

    }
}
