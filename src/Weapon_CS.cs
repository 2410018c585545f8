/*
 * Base for every weapon. Each frame Update advances the fire and switch timers, polls input
 * through Listening once a player is bound, and shows the sprite for the equipped weapon.
 * Subclasses supply Fire and may replace Listening or InstantiateProjectile. SetPlayerIndex must
 * run before input works, because it binds the Rewired player, the Player_CS and a fallback
 * spawnPoint. The updateStats pair rescales the fire rate from a stored base and sets projectile
 * attack, which is fixed at 0.2 for drone-held weapons.
 */
using UnityEngine;
using Rewired;
using System;

public abstract class Weapon_CS : MonoBehaviour
{
    protected const float WAIT_ON_SWITCH_TIME = 0.3f;

    protected Vector3 screenPosition;

    [SerializeField] protected Projectile_CS _projectile;
    [SerializeField] protected Transform spawnPoint;

    [SerializeField]private string name;
    [SerializeField]private string description;

    [SerializeField] protected MuzzleFlashType _muzzleFlashType;
    [SerializeField] protected Transform _muzzleFlashSpawn;

    protected int _playerIdx;
    protected Player_CS player;
    protected Rewired.Player me;

    [SerializeField] protected float _damage;

    protected bool _firing;

    protected int projectileCount;

    protected bool _equippedByDrone;

    protected MuzzleFlash_CS _muzzleFlash;

    /// <summary>
    /// Starting at float.MaxValue lets the first Fire pass its cooldown check at once; firing sets
    /// it back to 0.
    /// </summary>
    public float _rateCooldown = float.MaxValue;
    protected float attack = 1f;

    private SpriteRenderer sprite;

    [SerializeField] protected float _slowingPercentage = 1f;

    [Tooltip("Rateo di fuoco dell'arma.")]
    [SerializeField] protected float _weaponRate = -1;
    /// <summary>
    /// This also starts at MaxValue, so a new weapon can fire immediately until ResetWaitOnSwitch
    /// zeroes it.
    /// </summary>
    protected float _waitOnSwitch = float.MaxValue;
    /// <summary>
    /// True only while this is the bound player's current weapon; it gates firing in Listening and
    /// sprite visibility in Update.
    /// </summary>
    protected bool IsPrimary
    {
        get
        {
            if (LevelManager_CS.Instance.GetPlayer(_playerIdx).getWeapon() == this) return true;
            return false;
        }
    }

    private bool _showWeapon = false;

    public float SlowingPercentage { get { return _slowingPercentage; } }

    public bool isFiring { get { return _firing; } set { _firing = value; } }

    protected WeaponShineController_CS _weaponsShine;
    protected virtual void Awake()
    {
        _weaponsShine = gameObject.AddComponent<WeaponShineController_CS>();
    }

    protected float baseWeaponRate;
    /// <summary>
    /// The zero check keeps a base already stored by an earlier updateStats call, so Start does not
    /// overwrite it.
    /// </summary>
    protected virtual void Start()
    {
        if(_weaponRate < 0)
        {
            Debug.LogError("Devi settare il rate dell'arma");
        }
        else if(baseWeaponRate == 0 && _weaponRate != 0)
        {
            baseWeaponRate = _weaponRate;
        }

        InitMuzzleFlash();
        sprite = GetComponent<SpriteRenderer>();
    }

    protected virtual void OnEnable()
    { }

    protected void InitMuzzleFlash()
    {
        // For None nothing is created and _muzzleFlash stays null, which callers check before
        // enabling it. Other types parent a copy at _muzzleFlashSpawn, aligned with it and hidden
        // until a shot.
        if (_muzzleFlashType != MuzzleFlashType.None)
        {
            if (_muzzleFlashType == MuzzleFlashType.Small)
            {
                _muzzleFlash = Instantiate(Resources.Load<MuzzleFlash_CS>("MuzzleFlashSmall"), _muzzleFlashSpawn);
            }
            if (_muzzleFlashType == MuzzleFlashType.Medium)
            {
                _muzzleFlash = Instantiate(Resources.Load<MuzzleFlash_CS>("MuzzleFlashMedium"), _muzzleFlashSpawn);
                
            }
            if (_muzzleFlashType == MuzzleFlashType.Big)
            {
                _muzzleFlash = Instantiate(Resources.Load<MuzzleFlash_CS>("MuzzleFlashBig"), _muzzleFlashSpawn);
                
            }
            if (_muzzleFlashType == MuzzleFlashType.Huge)
            {
                _muzzleFlash = Instantiate(Resources.Load<MuzzleFlash_CS>("MuzzleFlashHuge"), _muzzleFlashSpawn);
            }
            _muzzleFlash.transform.localPosition = Vector3.zero;
            _muzzleFlash.transform.right = _muzzleFlashSpawn.right;
            _muzzleFlash.gameObject.SetActive(false);
        }
    }

