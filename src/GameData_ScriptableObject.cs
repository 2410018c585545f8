using UnityEngine;

/// <summary>
/// Create a Scriptable Object Asset used to save Game Data.
/// </summary>
[CreateAssetMenu(fileName = "GameData", menuName = "GameData")]
public class GameData_ScriptableObject : ScriptableObject
{
    /// <summary>
    /// Lists of assets edited in the inspector; no logic lives here.
    /// </summary>
    public Weapon_CS[] playerWeapons;

    public Enemy[] enemies;
}
