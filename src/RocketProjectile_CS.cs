/*
 * A homing shot that starts homing on every enable, waits 0.5 s after leaving the screen before it
 * is pooled, and leaves a small green explosion instead of the red collision effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketProjectile_CS : Projectile_CS
{
    [SerializeField] private Homing_CS _homing;

    protected override bool _IsAssistedAim { get { return false; } }

    public override void Invisible(bool invisible = true)
    {
        if (invisible)
        {
            // Started by name so that StopCoroutine with the same name can cancel it: a rocket
            // that comes back on screen within 0.5 s stays in flight.
            StartCoroutine("DealayedDisable", invisible);
        }
        else
        {
            StopCoroutine("DealayedDisable");
            base.Invisible(invisible);
        }
    }

    private IEnumerator DealayedDisable(bool invisible)
    {
        yield return new WaitForSeconds(0.5f);
        base.Invisible(invisible);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _homing.StartHoming(this);
    }

    protected override void InstantiateCollision(CollisionType type)
    {
        if (!_invisible)
        {
            Explosion_CS green = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.SmallGreen);
            green.transform.position = transform.position;
        }
    }
}
