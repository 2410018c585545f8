/*
 * Keeps a ring of orbiting drones evenly spaced around their player: each drone is parented to the
 * player and eases toward a point on a circle whose angle comes from its 1-based slot number
 * `idx`. All drones read one static clock, and only the drone in slot 1 advances it, so the whole
 * ring turns together. Enemy or enemy-bullet contacts cost one hp each. When hp runs out, every
 * drone is told the dead slot through `flockDeath`, higher slots shift down, and angles are
 * recomputed a moment later.
 */
using UnityEngine;

public class BallDrone_CS : MonoBehaviour,IDamaging_CS
{

    [SerializeField]
    private float radius = 1.4f;
    [SerializeField]
    private float speed = 1f;
    private int hp = 30;
    private float damage = 10;
    private int playerIdx;
    private int idx;
    private Player_CS player;
    [SerializeField]
    private GameObject _impact;
    
    /// <summary>
    /// Shared by every drone so all of them rotate in step; only slot 1 adds to it, so the ring
    /// does not speed up as drones are added.
    /// </summary>
    private static float elapsedTime;
    private float angle;
    Vector3 refSpeed;
    Vector3 target;

    void Awake() {
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        // The count already includes this drone, so a newcomer takes the last slot (1..n), and
        // every drone then respaces for the new count.
        idx = FindObjectsOfType<BallDrone_CS>().Length;
        foreach (BallDrone_CS d in FindObjectsOfType<BallDrone_CS>()) {
            d.updateAngle();
        }
        transform.parent = player.transform;
        transform.localPosition = Vector3.zero;
    }

    void FixedUpdate() {
        // If the slot-1 drone dies, `flockDeath` moves slot 2 down to 1, and it takes over
        // advancing the clock.
        if (idx == 1) {
            elapsedTime += Time.deltaTime * Mathf.PI * speed;
        }

        // Example: with 3 drones the angles are 2π/3, 4π/3 and 2π, so they sit 120° apart on a
        // circle of `radius` 1.4 around the player.
        target = new Vector3(Mathf.Cos(elapsedTime + angle), Mathf.Sin(elapsedTime + angle), 0) * radius;

        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, target, ref refSpeed, 0.2f);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag ("Enemy")) {
            if (other.GetComponentInObjectOrParent<IDestructible_CS> () != null) {
                other.GetComponentInObjectOrParent<IDestructible_CS> ().DecreaseLife (damage, playerIdx);
                GameObject impact = Instantiate (_impact, transform.position, transform.rotation);
                impact.SetActive (true);
                Destroy (impact, 3f);
            } else {
                Debug.LogError (other.transform.parent.name + "non ha idestructible");
            }

            hp--;
            if (hp <= 0) {
                //distruggi e mergia il flocking
                foreach (BallDrone_CS d in FindObjectsOfType<BallDrone_CS> ()) {
                    // Each drone, this one included, renumbers before this object is destroyed.
                    d.flockDeath (idx);
                }
                Destroy (gameObject);
            }
        }
        if (other.CompareTag ("EnemyBullet")) {
            EnemyBullet_CS bullet = other.GetComponent<EnemyBullet_CS>();
            if (bullet != null) {
                if (!bullet.DontDestroyOnCollision) {
                    bullet.DisableDelayed (0f);
                }
            }
            // With hp 30, thirty hits of either kind destroy the drone.
            hp--;
            if (hp <= 0) {
                //distruggi e mergia il flocking
                foreach (BallDrone_CS d in FindObjectsOfType<BallDrone_CS> ()) {
                    d.flockDeath (idx);
                }
                Explosion_CS exp = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.SmallGreen);
                exp.transform.position = this.transform.position;
                Destroy (gameObject);
            }
        }
    }

    public void SetPlayer(int n) {
        playerIdx = n;
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        transform.parent = player.transform;
        transform.localPosition = Vector3.zero;
    }

    public void updateAngle() {
        // Because slots are 1-based, the last drone gets exactly 2π, the same point as angle 0.
        // Example: 4 drones, idx 3 gives 3π/2.
        angle = 2 * Mathf.PI / FindObjectsOfType<BallDrone_CS>().Length * idx;
    }

    public void flockDeath(int n) {
        if (idx > n) {
            idx--;
        }
        // Delayed so the count is taken after the dying drone's deferred Destroy has removed it
        // from the scene.
        Invoke("updateAngle", 0.1f);
    }

    public float GetDamage()
    {
        return damage;   
    }
}
