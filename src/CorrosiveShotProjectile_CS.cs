/*
 * Acid shot that, on its first enemy contact, deals an impact hit, attaches a lingering corrosion
 * effect to the target and then returns itself to the pool. Shielded enemies get a green collision
 * effect instead of corrosion, but they still take the impact damage. Impact damage scales with
 * the player's attack through updateStats. The first time updateStats runs, it keeps the
 * serialized value as the base, so repeated refreshes don't compound.
 */
using UnityEngine;

public class CorrosiveShotProjectile_CS : Projectile_CS
{
    [SerializeField] private float _duration;
    [SerializeField] private float _impactDamage = 2;
    [SerializeField] private LayerMask _mask;
    private float _baseImpactDamage;
    private float _elapsedTime;
    private bool _launchingAOE;
    private Vector2 _enemyPos;
    private CorrodeEnemy_CS corrodeEnemy;


    protected override bool _IsAssistedAim { get => true; }

    private void OnTriggerEnter2D(Collider2D other)

    {

        if (other.CompareTag("Enemy"))
        {
            var destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            var shield = other.GetComponentInObjectOrParent<EnemyShield_CS>();

            if (shield != null)
            {
                base.InstantiateCollision(CollisionType.Green);
            }
            else
            {
                CorrodeEnemy(other);
            }

            if (destructible != null)
            {
                // Enemies already at zero life take no further impact damage.
                if(destructible.Life > 0f)
                    destructible.DecreaseLife(_impactDamage, _playerIdx);
            }
            // The shot is spent on any enemy hit, shielded or not.
            DestroyProjectile();
        }
    }

    public void CorrodeEnemy(Collider2D enemyCollider)
    {
        corrodeEnemy = enemyCollider.GetComponentInObjectOrParent<CorrodeEnemy_CS>();

        // An enemy without a corrosion component gets one added to the object that carries its
        // IDestructible_CS. Later shots find that same component and call Corrode on it again.
        if(corrodeEnemy == null)
        {
            var destructible = enemyCollider.GetComponentInObjectOrParent<IDestructible_CS>();
            corrodeEnemy = ((Component)destructible).gameObject.AddComponent<CorrodeEnemy_CS>();
        }
        corrodeEnemy.Corrode(_damage, _duration, _playerIdx, _mask);
        SoundManager_cs.Instance.AcidHit();
        
    }

    public override void DestroyProjectile()
    {
        // Restores the collider and sprite and clears per-shot state before handing over to the
        // base class, so a pooled instance comes back visible and able to hit.
        _invisible = false;
        corrodeEnemy = null;
        _elapsedTime = 0;
        _launchingAOE = false;
        this.GetComponentInChildren<Collider2D>().enabled = true;
        this.gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
        base.DestroyProjectile();
    }

    /// <summary>
    /// Left empty so that no generic collision effect is shown; the shield branch calls the base
    /// version directly.
    /// </summary>
    protected override void InstantiateCollision(CollisionType type)
    {
    }


    public override void updateStats()
    {
        // The base is captured only once. Because a base of 0 counts as not yet captured, an
        // impact damage of 0 is read again on each call. For example, a base of 2 with attack 1.5
        // gives 3 impact damage.
        if(_baseImpactDamage == 0)
        {
            _baseImpactDamage = _impactDamage;
        }
        base.updateStats();
        _impactDamage = LevelManager_CS.Instance.players[_playerIdx].getAttack() * _baseImpactDamage;
    }

    public override void updateStats(float attack)
    {
        if (_baseImpactDamage == 0)
        {
            _baseImpactDamage = _impactDamage;
        }
        // This overload sets both damages from the given attack without calling the base
        // updateStats.
        _damage = attack * _baseDamage;
        _impactDamage = attack * _baseImpactDamage;
        
    }
}
