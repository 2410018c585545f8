/*
 * Serializable named group of Weapon_CS entries.
 */
using UnityEngine;

[System.Serializable]
public struct Weapons
{
    public string name;
    public Weapon_CS[] weapon;
}
