/*
 * Homing rocket that explodes either 3 seconds after being enabled or as soon as it touches an
 * enemy. LaunchAOE hides the rocket's collider and sprite and passes its position and player index
 * to the area attack. It then starts ExplodeAndDisable, which stops homing, shows the explosion
 * child and clears the trail particles. That coroutine waits until the area attack stops
 * operating, waits 1.5 seconds more, then destroys the projectile. _hasCollided keeps Invisible
 * from hiding the rocket after a hit, and OnDisable clears that flag and hides the explosion so
 * the next enable starts in the same state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlastingRocketProjectile_CS : Projectile_CS
{
    #region Variables
    [SerializeField]
    private Homing_CS _homing;
    [SerializeField]
    private AOEAttack_CS _aoeAttack;

    private bool _hasCollided;
    protected override bool _IsAssistedAim => false;
    #endregion

    #region MonoBehaviour_Callbacks
    protected override void OnEnable()
    {
        base.OnEnable();
        _homing.StartHoming(this);
        // Cancelling first means enabling again never leaves two timed explosions pending.
        CancelInvoke("LaunchAOE");
        Invoke("LaunchAOE", 3f);
        GetComponentInChildren<ParticleSystem>().Play();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Enemy"))
        {
            _hasCollided = true;
            IDestructible_CS hittedObject = other.GetComponentInParent<IDestructible_CS>();
            hittedObject.DecreaseLife(_damage, _playerIdx);
            // Cancels the timed launch so a hit produces exactly one area attack.
            CancelInvoke("LaunchAOE");
            LaunchAOE();
        }
    }

    private void LaunchAOE()
    {
        // With the collider off, no more triggers arrive during the explosion wait, so LaunchAOE
        // cannot run twice for one hit.
        gameObject.GetComponent<Collider2D>().enabled = false;
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
        _aoeAttack.LaunchAOE(transform.position, _playerIdx);
        // Stopping by name first restarts a running sequence rather than running it twice.
        StopCoroutine("ExplodeAndDisable");
        StartCoroutine("ExplodeAndDisable");
    }

    IEnumerator ExplodeAndDisable()
    {
        _homing.StopHoming();
        MineExplosion_CS exp = GetComponentInChildren<MineExplosion_CS>(true);
        if (exp != null)
        {
            exp.gameObject.SetActive(true);
        }
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        if (particles != null) { 
            particles.Stop(); 
            particles.Clear(); 
        }
        yield return new WaitWhile(()=>_aoeAttack.IsOperating());
        yield return new WaitForSeconds(1.5f);
        DestroyProjectile();
    }
    #endregion

    #region Methods

    protected override void InstantiateCollision(CollisionType type)
    {
    }

    public override void Invisible(bool invisible = true)
    {
        // After a hit, visibility requests are ignored so the explosion sequence can finish.
        if(!_hasCollided)
        {
            if(invisible)
            {
                // Hiding is delayed by 0.5 seconds, and a request to show again within that time
                // cancels the pending hide.
                StartCoroutine("DealayedDisable",invisible);
            }
            else
            {
                StopCoroutine("DealayedDisable");
                base.Invisible(invisible);
            }
        }
    }

    IEnumerator DealayedDisable(bool invisible)
    {
        yield return new WaitForSeconds(0.5f);
        base.Invisible(invisible);
    }

    protected override void OnDisable()
    {
        CancelInvoke("LaunchAOE");
        MineExplosion_CS exp = GetComponentInChildren<MineExplosion_CS>(true);
        if (exp != null)
        {
            exp.gameObject.SetActive(false);
        }
        _hasCollided = false;
        base.OnDisable();
    }

    public override void updateStats()
    {
        // Damage is base damage times the player's attack; for example, 10 base and attack 1.5
        // gives 15. The area attack gets the same multiplier.
        _damage = _baseDamage * LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        _aoeAttack.UpdateStats(LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack());
    }

    public override void updateStats(float attack)
    {
        _damage = attack * _baseDamage;
        _aoeAttack.UpdateStats(attack);
    }
    #endregion
}
