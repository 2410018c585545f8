using UnityEngine;

/// <summary>
/// Boss mine component with no behaviour of its own.
/// </summary>
public class BossMines_CS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
