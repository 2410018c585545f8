using UnityEngine;

public class ShootingStarDestroyer_CS : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Meant to be called from the end of the shooting star animation.
    /// </summary>
    public void AnimEnd()
    {
        Destroy(gameObject);
    }
}
