/*
 * Projectile variant that starts its child animation at a random point in the clip each time it is
 * enabled, and reports assisted aim as on.
 */
using UnityEngine;

public class BaseProjectile_CS : Projectile_CS
{
    #region MonoBehaviour_Callbacks

    protected override void OnEnable()
    {
        base.OnEnable();
        Animator _anim = GetComponentInChildren<Animator>();
        // The random normalized start time spreads projectiles across the clip so they do not
        // animate in step.
        _anim.Play("BaseProjectile", 0, UnityEngine.Random.value);
    }
    #endregion

    protected override bool _IsAssistedAim => true;

}
