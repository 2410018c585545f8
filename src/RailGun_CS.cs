/*
 * Charges a shot while Fire is held and releases it as a railgun projectile. Listening calls Fire
 * on each frame the button is held, and Fire adds frame time to _chargingCooldown while it ramps
 * up the charging particles. A weapon under a Player_CS reaches a stored _charged state that fires
 * on release through ExplodeShot. Any other holder fires as soon as the charge time passes.
 * ExplodeShot and the release path both reset the timer, particles and charge ball, so the next
 * charge starts from zero.
 */
using UnityEngine;
using DG.Tweening;

public class RailGun_CS : Weapon_CS
{
    [SerializeField] private float _chargingTime;
    [SerializeField] private ParticleSystem chargingParticle;
    [SerializeField] private ParticleSystem _chargedParticles;
    [SerializeField] private Transform _chargeBall;

    private float startParticleEmission;
    private float _chargingCooldown;

    private bool _charged;
    /// <summary>
    /// Set in OnEnable when a Player_CS is among the parents; no code here sets it back to false.
    /// </summary>
    private bool _equippedByPlayer;

    private ParticleSystem.EmissionModule _emissionModule;

    private void Awake()
    {
        // The module is cached once, and writing rateOverTime through it changes the charging
        // particle system directly.
        _emissionModule = chargingParticle.emission;
    }

    protected override void OnEnable()
    {
        if (GetComponentInParent<Player_CS>() != null)
        {
            _equippedByPlayer = true;
        }

        _chargingCooldown = 0;
        startParticleEmission = 0;
    }

    protected override void Listening()
    {
        if (gameObject.CompareTag("DroneWeapon"))
        {
            return;
        }
        if (!player.IsAlive() || !player.IsPlayable)
        {
            return;
        }

        // The rate cooldown is part of the hold check here, so charging starts only after the
        // previous shot's cooldown has passed.
        if (me.GetButton("Fire") && IsPrimary && _rateCooldown > _weaponRate && !LevelManager_CS.Instance.GetPaused())
        {
            if (_waitOnSwitch > _weaponRate)
            {
                isFiring = true;
                Fire();
                SoundManager_cs.Instance.RailgunStart();
            }
        }
        else if (!LevelManager_CS.Instance.GetPaused())
        {
            isFiring = false;
            // Release path, not taken while paused, so a held charge waits for the game to resume.
            // A stored charge fires the main shot, then the rear and double-shot bonuses. If both
            // rolls succeed, all three bonus sets fire, up to 6 projectiles.
            if(_charged)
            {
                ExplodeShot(0f);
                if (!gameObject.CompareTag("DroneWeapon"))
                {
                    float rearShot = Random.Range(0.001f, 1f);
                    float doubleShot = Random.Range(0.001f, 1f);
                    if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                    {
                        ExplodeShot(170f);
                        ExplodeShot(190f);
                    }
                    if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                    {
                        ExplodeShot(180f);
                    }
                    if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                    {
                        ExplodeShot(10f);
                        ExplodeShot(-10f);
                    }
                }
            }
            _emissionModule.rateOverTime = 0;
            _chargingCooldown = 0;
            chargingParticle.Stop();
            _chargedParticles.Stop();
            _chargeBall.DOKill();
            _chargeBall.localScale = Vector3.zero;
            SoundManager_cs.Instance.RailgunStop();
        }
    }

    public override void Fire()
    {
        
        // Player-held weapons rely on Listening's cooldown check; other holders check the cooldown
        // here before charging.
        if (!_equippedByPlayer && _rateCooldown < _weaponRate) return;

        _chargingCooldown += Time.deltaTime;

        if (!chargingParticle.isPlaying && !_charged) chargingParticle.Play();

        if (_charged)
        {
            LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
        }


        // Example: with _chargingTime 1.5, the charge completes on the first held frame after 1.5
        // s. A non-player holder fires at that point, while a player keeps the charge and the
        // charged effects until release.
        if (_chargingCooldown > _chargingTime && !_charged)
        {
            if(!_equippedByPlayer)
            {
                ExplodeShot(0f);
            }
            else
            {
                _charged = true;
                _chargedParticles.Play();
                _emissionModule.rateOverTime = 40;
            }
        }
        else if (!_charged)
        {
            ChargeParticles();
        }
    }

    public void ExplodeShot(float angle = 0f)
    {
        _charged = false;
        if (!gameObject.CompareTag("DroneWeapon"))
        {
            player.PlayerShoot();
        }
        // The cast needs the projectile prefab to be a RailGunProjectile_CS; any other type throws
        // InvalidCastException.
        RailGunProjectile_CS shot = (RailGunProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
        shot.Rotate(spawnPoint.rotation * Quaternion.AngleAxis(angle, Vector3.forward));
        shot.ShootRailGun(spawnPoint);

        if (gameObject.CompareTag("DroneWeapon")) shot.tag = "DroneBullet";
        else shot.tag = "PlayerBullet";

        _chargingCooldown = 0;
        chargingParticle.Stop();
        chargingParticle.Clear();

        LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
        CameraShakeAndEffects_CS.Instance.SmallShake();
        // OnEnable sets startParticleEmission to 0, so the rate returns to 0 and the next
        // ChargeParticles call restarts the charge-ball tween.
        _emissionModule.rateOverTime = startParticleEmission;
        _chargeBall.DOKill();
        _chargeBall.localScale = Vector3.zero;
        _chargedParticles.Stop();
        _chargedParticles.Clear();
        SoundManager_cs.Instance.RailgunStop();
        SoundManager_cs.Instance.RailgunShot();
        _rateCooldown = 0;
    }

    public override void updateStats() 
    {
        attack = LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        if(_equippedByDrone)
        {
            attack = 0.2f;
        }
    }

    /// <summary>
    /// Divides the current _weaponRate rather than a stored base, so calls compound: a rate of 1
    /// with attackSpeed 2 becomes 0.5, then 0.25 on a second call.
    /// </summary>
    public override void updateStats(float attackSpeed, float att)
    {
        _weaponRate /= attackSpeed;
        attack = att;
        if (_equippedByDrone)
        {
            attack = 0.2f;
        }
    }

    private void ChargeParticles()
    {
        // A rate of exactly 0 marks the first charging frame, which starts the charge ball: it
        // grows to 1.3 over 1 s after a 0.2 s delay, then pulses between that size and 0.7 until
        // DOKill stops it.
        float emission = _emissionModule.rateOverTime.constant;
        if (emission == 0)
        {
            _chargeBall.DOScale(Vector3.one * 1.3f, 1f).SetDelay(0.2f).OnComplete(() => _chargeBall.DOScale(0.7f * Vector3.one, 0.5f).SetLoops(-1, LoopType.Yoyo));
        }
        // The rate climbs by 500 per second of charging, so after 0.5 s it is about 250.
        emission = 500 * Time.deltaTime + emission;
        _emissionModule.rateOverTime = emission;
    }
}
