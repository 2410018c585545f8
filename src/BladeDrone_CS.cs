/*
 * Launches a drone from the player's position at 45° and keeps it bouncing around the screen area
 * that `LevelManager_CS` reports. When the drone comes within 0.2 units of an edge, it picks a
 * random heading that points back inside. It damages enemies it touches and carries on moving.
 */
using UnityEngine;

public class BladeDrone_CS : MonoBehaviour,IDamaging_CS
{

    private Vector3 MaxScreenPosition;
    private Vector3 MinScreenPosition;

    private Rigidbody2D body;

    [SerializeField]
    private float speed = 4.5f;
    private float damage = 15;
    private int playerIdx;
    private Player_CS player;
    [SerializeField]
    private GameObject _impact;

    // Use this for initialization
    void Start ()
    {
        MaxScreenPosition = LevelManager_CS.Instance.MaxScreenPosition;
        MinScreenPosition = LevelManager_CS.Instance.MinScreenPosition;
        body = GetComponent<Rigidbody2D>();
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        transform.position = player.transform.position;

        float Angle = 45 * Mathf.Deg2Rad;
        // With speed 4.5, this gives about (3.18, 3.18), and later headings keep the same
        // magnitude.
        body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
        Debug.Log(" max = " + MaxScreenPosition + ", min = " + MinScreenPosition);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Top
        if (transform.position.y > (MaxScreenPosition.y - 0.2f))
        {
            // At the top edge the vertical direction flips to downward and the horizontal one is
            // kept: 285–345° is down-right and 195–255° is down-left.
            if (body.velocity.x > 0)
            {
                float Angle = Random.Range(285f, 345f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
            else
            {
                float Angle = Random.Range(195f, 255f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
        }
        // Right
        if (transform.position.x > (MaxScreenPosition.x - 0.2f))
        {
            // At the right edge the heading turns leftward and keeps its vertical sense: 105–165°
            // is up-left and 195–255° is down-left.
            if (body.velocity.y > 0)
            {
                float Angle = Random.Range(105f, 165f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
            else
            {
                float Angle = Random.Range(195f, 255f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
        }
        // Bottom
        if (transform.position.y < (MinScreenPosition.y + 0.2f))
        {
            // At the bottom edge the heading turns upward: 15–75° is up-right and 105–165° is
            // up-left.
            if (body.velocity.x > 0)
            {
                float Angle = Random.Range(15f, 75f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
            else
            {
                float Angle = Random.Range(105f, 165f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
        }
        // Left
        if (transform.position.x < (MinScreenPosition.x + 0.2f))
        {
            // At the left edge the heading turns rightward: 15–75° is up-right and 285–345° is
            // down-right. The four edge checks are independent, so in a corner a later check can
            // replace the heading set by an earlier one in the same frame.
            if (body.velocity.y > 0)
            {
                float Angle = Random.Range(15f, 75f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
            else
            {
                float Angle = Random.Range(285f, 345f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(Angle), speed * Mathf.Sin(Angle));
            }
        }
    }

    /// <summary>
    /// Only stores the index; `Start` uses it to find the player, so this must be called before
    /// `Start` runs.
    /// </summary>
    public void SetPlayer(int n) {
        playerIdx = n;
    }

    void OnTriggerEnter2D(Collider2D other) {
        // The drone is not removed on contact, so it can hit the same enemy again each time it
        // re-enters the trigger.
        if (other.tag == "Enemy" && other.GetComponentInObjectOrParent<IDestructible_CS>() != null)
        {
            other.GetComponentInObjectOrParent<IDestructible_CS>().DecreaseLife(damage, playerIdx);
            GameObject impact = Instantiate(_impact, this.transform.position, this.transform.rotation);
            impact.SetActive(true);
            Destroy(impact, 3f);
        }
    }

    public float GetDamage()
    {
        return damage;  
    }
}
