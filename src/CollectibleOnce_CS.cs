using UnityEngine;

/// <summary>
/// Drifts left at one world unit per second, whatever the frame rate.
/// </summary>
public class CollectibleOnce_CS : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x - Time.deltaTime, transform.position.y, transform.position.z);
    }

}
