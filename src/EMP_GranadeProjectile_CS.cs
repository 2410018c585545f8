/*
 * Grenade that slows down until it has almost stopped and then releases an area attack, or
 * releases it at once on touching an enemy. Detonation hides the sprite and collider, fires
 * _aoeAttack and runs WaitDisable. WaitDisable shows the explosion child, waits for the area
 * attack to finish plus 1.5 seconds, and returns the grenade to the pool. _detonated prevents a
 * second detonation and stops the grenade from being removed for leaving the screen while it
 * explodes. OnDisable undoes each of these changes, so a pooled grenade starts fresh.
 */
using System.Collections;
using UnityEngine;

public class EMP_GranadeProjectile_CS : Projectile_CS
{
    [SerializeField] private AOEAttack_CS _aoeAttack;

    private bool _detonated = false;
    protected override bool _IsAssistedAim { get => true; }

    protected override void Update()
    {
        // A force opposite to the velocity, scaled by deltaTime times targetFrameRate, acts as
        // drag. At the target frame rate that factor is 1, so each frame pushes back with the full
        // current velocity.
        _rb.AddForce(new Vector2(-_rb.velocity.x * Time.deltaTime * Application.targetFrameRate, -_rb.velocity.y * Time.deltaTime * Application.targetFrameRate));

        if (Mathf.Abs(_rb.velocity.x) <= 5)
        {
            if (Mathf.Abs(_rb.velocity.y) <= 5)
            {

                // Below 5 units per second on both axes, the homing child is switched off so it
                // stops steering the slowing grenade.
                _assistedAim.gameObject.SetActive(false);
                if(Mathf.Abs(_rb.velocity.x) <= 1)
                {
                    if (Mathf.Abs(_rb.velocity.y) <= 1)
                    {
                        // Only below 1 on both axes does the grenade detonate, and only once per
                        // flight.
                        if (!_detonated)
                        {
                            _detonated = true;
                            gameObject.GetComponent<Collider2D>().enabled = false;
                            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;


                            _aoeAttack.LaunchAOE(transform.position, _playerIdx);
                            // Stopping the coroutine first keeps two WaitDisable runs from
                            // overlapping.
                            StopCoroutine("WaitDisable");
                            StartCoroutine("WaitDisable");
                        }
                    }
                }

            }
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            // A direct hit also sets the flag and deals _damage on top of the area attack.
            _detonated = true;
            var destructible = other.GetComponentInParent<IDestructible_CS>();
            if (destructible != null)
            {
                destructible.DecreaseLife(_damage, _playerIdx);
            }
            else
            {
                Debug.LogError("Attenzione!!! " + other.name + " non è IDestructible");
            }
            gameObject.GetComponent<Collider2D>().enabled = false;
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;

            _aoeAttack.LaunchAOE(transform.position, _playerIdx);
            StopCoroutine("WaitDisable");
            StartCoroutine("WaitDisable");
        }

    }


    private IEnumerator WaitDisable()
    {
        _rb.velocity = Vector2.zero;

        var exp = GetComponentInChildren<MineExplosion_CS>(true);
        if(exp != null)
        {
            exp.gameObject.SetActive(true);
        }
        // Waits until the area attack reports that it is finished, then a further 1.5 seconds
        // before cleanup.
        yield return new WaitWhile(()=> _aoeAttack.IsOperating());
        yield return new WaitForSeconds(1.5f);
        _detonated = false;
        if (_assistedAim != null)
        {
            _assistedAim.gameObject.SetActive(true);
        }
        if (exp != null)
        {
            exp.gameObject.SetActive(false);
        }
        DestroyProjectile();
    }

    public override void Invisible(bool invisible = true)
    {
        // Leaving the screen after detonation is ignored, so the explosion can play out.
        if (!_detonated)
        {
            base.Invisible(invisible);
        }
    }
    protected override void InstantiateCollision(CollisionType type = CollisionType.Red)
    {

    }
    protected override void OnDisable()
    {
        StopAllCoroutines();
        _detonated = false;
        if (_assistedAim != null)
        {
            _assistedAim.gameObject.SetActive(true);
        }
        var exp = GetComponentInChildren<MineExplosion_CS>(true);
        if (exp != null)
        {
            exp.gameObject.SetActive(false);
        }
        // Cancels any timed removal the base class scheduled, so an old Invoke cannot remove a
        // reused grenade.
        CancelInvoke("DestroyProjectile");
        GetComponentInChildren<Collider2D>().enabled = true;
        GetComponentInChildren<SpriteRenderer>().enabled = true;
        _isCheatShell = false;
        InstantiateCollision(CollisionType.Red);
    }

    public override void updateStats()
    {
        // Both the direct damage and the area attack scale with the player's current attack.
        _damage = _baseDamage * LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        _aoeAttack.UpdateStats(LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack());
    }

    public override void updateStats(float attack)
    {
        _damage = attack * _baseDamage;
        _aoeAttack.UpdateStats(attack);
    }
}
