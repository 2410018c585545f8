/*
 * An assisted-aim shot whose hit starts a chain. On touching an enemy-tagged or Targettable
 * collider, it spawns a ShockerPropagation_CS from Resources at the target's center, hands it the
 * damage and owner, and pools itself. The first target is damaged here, and the propagation
 * handles the later jumps.
 */
using UnityEngine;

public class ShockerProjectile_CS : Projectile_CS
{
    [SerializeField] private float _radius;
    [Tooltip("Il numero di nemici a cui si propaga, escluso il primo colpito.")]
    [SerializeField] private int _maxPropagation;
    [SerializeField] private float _propagationSpeed;
    private int _propCount;

    [SerializeField] private Material shockerMaterial;

    protected override bool _IsAssistedAim { get { return true; } }

    private Collider2D[] _closeEnemies = new Collider2D[50];
    private bool _hasCollided;
    private Collider2D _lastCollision;

    private int _lastEnemy;
    private int _currentEnemy;
    private Collider2D _chosenEnemy;



    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy") || LayerMask.LayerToName(other.gameObject.layer) == "Targettable")
        {
            // A new propagation object is created for each hit, and it destroys itself when its
            // chain ends.
            ShockerPropagation_CS propagator = Instantiate(Resources.Load<ShockerPropagation_CS>("ShockerPropagation"));
            propagator.transform.position = other.bounds.center;
            propagator.StartPropagation(other, _damage, _playerIdx);
            // The shot is pooled, and so deactivated, before the first target is damaged; the
            // lines below still run.
            DestroyProjectile();
            IDestructible_CS destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            if (destructible != null)
            {
                destructible.DecreaseLife(_damage, _playerIdx);
                InstantiateCollision(CollisionType.Red);
            }
        }
    }

    private void DestroyMySelf()
    {
        DestroyProjectile();
    }


    /// <summary>
    /// Replaces the base cleanup, so pooling doesn't spawn the base collision effect (the hit path
    /// spawns its own), and resets the chain-tracking fields.
    /// </summary>
    protected override void OnDisable()
    {
        CancelInvoke("DestroyProjectile");
        gameObject.GetComponentInChildren<Collider2D>().enabled = true;
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;

        _isCheatShell = false;
        StopAllCoroutines();
        _hasCollided = false;
        _lastEnemy = 0;
        _currentEnemy = 0;
        _propCount = 0;
        _chosenEnemy = null;
    }

    protected void InstantiateGreenCollision()
    {
        Collision_CS collision = ExplosionsPooling_CS.GetCollisionOfColor(CollisionType.Green);
        collision.transform.position = transform.position;
    }

    private void CheckEnemyPosition()
    {
        if (_chosenEnemy == null)
        {
            return;
        }
        // Clears the chosen enemy once its position leaves the level manager's screen rectangle.
        if (_chosenEnemy.transform.position.x < LevelManager_CS.Instance.MinScreenPosition.x ||
            _chosenEnemy.transform.position.x > LevelManager_CS.Instance.MaxScreenPosition.x ||
            _chosenEnemy.transform.position.y < LevelManager_CS.Instance.MinScreenPosition.y ||
            _chosenEnemy.transform.position.y > LevelManager_CS.Instance.MaxScreenPosition.y)
        {
            _chosenEnemy = null;
        }
    }

    public override void Invisible(bool invisible = true)
    {
        // Going off screen pools the shot only while _hasCollided is false.
        if (!_hasCollided)
        {
            base.Invisible(invisible);
        }
    }
}
