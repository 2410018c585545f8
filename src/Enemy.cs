/*
 * Serializable named enemy entry holding a prefab alongside an array of Weapon_CS components.
 */
using UnityEngine;

[System.Serializable]
public struct Enemy {
    public string name;
    public GameObject prefab;
    public Weapon_CS[] weapons;
}
