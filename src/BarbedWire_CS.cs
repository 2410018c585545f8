using UnityEngine;

/// <summary>
/// Module that damages an enemy when the holder touches it.
/// </summary>
public class BarbedWire_CS : ItemModule_CS
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void EnemyContact(IDestructible_CS enemy, int idx)
    {
        // Deals a fixed 25 damage per contact, credited to player idx.
        if (enemy != null) enemy.DecreaseLife(25, idx);
    }
}
