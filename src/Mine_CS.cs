/*
 * A spinning mine that drifts left when given a velocity. It explodes on Player contact or when
 * damage empties its life. Explode passes the last damaging player index to the MineExplosion_CS
 * child, hides and stops the mine, shows the explosion object and raises OnExplode. Update
 * disables an unexploded mine once it has been on screen and then leaves it; OnDisable resets
 * everything for reuse.
 */
using System;
using UnityEngine;

/// <summary>
/// Ti esplode a contatto col Player
/// </summary>
public class Mine_CS : EnemyBullet_CS, IDestructible_CS
{
    [SerializeField] private float _life = 1;
    [SerializeField] private GameObject _explosion;
    [SerializeField] private float _explosionDuration;
    
    public Action<Mine_CS> OnExplode;
    private bool _exploded;
    private int _playerIX;
    private bool _activated;
    private float _actualLife;

    public bool IsVisible
    {
        get { return _renderer.isVisible; }
    }

    public float Life
    {
        get { return _actualLife; }
    }

    

    public override void Shoot()
    {
        if (_velocity != 0)
        {
            // The direction is always world left, whatever the rotation; zero velocity leaves the
            // rigidbody as it was.
            _rb.velocity = Vector2.left * _velocity;
        }

        _actualLife = _life;
    }


    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Explode();
        }
    }    

    public void Explode()
    {
        if (!_exploded)
        {
            
            // The index comes from DecreaseLife; after a Player contact it is whatever was last
            // stored, which is 0 after a reset.
            GetComponentInChildren<MineExplosion_CS>(true).SetPlayer(_playerIX);
            _exploded = true;
            _renderer.enabled = false;
            _explosion.SetActive(true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            
            GetComponent<Collider2D>().enabled = false;
            if (OnExplode != null)
            {
                OnExplode(this);
            }
        }
    }

    public void Disable()
    {
        // The explosion child is switched off before the mine itself is disabled.
        GetComponentInChildren<MineExplosion_CS>(true).gameObject.SetActive(false);
        DisableDelayed(0);
    }

    private void OnDisable()
    {
        _exploded = false;
        GetComponent<Collider2D>().enabled = true;
        _renderer.enabled = true;
        _actualLife = _life;
        _explosion.SetActive(false);
        _activated = false;
        _playerIX = 0;
    }

    private void Update()
    {

        if (!_exploded)
        {
            transform.Rotate(0, 0, Time.deltaTime * 20);
        }
        
        // _activated turns true on the first frame the mine is visible, so a mine spawned off
        // screen is not removed before it enters view.
        if (!_renderer.isVisible && _activated && !_exploded)
        {
            DisableDelayed(0);
        }
        else
        if(!_activated && _renderer.isVisible)
        {
            _activated = true;
        }
    }

    public void SetFlash(bool flash)
    {
        
    }

    public void DecreaseLife(float damage, int idx)
    {
        _playerIX = idx;
        _actualLife -= damage;
        if (_actualLife <= 0)
        {
            Explode();
        }
    }
}
