/*
 * A beam bullet that neither moves nor reacts to triggers. At Start it adds a LaserOrigin child
 * unless its first child already has that name. When disabled, it leaves behind a
 * LaserEndParticles effect that is destroyed after four seconds.
 */
using UnityEngine;

public class Laser_ebullet_CS : EnemyBullet_CS
{
    private ParticleSystem _endParticles;    

    private void Start()
    {
        Transform origin = transform.GetChild(0);
        if (origin != null && origin.name == "LaserOrigin")
        {
            return;
        }
        Instantiate<GameObject>(Resources.Load<GameObject>("LaserOrigin"), transform);
    }

    public override void Shoot()
    {
        
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        
    }

    private void OnDisable()
    {
        // The effect is not parented, so it stays in the world after the laser itself is
        // destroyed.
        GameObject effect = Instantiate<GameObject>(Resources.Load<GameObject>("LaserEndParticles"), transform.position, transform.rotation);
        Destroy(effect, 4);
    }
}
