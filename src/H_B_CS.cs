/*
 * An enemy that initializes itself and moves through a sibling Linear_Enemy_CS. While visible it
 * fires bullets that are each told to force their frag explosion on screen.
 */
using UnityEngine;

public class H_B_CS : Base_Enemy_CS
{
    private Linear_Enemy_CS _linear;

    public override void Move()
    {
        Init();
        _linear = GetComponent<Linear_Enemy_CS>();
        _linear.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible) _weapon.Fire(setFragExplosionForced);
    }
    private void setFragExplosionForced(EnemyBullet_CS bullet)
    {
        // Every bullet this weapon fires needs a FragShot_eBullet_CS; otherwise GetComponent
        // returns null and this call throws.
        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
    }
}
