/*
 * Base for pooled player shots. Enabling a shot applies the owner's attack to its damage, may
 * start assisted aim and schedules a 15-second lifetime cap. Shoot sets the rigidbody velocity,
 * and an enemy trigger deals damage and pools the shot unless it penetrates. The lifetime timer, a
 * hit and leaving the screen via Invisible all end in ProjectilePooling_CS.StoreBullet, which
 * deactivates the object and so runs OnDisable's reset. SetPlayerIndex runs after GetBullet has
 * already enabled the shot, so it recomputes the state that depends on the owner.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public abstract class Projectile_CS : MonoBehaviour
{
    [SerializeField] protected float _velocity;
    [SerializeField] protected Rigidbody2D _rb;
    [SerializeField] protected float _damage;

    protected bool _isPenetrating;
    [SerializeField] protected AOEAttack_CS _cheatShellAOE;
    protected bool _isCheatShell;
    protected abstract bool _IsAssistedAim { get; }
    [SerializeField] protected Homing_CS _assistedAim;
    protected int _excludeID;

    protected int _playerIdx;


    protected float _baseDamage;
    bool _baseDamageSetted;

    protected bool _invisible;

    protected virtual void Awake() { }

    protected virtual void OnEnable()
    {
        // Lifetime cap: a shot that never hits or leaves the screen is pooled after 15 s;
        // DestroyProjectile and OnDisable cancel this call.
        Invoke("DestroyProjectile", 15f);

        // _baseDamage is taken from the serialized damage on the first enable only, so scaling
        // always starts from the unscaled value: base 10 with attack 1.5 gives 15 on every enable
        // instead of compounding to 22.5.
        if (!_baseDamageSetted)
        {
            _baseDamageSetted = true;
            _baseDamage = _damage;
        }

        // Shots tagged DroneBullet keep their serialized damage here.
        if (!gameObject.CompareTag("DroneBullet"))
        {
            updateStats();
        }

        if (LevelManager_CS.Instance.GetPlayer(_playerIdx).GetAssistedAim() && _IsAssistedAim)
        {
            _assistedAim.StartHoming(this);
        }
    }

    public void Rotate(Quaternion rotation)
    {
        this.transform.rotation = rotation;
    }


    protected virtual void Update() { }


    /// <summary>
    /// Imposta la velocità del proiettile lungo la transform.right.
    /// </summary>
    /// <param name="v"></param>
    public void Shoot(float v = 0)
    {
        // Zero counts as no argument, so Shoot() and Shoot(0) both use _velocity, while Shoot(5)
        // sets the velocity to transform.right times 5.
        if (v != 0)
        {
            _rb.velocity = transform.right * v;
        }
        else
        {
            _rb.velocity = transform.right * _velocity;
        }
    }

    public float GetVelocity()
    {
        return _velocity;
    }

    public void SetVelocity(float n)
    {
        _velocity = n;
    }

    public void SetPenetration(bool b)
    {
        _isPenetrating = b;
    }

    /// <summary>
    /// Applica il danno al nemico colpito e chiama il destroy [eccetto se proiettile penetrante].
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            IDestructible_CS destructible = other.GetComponentInParent<IDestructible_CS>();

            if (destructible != null)
            {
                //Se il proiettile ha escluso un nemico, il proiettile ignora quel nemico
                if (_excludeID != 0 && other.gameObject.GetInstanceID() == _excludeID)
                {
                    return;
                }

                // Applica il danno e istanzia gli efect in collisione
                destructible.DecreaseLife(_damage, _playerIdx);

                // A cheat shell also spawns an area blast that deals three times the hit damage
                // (45 for a 15-damage shot) and is removed after 1 s, plus a big explosion taken
                // from the pool.
                if (_isCheatShell)
                {
                    AOEAttack_CS AOE = Instantiate(_cheatShellAOE, transform.position, Quaternion.identity);
                    Destroy(AOE.gameObject, 1);
                    AOE.SetBlastDamage(_damage * 3);
                    AOE.LaunchAOE(transform.position, _playerIdx);

                    Explosion_CS boom = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash);
                    boom.transform.position = transform.position;
                }

                // Penetrating shots keep flying and can damage every enemy they pass.
                if (!_isPenetrating)
                {
                    DestroyProjectile();
                }

            }
        }
    }

    /// <summary>
    /// aggiorna il danno del proiettile in base all'attacco del giocatore
    /// </summary>
    public virtual void updateStats()
    {
        // Damage is the base damage times the owner's attack from the level manager; the overload
        // below takes the attack value directly.
        _damage = _baseDamage * LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
    }

    public virtual void updateStats(float attack)
    {
        _damage = attack * _baseDamage;
    }

    public void SetCheatShell()
    {
        _isCheatShell = true;
    }

    public void ExcludeEnemy(int id)
    {
        _excludeID = id;
    }

    public void SetPlayerIndex(int n)
    {
        _playerIdx = n;
        // GetBullet enables the shot before its owner is set here, so the damage and assisted aim
        // OnEnable took from the previous owner are taken again from this one.
        if (!gameObject.CompareTag("DroneBullet"))
        {
            updateStats();
        }
        if (_IsAssistedAim && _assistedAim != null)
        {
            if (LevelManager_CS.Instance.GetPlayer(_playerIdx).GetAssistedAim())
                _assistedAim.StartHoming(this);
            else
                _assistedAim.StopHoming();
        }
    }

    public int GetPlayerIndex()
    {
        return _playerIdx;
    }

    public float GetDamage()
    {
        return _damage;
    }

    public virtual void Invisible(bool invisible = true)
    {
        _invisible = invisible;
        if (_invisible)
        {
            // Pools the shot at once; _invisible is set first so that OnDisable skips the
            // collision effect for a shot that only left the screen.
            ProjectilePooling_CS.StoreBullet(this);
        }
    }

    public virtual void DestroyProjectile()
    {
        CancelInvoke("DestroyProjectile");
        // StoreBullet ignores a shot whose instance ID it already holds, so a second call before
        // reuse doesn't push it twice.
        ProjectilePooling_CS.StoreBullet(this);
    }

    protected virtual void OnDisable()
    {
        _excludeID = 0;
        CancelInvoke("DestroyProjectile");
        // Re-enables the first collider and sprite among the children, inactive ones included, so
        // a reused shot is visible and can collide again.
        gameObject.GetComponentInChildren<Collider2D>(true).enabled = true;
        gameObject.GetComponentInChildren<SpriteRenderer>(true).enabled = true;
        _isCheatShell = false;
        // Spawns the default red collision effect wherever the shot was pooled, unless it left the
        // screen.
        InstantiateCollision();
    }

    protected virtual void InstantiateCollision(CollisionType type = CollisionType.Red)
    {
        if (!_invisible)
        {
            Collision_CS collision = ExplosionsPooling_CS.GetCollisionOfColor(type);
            collision.transform.position = transform.position;
        }
    }
}
