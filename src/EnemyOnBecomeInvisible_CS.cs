/*
 * Forwards Unity's renderer visibility callbacks on this object to the nearest Base_Enemy_CS on it
 * or its parents, so a child renderer can report visibility for its enemy; nothing happens if none
 * is found.
 */
using UnityEngine;

public class EnemyOnBecomeInvisible_CS : MonoBehaviour
{
    void OnBecameInvisible()
    {
        Base_Enemy_CS enemy = GetComponentInParent<Base_Enemy_CS>();
        if (enemy != null) enemy.Invisible();
    }
    void OnBecameVisible()
    {
        Base_Enemy_CS enemy = GetComponentInParent<Base_Enemy_CS>();
        if (enemy != null) enemy.Visible();
    }
}
