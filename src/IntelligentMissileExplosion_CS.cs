/*
 * A short-lived explosion child. It turns itself off 0.3 seconds after each enable and asks any
 * parent EnemyBullet_CS to disable at once.
 */
using UnityEngine;

public class IntelligentMissileExplosion_CS : EnemyBullet_CS
{
    

    public override void Shoot()
    {
        
    }

    private void OnEnable()
    {
        Invoke("Disable", 0.3f);
    }

    private void Disable()
    {
        gameObject.SetActive(false);
        if (GetComponentInParent<EnemyBullet_CS>() != null)
        {
            GetComponentInParent<EnemyBullet_CS>().DisableDelayed(0);
        }
    }
    
}
