using UnityEngine;

/// <summary>
/// Create a Scriptable Object Asset used to save Powerups Data.
/// </summary>
[CreateAssetMenu(fileName = "PowerupsData", menuName = "PowerupsData")]
public class PowerupData_CS : ScriptableObject
{
    /// <summary>
    /// Power-ups and helpers share the PowerUp type but are kept in separate lists.
    /// </summary>
    public PowerUp[] powerups;
    public PowerUp[] helpers;
    public Weapons[] weapons;
    public Weapon_CS baseGun;

    public CollectibleOnce_CS[] collectibles;
}
