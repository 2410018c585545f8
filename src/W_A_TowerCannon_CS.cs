/*
 * Stationary enemy: Move only initialises the base, and Shoot fires the weapon while the renderer
 * is visible.
 */
using UnityEngine;

public class W_A_TowerCannon_CS : Base_Enemy_CS
{
    public override void Move()
    {
        Init();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
