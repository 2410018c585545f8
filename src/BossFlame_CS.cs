using UnityEngine;

/// <summary>
/// Boss flame bullet whose trigger override does nothing, so contact runs no base hit logic.
/// </summary>
public class BossFlame_CS : EnemyBullet_CS
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // A fixed flame area switched on and off by its boss, so there is nothing to launch.
    public override void Shoot() { }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }
}
