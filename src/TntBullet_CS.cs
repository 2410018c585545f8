/*
 * A spinning explosive thrown along its right axis with randomized gravity. It explodes after a
 * randomized timer, on Player contact, or when damage brings its life to zero. Explode stops it,
 * makes it kinematic, hides the sprite, shows the explosion object and schedules DisableDelayed.
 * OnDisable restores physics and visuals. Each enable starts a seven-second tween that rotates it
 * to 1000 degrees.
 */
using DG.Tweening;
using UnityEngine;

public class TntBullet_CS : EnemyBullet_CS, IDestructible_CS
{
    [SerializeField] private float _randomVelocity;
    [SerializeField] private float _gravity;

    [SerializeField] private GameObject _explosion;
    [SerializeField] private float _explosionDuration;

    [SerializeField] private float _life = 1;

    [SerializeField] private float explosionTime;
    [SerializeField] private Vector2 randomExplosionTime;
    [SerializeField] private Vector2 randomGravityEffect;

    private bool _exploded;

    private float timeElapsed;
    

    public bool IsVisible
    {
        get { return _renderer.isVisible; }
    }

    public float Life
    {
        get { return _life; }
    }

    public override void Shoot()
    {
        _rb.velocity = transform.right * _velocity;   
        // For example, gravity 1 with a range of (-0.2, 0.3) gives a gravity scale between 0.8 and
        // 1.3.
        _rb.gravityScale = _gravity + Random.Range(randomGravityEffect.x, randomGravityEffect.y);

        // The fuse is explosionTime plus a value drawn from the x..y range, for example 2 plus a
        // value between 0 and 0.5.
        Invoke("Explode", explosionTime + Random.Range(randomExplosionTime.x, randomExplosionTime.y));
    }

    private void Explode()
    {
        // Stops the spin tween started in OnEnable.
        DOTween.Kill(transform);
        _rb.velocity = Vector3.zero;
        // The flag keeps the timer, contact and damage from running the blast more than once per
        // activation.
        if (!_exploded)
        {
            _rb.velocity = Vector3.zero;
            _rb.isKinematic = true;
            _exploded = true;
            _renderer.enabled = false;
            _explosion.SetActive(true);
            DisableDelayed(_explosionDuration);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Explode();
        }
    }

    private void OnDisable()
    {
        _explosion.SetActive(false);
        _exploded = false;
        _renderer.enabled = true;
        _rb.velocity = Vector3.zero;
        _rb.isKinematic = false;
        _rb.angularVelocity = 0;
    }

    private void OnEnable()
    {
        transform.DOLocalRotate(new Vector3(0, 0, 1000), 7, RotateMode.FastBeyond360);
    }

    public void SetFlash(bool flash)
    {
        
    }

    public void DecreaseLife(float damage, int idx)
    {
        // Damage is subtracted from _life itself, which the Life property also returns.
        _life -= damage;
        if (_life <= 0)
        {
            Explode();
        }
    }
}
