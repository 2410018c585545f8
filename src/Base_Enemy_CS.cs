/*
 * Common enemy logic behind the subclass Move and Shoot: Init, which subclasses call first, builds
 * the weapon and may add a shield that blocks all damage and disables colliders until it is
 * destroyed. DecreaseLife credits the hitting player, runs a red flash tween that a delayed
 * StopAnimation ends, and calls Death at zero life, which pays coins, spawns an explosion and
 * destroys the object. Visible and Invisible, called from outside, drive an off-screen timeout in
 * Update.
 */
using UnityEngine;
using DG.Tweening;
using System;

public abstract class Base_Enemy_CS : MonoBehaviour, IDestructible_CS
{
    [SerializeField] protected float _life;
    [SerializeField] protected bool _isCargo;
    [SerializeField] protected Transform _shieldSpawn;
    [SerializeField] protected Transform _spawnpoint;
    [SerializeField] protected Base_eWeapon_CS _weaponPrefab;
    [SerializeField] protected EnemyBullet_CS _bulletPrefab;
    [SerializeField] protected EnemySize _enemySize;
    [SerializeField] ShieldColor _shieldColor;
    [SerializeField] protected Rigidbody2D _rb;
    [SerializeField] protected Renderer _renderer;

    public Action OnDeath;

    protected Base_eWeapon_CS _weapon;

    Tweener _flashTween;
    /// <summary>
    /// _destroyTimeIfInvisible is in seconds of accumulated off-screen time;
    /// SetDestroyTimeIfInvisible overrides the 1-second default.
    /// </summary>
    float _invisibleTime = 0, _destroyTimeIfInvisible = 1;
    bool _invisible, _spawned, _dead;

    int _coins;

    EnemyShield_CS _shield;

    protected bool _initialized = false;
    bool _canFlash = true;

    public EnemySize Size { get { return _enemySize; } }
    public float Life { get { return _life; } }
    public bool IsCargo { get { return _isCargo; } }
    public bool IsVisible { get { return !_invisible; } }

    public abstract void Shoot();
    public abstract void Move();

    public virtual void Init()
    {
        // Guarded so repeated calls (every subclass Move calls Init, and a spawner may call it
        // before Move) create one weapon and roll the shield once.
        if (_initialized)
            return;
        _initialized = true;

        if (_renderer.isVisible && gameObject.name != "Drill_Enemy(Clone)")
        {
            Debug.LogError("Attenzione! il nemico " + gameObject.name + " + visibile appena istanziato");
        }

        // Reward paid on a player kill, fixed from the starting life: life 10 gives (int)(10 * 0.8
        // * 3) = 24 coins.
        _coins = (int)(_life * .8f * 3);

        _weapon = Instantiate(_weaponPrefab, _spawnpoint.transform);
        _weapon.transform.localPosition = Vector3.zero;
        _weapon.transform.right = _spawnpoint.right;
        _weapon.Set(_bulletPrefab, _enemySize);

        // Shield chance is 1% times level index plus one: level 4 gives 0.05, about one enemy in
        // twenty; hazards, very small enemies and cargo never get one.
        if (UnityEngine.Random.value < (.01f * (LevelManager_CS.Instance.GetCurrentLevel()+1)) && _enemySize != EnemySize.Hazard && _enemySize != EnemySize.VerySmall && !_isCargo)
        {
            DisableAllColliders();
            if(_shieldColor == ShieldColor.Blue && _enemySize == EnemySize.Small)
            {
                _shield = Instantiate(Resources.Load<EnemyShield_CS>("Shield/SmallEnemyShield_blue"), _shieldSpawn);
            }
            else if(_shieldColor == ShieldColor.Violet && _enemySize == EnemySize.Small)
            {
                _shield = Instantiate(Resources.Load<EnemyShield_CS>("Shield/SmallEnemyShield_violet"), _shieldSpawn);
            }
            else if(_shieldColor == ShieldColor.Blue && _enemySize == EnemySize.Medium)
            {
                _shield = Instantiate(Resources.Load<EnemyShield_CS>("Shield/MediumEnemyShield_blue"), _shieldSpawn);
            }
            else if(_shieldColor == ShieldColor.Violet && _enemySize == EnemySize.Medium)
            {
                _shield = Instantiate(Resources.Load<EnemyShield_CS>("Shield/MediumEnemyShield_violet"), _shieldSpawn);
            }
            // Only small and medium enemies with blue or violet shield color have a prefab; any
            // other combination leaves _shield null, so colliders come back and no shield is used.
            if (_shield == null)
            {
                EnableAllColliders();
                return;
            }
            // The shield gets half the enemy's life, and its destroy event restores the colliders.
            _shield.SetLife(_life / 2);
            _shield.transform.localPosition = Vector3.zero;
            _shield.OnShieldDestroy += OnShieldDestroy;
        }

    }

    public int GetLife() => (int)_life;
    public void SetLife(int life) => _life = life;
    public Rigidbody2D GetRigidBody() => _rb;
    public Renderer GetRenderer() => _renderer;
    public Base_eWeapon_CS GetWeapon() => _weapon;

