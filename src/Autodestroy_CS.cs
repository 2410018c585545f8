using UnityEngine;

public class Autodestroy_CS : MonoBehaviour
{
    [SerializeField]
    private float time;
    // Start is called before the first frame update
    private System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
}
