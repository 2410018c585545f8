/*
 * Makes the parent FollowMine_CS chase any Player-tagged collider entering this trigger.
 */
using UnityEngine;

public class FollowMineArea_CS : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GetComponentInParent<FollowMine_CS>().Follow(other.transform);
        }
    }
}
