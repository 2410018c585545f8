/*
 * Passes renderer visibility on to the projectile on this object or a parent; its Invisible(true)
 * returns the projectile to the pool once no camera sees it.
 */
using UnityEngine;

public class ProjectileOnBecameInvisible_CS : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Projectile_CS projectile = GetComponentInParent<Projectile_CS>();
        if (projectile != null)
        {
            projectile.Invisible(true);
        }
    }

    private void OnBecameVisible()
    {
        Projectile_CS projectile = GetComponentInParent<Projectile_CS>();
        if (projectile != null)
        {
            projectile.Invisible(false);
        }
    }
}