    /// <summary>
    /// The timer runs only after Visible has marked the enemy spawned and Invisible has then
    /// flagged it; Visible resets it, so only one continuous off-screen stretch longer than the
    /// limit destroys the object.
    /// </summary>
    protected virtual void Update()
    {
        if (_invisible && _spawned)
        {
            _invisibleTime += Time.deltaTime;
            if (_invisibleTime > _destroyTimeIfInvisible)
                Destroy(gameObject);
        }
    }

    public void DecreaseLife(float damage, int idx)
    {
        // Damage is ignored entirely while a shield exists, and once the enemy is dead.
        if (_shield != null || _dead)
            return;
        // A negative idx means damage from no player (meteors pass -1), so nobody is credited.
        if (idx >= 0)
        {
            // The credited hit is capped at the remaining life: damage 15 on life 10 reports 10.
            if (damage < _life)
            {
                LevelManager_CS.Instance.GetPlayer(idx).enemyHit(damage);
            }
            else
            {   
                LevelManager_CS.Instance.GetPlayer(idx).enemyHit(_life);
            }
        }

        _life -= damage;

        Flash();
        // Each hit pushes the flash end back to 0.3 seconds after the latest hit, so rapid hits
        // keep one tween running.
        CancelInvoke("StopAnimation");
        Invoke("StopAnimation", .3f);
        if (_life <= 0)
        {
            if (idx >= 0)
            {
                LevelManager_CS.Instance.GetPlayer(idx).enemykilled(transform.position);

                // Range(0, 100) <= 1 gives roughly a 1% chance of dropping a collectible at the
                // collider's bounds center.
                int probability = 1;
                if(UnityEngine.Random.Range(0f, 100f) <= probability) 
                    LevelManager_CS.Instance.powerupSpawner.SpawnCollectible(GetComponentInChildren<Collider2D>().bounds.center);

            }
            // Without a player index Death gets the default -1 killer but still counts as killed
            // by player, so coins are paid.
            if(idx >= 0)
                Death(true, idx);
            else
                Death(true);
        }
    }

    public void Death(bool killedByPlayer = true, int playerKiller = -1)
    {
        if (_dead)
            return;
        _dead = true;
        Explosion_CS explosion = ExplosionsPooling_CS.GetExplosion(_enemySize, playerKiller);
        if (_shieldSpawn != null)
            explosion.transform.position = _shieldSpawn.position;
        else
            explosion.transform.position = _renderer.transform.position;

        if (killedByPlayer)
        {
            GameManager_cs.Instance.dataManager.AddMoney(_coins);
            if(_isCargo)
            {
                LevelManager_CS.Instance.powerupSpawner.SpawnWeapon(transform.position);
            }
        }
        OnDeath?.Invoke();
        Destroy(gameObject);
    }

    void OnShieldDestroy()
    {
        EnableAllColliders();
    }

    void EnableAllColliders()
    {
        Collider2D[] cs = transform.GetComponentsInChildren<Collider2D>();
        foreach(Collider2D c in cs)
        {
            c.enabled = true;
        }
    }

    void DisableAllColliders()
    {
        Collider2D[] cs = transform.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in cs)
        {
            c.enabled = false;
        }
    }

    public void SetDestroyTimeIfInvisible(float t)
    {
        _destroyTimeIfInvisible = t;
    }

    public void Invisible()
    {
        _invisible = true;
    }

    public void Visible()
    {
        _spawned = true;
        _invisible = false;
        _invisibleTime = 0;
    }

    public virtual void SetCargo(bool cargo)
    {
        _isCargo = cargo;
    }

    public void SetFlash(bool flash)
    {
        _canFlash = flash;
        StopAnimation();
    }

    void Flash()
    {
        // Only one tween runs at a time; a hit during an active flash just extends it through the
        // rescheduled StopAnimation.
        if(_canFlash && _flashTween == null)
        {
            // A material whose name already matches the flash instance name is reused instead of
            // creating another copy.
            if (string.Compare(_renderer.material.name, "FlashMaterialDamage (Instance)") != 0)
            {
                _renderer.material = new Material(Resources.Load<Material>("FlashMaterialDamage"));
            }
            _renderer.material.SetColor("_FlashColor", Color.red);
            // Loops forever, yoyoing _FlashAmount between its current value and 0.35 every 0.15
            // seconds until StopAnimation kills it.
            _flashTween = DOTween.To(() => { return GetFlashAmount(_renderer.material); },
                (v) => { SetFlashAmount(_renderer.material, v); },
                .35f, .15f).SetLoops(-1, type: LoopType.Yoyo).SetEase(Ease.InOutSine);

        }
    }

    void SetFlashAmount(Material m, float value)
    {
        m.SetFloat("_FlashAmount", value);
    }

    float GetFlashAmount(Material m)
    {
        return m.GetFloat("_FlashAmount");
    }

    /// <summary>
    /// Expects _flashTween to be set; Kill on a null tween is DOTween's extension and tolerates null.
    /// </summary>
    void StopAnimation()
    {
        _flashTween.Kill(true);
        _flashTween = null;
        _renderer.material.SetFloat("_FlashAmount", 0);
    }
}

[Serializable]
public enum EnemySize{
    VerySmall,
	Small,
	Medium,
	Big,
	Boss,
	Hazard
}
