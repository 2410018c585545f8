// Stand-in for the LightBender visual effect (its package is not available here), written from the game's calls:
// a component whose effect is not drawn.
using UnityEngine;

public class LightBender : MonoBehaviour
{
    public void Play()
    {
    }
}
