/*
 * Moves a background object leftward at a random speed taken from speedRange. Once it passes twice
 * the left screen bound, it is destroyed; a star is instead moved to twice the right bound so it
 * scrolls by again.
 */
using UnityEngine;

public class BackgroundItem_CS : MonoBehaviour
{
    [SerializeField]
    Vector2 speedRange;

    float minPos;

    [SerializeField]
    bool isStar;

    /// <summary>
    /// Lets a spawner set the velocity right after Instantiate, so GetSpeed can be read before
    /// Start runs; Start repeats the same setup.
    /// </summary>
    public void Init()
    {
        minPos = LevelManager_CS.Instance.MinScreenPosition.x * 2;

        GetComponent<Rigidbody2D>().velocity = new Vector2(-Random.Range(speedRange.x, speedRange.y), 0);
    }

    void Start()
    {
        minPos = LevelManager_CS.Instance.MinScreenPosition.x * 2;

        GetComponent<Rigidbody2D>().velocity = new Vector2(-Random.Range(speedRange.x, speedRange.y), 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.x < minPos && !isStar)
        {
            Destroy(gameObject);
        }

        if(transform.position.x < minPos && isStar)
        {
            transform.position = new Vector3(LevelManager_CS.Instance.MaxScreenPosition.x * 2, transform.position.y, 
                transform.position.z);
        }
    }

    public float GetSpeed()
    {
        return Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x);
    }
}
