/*
 * An enemy that initializes itself, delegates movement to a sibling Linear_Enemy_CS, and fires its
 * weapon with no bullet callback, only while its renderer is visible.
 */
using UnityEngine;

public class H_A_CS : Base_Enemy_CS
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
        if (_renderer.isVisible) _weapon.Fire(null);
    }
}
