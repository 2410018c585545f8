/*
 * Automatic weapon whose spread grows while firing and shrinks when it stops. While Fire is held,
 * Listening calls Fire each time it runs. Fire raises _inaccuracy by deltaTime*10 up to
 * _maxInaccuracy, and once the cooldown has passed, MachineGunFire spawns one bullet with vertical
 * and angular jitter scaled by _inaccuracy, plus base-shot extras from the rear and double rolls.
 * Update lowers _inaccuracy toward 1 at 5 per second. It also stops the firing sound once
 * _rateCooldown exceeds twice the fire interval. A repeating PlayerShoot invoke runs while the
 * button is held and is cancelled on release.
 */
using UnityEngine;

public class MachineGun_CS : Weapon_CS
{
    #region Variables
    [SerializeField] private ItemModule_CS baseShot;

    /// <summary>
    /// Upper bound for _inaccuracy growth; the floor is 1.
    /// </summary>
    public float _maxInaccuracy;
    /// <summary>
    /// Half-width of the angular spread in degrees; it also drives the vertical jitter.
    /// </summary>
    private float _inaccuracy = 1;

    [SerializeField] ShellController_CS _shellController;
    [SerializeField] Transform _shellSpawn;
    #endregion
    #region MonoBehaviour_Callbacks
    protected override void Update()
    {
        base.Update();

        //Decremento de inexactitud
        if (_inaccuracy > 1) _inaccuracy -= (UnityEngine.Time.deltaTime * 5);
        // Clamps any overshoot from the decrement back to 1.
        if (_inaccuracy < 1) _inaccuracy = 1;

        // For example, a rate of 0.1 silences the gun once more than 0.2 seconds pass without a
        // shot.
        if(_rateCooldown > _weaponRate * 2 && isFiring)
        {
            isFiring = false;
            SoundManager_cs.Instance.MachinegunStop();
        }
    }
    #endregion
    #region Methods
    protected override void Listening()
    {
        if (!gameObject.CompareTag("DroneWeapon") && player.IsAlive() && player.IsPlayable)
        {
            // While held, Fire runs every time Listening does; its own cooldown limits the actual
            // bullets.
            if (me.GetButton("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused() && _waitOnSwitch > _weaponRate)
            {
                isFiring = true;
                Fire();
                if (!IsInvoking("PlayerShoot"))
                {
                    InvokeRepeating("PlayerShoot", 0, 0.5f);
                }
            }
           
            // GetButtonUp is true only on the frame of release. A release made while paused is not
            // handled here, and Update's quiet check ends isFiring and the sound instead.
            if (me.GetButtonUp("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused())
            {
                isFiring = false;
                CancelInvoke("PlayerShoot");
                SoundManager_cs.Instance.MachinegunStop();
            }
        }
    }

    private void PlayerShoot()
    {
        player.PlayerShoot();
    }
    public override void Fire()
    {
        //Incremento de inexactitud
        if (_inaccuracy < _maxInaccuracy) _inaccuracy += (UnityEngine.Time.deltaTime * 10);

       

        //Cuando disparamos, instancia una bala y pone la cooldown a 0
        if (_rateCooldown > _weaponRate)
        {
            MachineGunFire();
            isFiring = true;
            // Extra shots use the projectile's full velocity, while the main bullet's speed is
            // randomized.
            float velocity = GetProjectile().GetVelocity();
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                float rearShot = UnityEngine.Random.Range(0.001f, 1);
                float doubleShot = UnityEngine.Random.Range(0.001f, 1);

                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    // Offsets are relative to the spawn point's aim. If both rolls pass, extras go
                    // out at +170, +190, +180, +10 and -10, five in total.
                    baseShot.LaunchBaseShot(this, Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 170), velocity, false, 0);
                    baseShot.LaunchBaseShot(this, Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 190), velocity, false, 0);
                }
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                {
                    baseShot.LaunchBaseShot(this, Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 180), velocity, false, 0);
                }
                if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    baseShot.LaunchBaseShot(this, Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 10), velocity, false, 0);
                    baseShot.LaunchBaseShot(this, Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z - 10), velocity, false, 0);
                }

            }
            _rateCooldown = 0;
            SoundManager_cs.Instance.MachinegunStart();
        }
    }

    /// <summary>
    /// Realiza un disparo de ametralladora. Lanza una bala a la posición a la que esté apuntando el personaje
    /// con una dispersión aleatoria en función del nivel de inexactitud.
    /// </summary>
    private void MachineGunFire()
    {
        float velocity = _projectile.GetVelocity();
        Vector2 spawnPos = spawnPoint.transform.position;
        // Vertical jitter half-width is _inaccuracy/40, capped at 0.1. For example, an _inaccuracy
        // of 2 gives ±0.05, and 4 or more gives ±0.1.
        spawnPos.y += UnityEngine.Random.Range(-UnityEngine.Mathf.Clamp(_inaccuracy/40, 0, 0.1f), UnityEngine.Mathf.Clamp(_inaccuracy/40, 0, 0.1f));
        Projectile_CS shoot = InstantiateProjectile(spawnPos);
        if (gameObject.CompareTag("DroneWeapon"))
        {
            shoot.tag = "DroneBullet";
        }
        else
        {
            shoot.tag = "PlayerBullet";
        }

        // The angular spread of ±_inaccuracy degrees is applied on top of the spawn point's
        // rotation.
        shoot.Rotate(spawnPoint.transform.rotation * Quaternion.Euler(0, 0, UnityEngine.Random.Range(-_inaccuracy, _inaccuracy)));
        shoot.gameObject.SetActive(true);
        if(!gameObject.CompareTag("DroneWeapon"))
        {
            if (player.GetCheatShell())
            {
                // Every tenth bullet from a player with the cheat flag becomes a cheat shell, and
                // the counter starts over.
                if (++projectileCount == 10)
                {
                    shoot.SetCheatShell();
                    projectileCount = 0;
                }
            }
        }
        
        // The speed is randomized between 70% and 100% of the projectile's velocity.
        shoot.Shoot(UnityEngine.Random.Range(velocity * 0.7f, velocity));
        if(!gameObject.CompareTag("DroneWeapon"))
        {
            // Notifies the player once per bullet, in addition to the repeating invoke started in
            // Listening.
            PlayerShoot();
        }
        if (_muzzleFlash != null)
            _muzzleFlash.gameObject.SetActive(true);
        // Shell ejection is skipped when no shell controller is assigned.
        if(_shellController != null)
            _shellController.SpawnShell(_shellSpawn.position);
    }
    #endregion

    /// <summary>
    /// Stops the firing sound when the weapon object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        SoundManager_cs.Instance.MachinegunStop();

    }
}
