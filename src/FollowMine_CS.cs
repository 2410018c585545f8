/*
 * A mine that chases the player with SmoothDamp once its child trigger area sees them, until it
 * drifts beyond _escapeDistance; it then coasts on its last damped velocity. It explodes on
 * touching the player or when DecreaseLife drains its life, showing an explosion child and
 * destroying itself after _explosionDuration. Follow starts the proximity sound, and each place
 * that ends _following stops it. Once the mine has been seen on screen, leaving the screen returns
 * it to the pool.
 */
using UnityEngine;

public class FollowMine_CS : EnemyBullet_CS, IDestructible_CS
{
    [SerializeField]
    GameObject _explosion;
    [SerializeField]
    float _explosionDuration;

    [SerializeField]
    bool _hitEnemies;
    [SerializeField]
    float _enemyDamage;

    bool _canFlash = true;
    [SerializeField]
    float _maxVel;
    [SerializeField]
    float _escapeDistance;

    /// <summary>
    /// Guards Explode so its effects and the timed Destroy happen only once.
    /// </summary>
    bool _exploded;
    int _playerIX;
    bool _following;

    Transform _target;
    Vector3 _v;
    /// <summary>
    /// Becomes true the first time the mine is visible; until then, being off screen does not pool
    /// it.
    /// </summary>
    bool _activated;
    float _actualLife;
    [SerializeField]
    float _life;
    public bool IsVisible
    {
        get
        {
            return _renderer.isVisible;
        }
    }

    public float Life
    {
        get
        {
            return _actualLife;
        }
    }

    public override void Shoot()
    {
        _actualLife = _life;
    }

    /// <summary>
    /// Replaces the base trigger: touching the player always explodes the mine, whatever
    /// dontDestroyOnCollision says, and no violet hit effect is spawned.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (_following)
            {
                SoundManager_cs.Instance.ProximityMineStop();
            }
            Explode();
        }
    }

    public void Explode()
    {
        if (!_exploded)
        {
            _exploded = true;
            _renderer.enabled = false;
            _explosion.SetActive(true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Collider2D>().enabled = false;
            Destroy(gameObject, _explosionDuration);
        }
    }

    /// <summary>
    /// Resets state so a pooled mine reactivates unexploded, unseen, not following and at full life.
    /// </summary>
    private void OnDisable()
    {
        GetComponent<Collider2D>().enabled = true;
        _exploded = false;
        _explosion.SetActive(false);
        _actualLife = _life;
        _activated = false;
        if (_following)
        {
            SoundManager_cs.Instance.ProximityMineStop();
        }
        _following = false;
    }

    public void Follow(Transform target)
    {
        if (_following)
            return;
        _target = target;
        _following = true;
        SoundManager_cs.Instance.ProximityMineStart();
    }

    private void Update()
    {
        if (_exploded)
            return;

        if (_following)
        {
            // Physics velocity is zeroed because position is moved by hand; _v carries the damped
            // velocity between frames, with a smooth time of one second and a speed cap of
            // _maxVel.
            _rb.velocity = Vector3.zero;
            transform.position = Vector3.SmoothDamp(transform.position, _target.position, ref _v, 1, _maxVel);
            _renderer.transform.up = Vector2.Lerp(_renderer.transform.up, _target.position - transform.position, Time.deltaTime * 10);
            if (Vector3.Distance(transform.position, _target.position) > _escapeDistance)
            {
                _following = false;
                // Handing _v to the body lets the mine keep drifting at its chase speed after
                // escaping.
                _rb.velocity = _v;
                SoundManager_cs.Instance.ProximityMineStop();

            }
        }
        else
        {
            // When not chasing, the sprite keeps turning toward the last damped velocity.
            _renderer.transform.up = Vector2.Lerp(_renderer.transform.up, _v, Time.deltaTime * 10);
        }
        if (!_renderer.isVisible && _activated)
        {
            DisableDelayed(0);
        }
        else if (!_activated && _renderer.isVisible)
        {
            _activated = true;
        }
    }

    public void SetFlash(bool flash)
    {
        _canFlash = flash;
    }

    public void DecreaseLife(float damage, int idx)
    {
        _playerIX = idx;
        _actualLife -= damage;
        if (_actualLife <= 0)
        {
            if (_following)
            {
                SoundManager_cs.Instance.ProximityMineStop();
            }
            Explode();
        }
    }
}
