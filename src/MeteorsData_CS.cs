using UnityEngine;

/// <summary>
/// Create a Scriptable Object Asset used to save Meteors Data.
/// </summary>
[CreateAssetMenu(fileName = "MeteorsData", menuName = "MeteorsData")]
public class MeteorsData_CS : ScriptableObject
{
    /// <summary>
    /// Meteor prefabs, grouped by size.
    /// </summary>
    public Meteor_CS[] smallMeteors;

    public Meteor_CS[] mediumMeteors;

    public Meteor_CS[] bigMeteors;

}
