/*
 * Serializable named group of Item_CS entries.
 */
using UnityEngine;

[System.Serializable]
public struct PowerUp {
    public string name;
    public Item_CS[] powerup;
}
