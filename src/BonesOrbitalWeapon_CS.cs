/*
 * Sweeps an object back and forth along x at a constant speed, between the screen bounds inset by
 * 0.7 units. It starts leftward because movingRight defaults to false.
 */
using UnityEngine;

public class BonesOrbitalWeapon_CS : MonoBehaviour
{

    Vector3 minimumMovement;
    Vector3 maximumMovement;
    [SerializeField]
    float speed;

    bool movingRight;

    // Start is called before the first frame update
    void Start()
    {
        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(0.7f, 0, 0);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(0.7f, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (movingRight)
        {
            // On reaching a bound, the direction flips and the same frame already steps back
            // inward, so the object passes a bound by at most one frame's step.
            if (transform.position.x >= maximumMovement.x)
            {
                movingRight = false;
                transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            }

        }
        else
        {
            if (transform.position.x <= minimumMovement.x)
            {
                movingRight = true;
                transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
            }
        }
    }
}
