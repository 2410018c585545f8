/*
 * Continuous flame attached to a weapon. ActivateFlame parents and aims it, grows the damage
 * collider from zero to _colliderScale and starts the particles, with an optional end after a set
 * duration. While the flame is active, Update tilts the collider with the player's vertical input.
 * Update also shuts the flame off once the weapon stops firing, unless the flame came from
 * radiating rage. DeactivateFlame stops the particles, waits _deactivationDelay, hides the
 * collider and returns the projectile to the pool; enemies inside the collider take _damage per
 * second.
 */
using DG.Tweening;
using Rewired;
using System.Collections;
using UnityEngine;

public class FlamethrowerProjectile_CS : Projectile_CS
{
    [SerializeField] GameObject _collider;
    [SerializeField] ParticleSystem _particleSystem;
    [SerializeField] float _colliderScale;
    [SerializeField] float _colliderScaleTime;
    protected Player _rewiredPlayer;
    [SerializeField] private float _deactivationDelay;
    public bool isFromRadiatingRage = false;

    protected override bool _IsAssistedAim => false;

    protected override void OnEnable()
    {
        base.OnEnable();

        // The base class's timed removal is cancelled because the flame lasts as long as the
        // trigger is held or its duration runs.
        CancelInvoke("DestroyProjectile");
        // The vertical axis is read from the Rewired player with the same index as the owner.
        _rewiredPlayer = ReInput.players.GetPlayer(_playerIdx);
        // The flame starts with zero collider scale, so it only hurts once ActivateFlame grows it.
        _collider.transform.localScale = Vector3.zero;
        
    }

    protected override void Update()
    {
        if (!LevelManager_CS.Instance.GetPlayer(_playerIdx).getWeapon().isFiring && !isFromRadiatingRage)
        { 
            // Flames from radiating rage ignore the trigger and end only through DeactivateFlame,
            // for example from the duration timer.
            DeactivateFlame();
        }
        VerticalMovement();

    }

    void VerticalMovement()
    {
        // Pushing down or up tilts the collider 15 degrees one way or the other from the parent's
        // rotation value. With no input it snaps back to straight.
        var ver = _rewiredPlayer.GetAxis("Vertical");

        if (ver < 0)
        {
            if (_collider.transform.rotation.z < 90)
            {
                _collider.transform.localRotation = Quaternion.AngleAxis(transform.rotation.z + 15, Vector3.forward);
            }
            else
            {
                _collider.transform.localRotation = Quaternion.AngleAxis(transform.rotation.z - 15, Vector3.forward);
            }
        }
        else if (ver > 0)
        {
            if (_collider.transform.rotation.z < 90)
            {
                _collider.transform.localRotation = Quaternion.AngleAxis(transform.rotation.z - 15, Vector3.forward);
            }
            else
            {
                _collider.transform.localRotation = Quaternion.AngleAxis(transform.rotation.z + 15, Vector3.forward);
            }
        }
        else
        {
            _collider.transform.localRotation = Quaternion.identity;
        }
    }

    public void ActivateFlame(Weapon_CS weapon, float angle = 1, float duration = float.MaxValue)
    {
        this.transform.SetParent(weapon.transform);
        this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // The default of float.MaxValue means no timer, so the flame runs until the weapon stops
        // firing or DeactivateFlame is called.
        if (duration < float.MaxValue)
        { 
            Invoke("DeactivateFlame", duration);
        }
        _collider.gameObject.SetActive(true);
        _particleSystem.Play();
        // Killing any running scale tween first keeps two scale tweens from fighting over the
        // collider.
        _collider.transform.DOKill();
        _collider.transform.DOScale(_colliderScale, _colliderScaleTime);
    }

    public void DeactivateFlame()
    {
        _particleSystem.Stop();
        StartCoroutine(WaitAndDeactivate());
    }

    IEnumerator WaitAndDeactivate()
    {
        // The wait lets the stopped particles fade out before the collider disappears.
        yield return new WaitForSeconds(_deactivationDelay);
        _collider.transform.DOKill();
        _collider.transform.localScale = Vector3.zero;
        _collider.gameObject.SetActive(false);
        DestroyProjectile();

    }

    protected override void OnDisable()
    {
        // Resets rotation, stops the pending deactivation and its timer, and clears the
        // radiating-rage and cheat flags for the next pooled use.
        transform.rotation = Quaternion.identity;
        StopAllCoroutines();
        CancelInvoke("DeactivateFlame");
        isFromRadiatingRage = false;
        _isCheatShell = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            var destructible = other.GetComponentInParent<IDestructible_CS>();
            if (destructible != null)
            {
                // Stay fires every physics step, and deltaTime there is the fixed step. So a
                // _damage of 30 deals about 30 per second of contact.
                destructible.DecreaseLife(_damage * Time.deltaTime, _playerIdx);
            }
            else { Debug.Log("---------------" + other.name); }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
  
    }
}
