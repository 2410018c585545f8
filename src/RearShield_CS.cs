/*
 * A shield object that trails its player, destroys enemy bullets it touches, and deals fixed
 * damage to enemies on contact with an impact effect. SetPlayer must set the player index before
 * Start, which looks up the player once.
 */
using UnityEngine;

public class RearShield_CS : MonoBehaviour, IDamaging_CS {
    public float speed = 18f;
    private Player_CS player;
    private int playerIdx;
    [SerializeField] private GameObject _impact;
    private float damage = 5f;
    // Start is called before the first frame update
    void Start(){
        if (player == null)
            player = LevelManager_CS.Instance.GetPlayer(playerIdx);
    }

    // Update is called once per frame
    void Update() {
        if (player != null) {
            // Each frame it covers deltaTime*speed of the remaining gap, so it eases toward the
            // player; at 60 fps and speed 18 that is about 0.3 of the gap.
            transform.position = Vector2.Lerp(transform.position,
                player.transform.position, Time.deltaTime * speed);
        }
    }

    void OnTriggerEnter2D(Collider2D other){
        if (other.CompareTag("EnemyBullet")) {
            var eBull = other.GetComponent<EnemyBullet_CS>();
            // Bullets flagged DontDestroyOnCollision pass through untouched.
            if (eBull != null && !eBull.DontDestroyOnCollision) {
                eBull.DisableDelayed(0);
                SoundManager_cs.Instance.RearShieldHit();
            }
        }

        if (other.CompareTag("Enemy")) {
            if (other.GetComponentInObjectOrParent<IDestructible_CS>() != null) {
                other.GetComponentInObjectOrParent<IDestructible_CS>().DecreaseLife(damage, playerIdx);
                
                var impact = Instantiate(_impact, transform.position, transform.rotation);
                impact.SetActive(true);
                Destroy(impact, 3f);
            }
            else {
                Debug.LogError(other.transform.parent.name + "non ha idestructible");
            }
        }
    }

    public void SetPlayer(int n){
        playerIdx = n;
    }
    public float GetDamage(){
        return damage;
    }
}