    public void SetEquippedByDrone()
    {
        _equippedByDrone = true;
    }

    protected virtual void Update()
    {            
        // The timers advance even when no player is bound, so an unbound weapon still cools down.
        _rateCooldown += Time.deltaTime;

        if (player != null)
        {
            Listening();
        }

        _waitOnSwitch += Time.deltaTime;

        if (sprite != null)
        {
            // Only this class sets _showWeapon, and it never clears it, so after ShowWeapon the
            // sprite stays visible even when another weapon is primary.
            if (IsPrimary || _showWeapon)
            {
                if (!sprite.enabled)
                {
                    sprite.enabled = true;
                }
            }
            else
            {
                if (sprite.enabled)
                {
                    sprite.enabled = false;
                }
            }
        }
    }

    protected virtual void Listening()
    {
        if (gameObject.CompareTag("DroneWeapon"))
        {
            return;
        }
        if (!player.IsAlive() || !player.IsPlayable)
        {
            return;
        }
        var time = Time.timeScale;

        // At a time scale of 0 input is ignored, and isFiring keeps its last value.
        if (time != 0)
        {
            if (me.GetButton("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused())
            {
                // After a switch the weapon waits one fire interval: with _weaponRate 0.4 it can
                // fire 0.4 s after ResetWaitOnSwitch.
                if (_waitOnSwitch > _weaponRate)
                {
                    isFiring = true;
                    Fire();
                }
            }
            else
            {
                isFiring = false;
            }
        }
    }

    public void ShowWeapon()
    {
        _showWeapon = true;
    }

    public virtual Projectile_CS InstantiateProjectile(Vector3 pos)
    {
        // A pooled object may still hold an old position, rotation and owner, so all three are set
        // before returning it; the caller activates and launches it.
        Projectile_CS proj = ProjectilePooling_CS.GetBullet(_projectile);
        proj.transform.position = pos;
        proj.transform.rotation = spawnPoint.rotation;
        proj.SetPlayerIndex(_playerIdx);
        proj.updateStats(attack);
        return proj;
    }

    public abstract void Fire();

    public virtual void updateStats()
    {
        if (baseWeaponRate == 0) baseWeaponRate = _weaponRate;
        // Dividing the stored base rather than the current rate keeps repeated calls from
        // compounding: a base of 0.5 with attack speed 2 gives 0.25 s every time.
        _weaponRate = baseWeaponRate / LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttackSpeed();
        attack = LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        if (_equippedByDrone)
        {
            attack = 0.2f;
        }
    }

    public virtual void updateStats(float attackSpeed, float att)
    {
        if (baseWeaponRate == 0) baseWeaponRate = _weaponRate;
        _weaponRate = baseWeaponRate / attackSpeed;
        attack = att;
        if(_equippedByDrone)
        {
            attack = 0.2f;
        }
    }

    public void SetPlayerIndex(int n)
    {
        _playerIdx = n;
        me = ReInput.players.GetPlayer(_playerIdx);
        player = LevelManager_CS.Instance.GetPlayer(_playerIdx);
        // A serialized spawn point takes precedence; otherwise the player's spawn point is shared.
        if(spawnPoint == null)
        {
            spawnPoint = player.spawnPoint;
        }
    }

    public int GetPlayerIndex()
    {
        return _playerIdx;
    }

    public void SetSpawnPoint(Transform SP)
    {
        spawnPoint = SP;
    }

    public Transform GetSpawnPoint()
    {
        return spawnPoint;
    }

    public void MoveSpawnPoint(Vector3 newPos)
    {
        spawnPoint.transform.position = newPos;
    }

    public void RotateSpawnPoint(Quaternion rot)
    {
        spawnPoint.localRotation = rot;
    }

    public Projectile_CS GetProjectile()
    {
        return _projectile;
    }

    public string GetName()
    {
        return name.ToUpper();
    }

    public string GetDescription()
    {
        return description.ToUpper();
    }

    public float GetDamage()
    {
        return _damage;
    }

    public void ResetWaitOnSwitch()
    {
        _waitOnSwitch = 0f;
    }
}
