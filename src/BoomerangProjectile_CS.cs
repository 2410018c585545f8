/*
 * Boomerang shot that is pulled back toward its owning player every frame while spinning. It
 * damages enemies it passes through without being spent, and it can end its flight when it touches
 * the player again. On enable it schedules its own removal after _duration seconds, and Update
 * steers it by adding force toward the player. It spawns a pooled collision effect only if it hit
 * an enemy during this activation; _hasCollided is cleared on disable so a reused instance starts
 * clean.
 */
using DG.Tweening;
using UnityEngine;

public class BoomerangProjectile_CS : Projectile_CS
{
    [SerializeField] private int _force;
    private Vector2 direction;
    [SerializeField] private bool _destroyOnReturn;
    private float _angle;
    private float _elapsedTime;
    private bool _hasCollided;
    [SerializeField] private Transform _scarlets;
    [SerializeField] private GameObject _impact;
    [SerializeField] private float _duration = 2.3f;

    protected override bool _IsAssistedAim { get => true; }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The timed removal is set on every enable, so a pooled boomerang that never returns still
        // disappears after _duration (2.3 seconds by default).
        Invoke("DestroyProjectile", _duration);
        // Copies tagged as drone bullets skip the stat refresh from updateStats.
        if (!this.gameObject.CompareTag("DroneBullet"))
        {
            updateStats();
        }

        // Clearing the trail on reactivation stops it from drawing a streak from the position the
        // pooled object last had.
        _scarlets.GetComponent<TrailRenderer>().Clear();
    }

    protected override void Awake()
    {
        if (LevelManager_CS.Instance.GetPlayer(_playerIdx).GetAssistedAim())
        {
            _assistedAim.StartHoming(this);
        }
    }

    protected override void Update()
    {

        _elapsedTime += Time.deltaTime;
        if (LevelManager_CS.Instance.GetPlayer(_playerIdx).IsAlive())
        {
            direction = LevelManager_CS.Instance.GetPlayer(_playerIdx).transform.position - transform.position;
            // The pull is normalised and then scaled by frame time, so the force per frame tracks
            // deltaTime. At 60 fps each axis is at most about 8.3 before the multiplication by
            // _force.
            direction = direction.normalized * Time.deltaTime * 500;
            Vector2 forceVector = new Vector2(direction.x * _force, direction.y * _force);
            _rb.AddForce(forceVector);

            _angle += Time.deltaTime * 40;
            // _angle grows by 40 per second and is converted with Rad2Deg, so the object spins
            // about 40 × 57.3 ≈ 2292 degrees per second around its forward axis.
            transform.rotation = Quaternion.AngleAxis(_angle * Mathf.Rad2Deg, transform.forward);


            // Pointing the trail child along the velocity keeps it behind the actual motion rather
            // than following the spin.
            _scarlets.right = _rb.velocity;
        }
        else
        {
            // With the owner dead there is nothing to return to, so the boomerang is removed at
            // once.
            DestroyProjectile();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            var hitFX = Instantiate(_impact, transform.position, Quaternion.identity);
            hitFX.SetActive(true);
            Destroy(hitFX, 3f);
            // Marks the hit so that InstantiateCollision shows an impact effect for this
            // activation.
            _hasCollided = true;
            var destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            if (destructible != null)
            {
                destructible.DecreaseLife(_damage, _playerIdx);
            }
            else
            {
                Debug.LogError("Attenzione!!! " + other.name + " non è Idestructible");
            }


            // Cheat shells add an area blast at three times the shot damage, so 10 damage gives a
            // 30-damage blast. The blast object is destroyed after one second.
            if (_isCheatShell)
            {
                var explosion = Instantiate(_cheatShellAOE, transform.position, Quaternion.identity);
                Destroy(explosion.gameObject, 1f);
                explosion.SetBlastDamage(_damage * 3);
                explosion.LaunchAOE(transform.position, _playerIdx);
                var explosionFX = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash);
                explosionFX.transform.position = transform.position;
            }

        }
        else if (other.CompareTag("Player") && _destroyOnReturn)
        {
            // Touching the player ends the flight only when _destroyOnReturn is set; otherwise the
            // boomerang keeps circling until its timer runs out.
            DestroyProjectile();
            _elapsedTime = 0;
        }

    }
    protected override void InstantiateCollision(CollisionType type)
    {
        // If no enemy was hit in this activation, no collision effect is drawn.
        if (_hasCollided)
        {
            var collision = ExplosionsPooling_CS.GetCollisionOfColor(type);
            collision.transform.position = transform.position;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _hasCollided = false;
    }
}
