/*
 * Runs a support drone that hovers at a random offset around its player and regularly searches a
 * circle for the nearest enemy. While it has a visible target, it moves near the player on the
 * target's side, turns toward the target and fires its weapon once it is aimed within 10°. The
 * drone destroys itself once its player is no longer alive.
 */
using UnityEngine;

public class FiringDrone_CS : MonoBehaviour
{
    [SerializeField]
    LayerMask _mask;
    [SerializeField]
    float _precision;
    Collider2D _target;
    Transform _enemyTransform;
    IDestructible_CS _destructible;
    float _angle;
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    [SerializeField]
    private SpriteRenderer _invertedSprite;
    [SerializeField]
    private float _startupDelay;
    [SerializeField]
    private float _findEnemyRate;
    [SerializeField]
    private float _overlapRadius;
    /// <summary>
    /// Buffer for the non-allocating overlap query; hits beyond its 1000 slots are not returned.
    /// </summary>
    Collider2D[] _closeEnemies = new Collider2D[1000];

    [SerializeField]
    private Weapon_CS weapon;
    private int playerIdx;
    private Player_CS player;

    private Vector3 nextPos;
    private Vector3 speed = Vector3.zero;
    private float elapsedtime;

    void Awake()
    {
        // Marks the weapon as drone-owned and gives it a player index before anything can fire it.
        weapon.tag = "DroneWeapon";
        weapon.SetEquippedByDrone();
        weapon.SetPlayerIndex(playerIdx);
        weapon.updateStats();
    }

    // Use this for initialization
    void Start()
    {
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        // The hover offset changes every 4.4 s starting now; the enemy search starts after
        // `_startupDelay` and repeats every `_findEnemyRate` seconds.
        InvokeRepeating("NewRandomPos", 0, 4.4f);
        InvokeRepeating("FindEnemy", _startupDelay, _findEnemyRate);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedtime += Time.deltaTime;

        if (player.IsAlive())
        {
            // The drone idles when it has no target, or when a target with a destructible is not
            // being rendered. With no destructible found on the target, visibility is not checked
            // here.
            if (_enemyTransform == null || (_destructible != null &&
                !_target.GetComponentInChildren<Renderer>().isVisible))
            {
                transform.right = Vector2.Lerp(transform.right, Vector2.right, Time.deltaTime * 5f);
                // Eases toward the player plus the current random offset with about 1 s of
                // smoothing, while the facing settles back to the right.
                transform.position = Vector3.SmoothDamp(transform.position, player.transform.position + nextPos, ref speed, 1f);

                _spriteRenderer.enabled = true;
                _invertedSprite.enabled = false;
            }
            else
            {
                // Shows the mirrored sprite while the target is to the left. The enabled checks
                // stop the sprites from toggling on every frame.
                if (transform.position.x >= _target.transform.position.x && !_invertedSprite.enabled)
                {
                    _spriteRenderer.enabled = false;
                    _invertedSprite.enabled = true;
                }
                else if (transform.position.x < _target.transform.position.x && !_spriteRenderer.enabled)
                {
                    _spriteRenderer.enabled = true;
                    _invertedSprite.enabled = false;
                }

                Vector2 targetRelativeVector = _target.transform.position - transform.position;
                targetRelativeVector.Normalize();

                _angle = Mathf.Atan2(targetRelativeVector.y, targetRelativeVector.x);
                // A point 1.65 units from the player in the direction of the target.
                Vector3 vPos = new Vector3(Mathf.Cos(_angle), Mathf.Sin(_angle), 0) * 1.65f;
                // The random factor scales the offset from the player each frame, so the drone
                // jitters around the player while it is engaged.
                transform.position = Vector3.SmoothDamp(transform.position, player.transform.position + vPos * UnityEngine.Random.Range(0.2f, 1.8f), ref speed, 1f);

                // A larger `_precision` turns the drone toward the target faster.
                transform.right = Vector2.Lerp(transform.right, targetRelativeVector, Time.deltaTime * _precision);

                // Firing happens only while the facing is within 10° of the direction to the
                // target.
                if (Vector3.Angle(transform.right, targetRelativeVector) < 10f)
                    weapon.Fire();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void NewRandomPos()
    {
        // Each axis gets sign +1 if the draw exceeds 0.5, otherwise -1.
        float randomSingn = UnityEngine.Random.Range(0f, 1f);
        if (randomSingn > 0.5f) { randomSingn = 1; } else { randomSingn = -1; }
        float randomSingn2 = UnityEngine.Random.Range(0f, 1f);
        if (randomSingn2 > 0.5f) { randomSingn2 = 1; } else { randomSingn2 = -1; }

        // Each axis offset has a magnitude of 0.6–1.65, so the hover point is never closer than
        // 0.6 on either axis.
        nextPos = new Vector3(UnityEngine.Random.Range(0.6f, 1.65f) * randomSingn, UnityEngine.Random.Range(0.6f, 1.65f) * randomSingn2, transform.position.z);
    }

    public void SetPlayer(int n)
    {
        playerIdx = n;
    }

    /// <summary>
    /// Find the nearest enemy and follow it.
    /// </summary>
    void FindEnemy()
    {
        int count = Physics2D.OverlapCircleNonAlloc(transform.position, _overlapRadius, _closeEnemies, _mask);

        // Stays 0 when there is no target; the null check in the condition below handles that
        // case.
        float currentEnemyDistance = 0;
        if (_enemyTransform != null)
        {
            currentEnemyDistance = (transform.position - _enemyTransform.position).sqrMagnitude;
        }

        //If the current target is too far, gone or not visible, or if there is no target, change the target with the closest.
        if (currentEnemyDistance > _overlapRadius || _enemyTransform == null || !_enemyTransform.gameObject.activeSelf || (_enemyTransform != null && !_enemyTransform.GetComponentInChildren<Renderer>().isVisible))
        {
            if (count > 0)
            {
                Collider2D closestEnemy = null;
                float maxDistance = float.MaxValue;
                int i;
                // Linear scan keeping the smallest squared distance. Squaring does not change
                // which enemy is nearest and avoids a square root.
                for (i = 0; i < count; i++)
                {
                    float distance = (transform.position - _closeEnemies[i].transform.position).sqrMagnitude;
                    if (distance < maxDistance)
                    {
                        maxDistance = distance;
                        closestEnemy = _closeEnemies[i];
                    }
                }
                _target = closestEnemy;
                _enemyTransform = _target.transform;
                // Looked up on the target's own object only; a null result means `Update` skips
                // the visibility test for this target.
                _destructible = _enemyTransform.GetComponent<IDestructible_CS>();
            }
            else
            {
                // With nothing in range, the drone returns to hovering in `Update`.
                _enemyTransform = null;
            }
        }
    }    
}
