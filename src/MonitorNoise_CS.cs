/*
 * Deactivates its own GameObject whenever OnAnimationEnd is invoked on it.
 */
using UnityEngine;

public class MonitorNoise_CS : MonoBehaviour
{
    void OnAnimationEnd()
    {
        gameObject.SetActive(false);
    }
}
