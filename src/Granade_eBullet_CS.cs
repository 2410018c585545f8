/*
 * A grenade that is launched along its right axis with gravity and slowed to a stop by a DOTween
 * velocity tween. It then explodes after a random delay; it also explodes on touching a Player or
 * when damage drains its energy. Explode freezes the body, hides the sprite, disables the
 * collider, shows the explosion object and schedules DisableDelayed. OnDisable undoes all of that
 * so a reused object starts intact.
 */
using DG.Tweening;
using DG.Tweening.Core.Surrogates;
using UnityEngine;

public class Granade_eBullet_CS : EnemyBullet_CS, IDestructible_CS
{
    [SerializeField] private float _randomVelocity;
    [SerializeField] private float _moveTime;
    [SerializeField] private float _randomMoveTime;
    [SerializeField] private Vector2 _explodeAfterStopRange;
    [SerializeField] private float _gravity;
    [SerializeField] private GameObject _explosion;
    [SerializeField] private float _explosionDuration;

    [SerializeField] private float _energy = 1.0f;
    private bool _exploded;
    private int _playerIX;
    private float _actualLife;

    private Tweener _tween;


    public bool IsVisible
    {
        get { return _renderer.isVisible; }
    }

    public float Life
    {
        get { return _actualLife; }
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Explode();
        }

    }

    public override void Shoot()
    {
        _actualLife = _energy;
        _rb.velocity = transform.right * _velocity;
        _rb.gravityScale = _gravity;

        // The tween drives velocity to zero over _moveTime plus or minus _randomMoveTime. For
        // example, 2 with a random value of 0.5 takes 1.5 to 2.5 seconds. Only when it completes
        // is Explode invoked after a delay drawn from the x..y range.
        _tween = DOTween.To(() => _rb.velocity, v => _rb.velocity = v, Vector2.zero, _moveTime + Random.Range(-_randomMoveTime, _randomMoveTime))
            .SetEase(Ease.OutSine)
            .OnComplete(() => Invoke("Explode", Random.Range(_explodeAfterStopRange.x, _explodeAfterStopRange.y)));
    }

    private void Explode()
    {
        // The movement tween is killed first so it stops writing velocity after the blast.
        _tween.Kill();
        // The flag makes contact, damage and the timer run the blast at most once per activation.
        if (!_exploded)
        {
            _rb.velocity = Vector3.zero;
            _rb.isKinematic = true;
            _exploded = true;
            _renderer.enabled = false;
            _explosion.SetActive(true);
            GetComponent<Collider2D>().enabled = false;
            DisableDelayed(_explosionDuration);
        }
    }

    private void OnDisable()
    {
        _rb.isKinematic = false;
        _explosion.SetActive(false);
        _renderer.enabled = true;
        _exploded = false;
        GetComponent<Collider2D>().enabled = true;
    }

    public void SetFlash(bool flash)
    {
        
    }

    public void DecreaseLife(float damage, int idx)
    {
        // Stores the index that came with the damage; energy at or below zero triggers Explode.
        _playerIX = idx;
        _actualLife -= damage;
        if (_actualLife <= 0)
        {
            Explode();
        }
    }
}
