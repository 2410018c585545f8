using UnityEngine;

/// <summary>
/// Create a Scriptable Object Asset used to save Waves Data.
/// </summary>
[CreateAssetMenu(fileName = "WavesData", menuName = "WavesData")]
public class WavesData_CS : ScriptableObject
{
    /// <summary>
    /// Wave list; order is as set in the asset.
    /// </summary>
    public Base_Wave_CS[] _waves;
}
