/*
 * Runs a one-shot drone that hovers around its player until a search finds an enemy within
 * `_radius`, then flies at that enemy. On contact it deals 40 damage, spawns an explosion and
 * destroys itself. It is also destroyed if its player dies.
 */
using UnityEngine;

public class KamikazeDrone_CS : MonoBehaviour, IDamaging_CS
{
    [SerializeField]
    private float _radius;
    [SerializeField]
    LayerMask _mask;
    Collider2D[] _closeEnemies = new Collider2D[1000];
    Collider2D chosenEnemy;

    private Vector3 nextPos;
    private Vector3 speed = Vector3.zero;

    private int playerIdx;
    private Player_CS player;

    float elapsedtime;
    float damage = 40;


    // Use this for initialization
    void Start()
    {
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        // The first search runs after 0.5 s. `GoKamikaze` cancels its own repeat, so each arming
        // gives one search.
        InvokeRepeating("GoKamikaze", 0.5f, 0.5f);
        InvokeRepeating("NewRandomPos", 0, 4.4f);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedtime += Time.deltaTime;

        if (player.IsAlive())
        {
            // Counts as having no target when none was chosen or the chosen enemy's destructible
            // object is inactive.
            if (chosenEnemy == null || ((Component)chosenEnemy.GetComponentInObjectOrParent<IDestructible_CS>() != null &&
                !((Component)chosenEnemy.GetComponentInObjectOrParent<IDestructible_CS>()).gameObject.activeSelf))
            {
                if (!IsInvoking("GoKamikaze"))
                    InvokeRepeating("GoKamikaze", 0f, 0.5f);
                transform.position = Vector3.SmoothDamp(transform.position, player.transform.position + nextPos, ref speed, 1f);
            }
            else
            {
                // Dividing by distance makes each step about 8 units per second. Example: distance
                // 4 and frame time 0.02 give t = 0.04, a 0.16-unit step. Lerp clamps t at 1, so
                // the last step lands on the target's centre.
                transform.position = Vector3.Lerp(this.transform.position, chosenEnemy.bounds.center, Time.deltaTime * 8 / (transform.position - chosenEnemy.bounds.center).magnitude);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    public void NewRandomPos()
    {
        float randomSingn = UnityEngine.Random.Range(0f, 1f);
        if (randomSingn > 0.5f) { randomSingn = 1; } else { randomSingn = -1; }
        float randomSingn2 = UnityEngine.Random.Range(0f, 1f);
        if (randomSingn2 > 0.5f) { randomSingn2 = 1; } else { randomSingn2 = -1; }

        nextPos = new Vector3(UnityEngine.Random.Range(0.6f, 1.65f) * randomSingn, UnityEngine.Random.Range(0.6f, 1.65f) * randomSingn2, transform.position.z);
    }

    public void GoKamikaze()
    {
        // Slot 0 is taken only when this search found something, so a hit left there by an
        // earlier call is not picked.
        int count = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _closeEnemies, _mask);
        // Takes the first hit in the buffer, not necessarily the nearest one.
        chosenEnemy = null;
        if (count > 0)
            chosenEnemy = _closeEnemies[0];
        CancelInvoke("GoKamikaze");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The 0.5 s grace period after spawning stops contact from counting straight away.
        if (other.CompareTag("Enemy") && elapsedtime >= 0.5f)
        {
            other.GetComponentInObjectOrParent<IDestructible_CS>().DecreaseLife(damage, playerIdx);
            Explosion_CS exp = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.SmallGreen);
            exp.transform.position = this.transform.position;
            Destroy(this.gameObject);
        }
    }

    public void SetPlayer(int n)
    {
        playerIdx = n;
        // Unlike the other drones, this also resolves the player at once.
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
    }

    public float GetDamage()
    {
        return damage;    
    }
}
