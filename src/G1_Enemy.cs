/*
 * Enemy that moves along a Sinusoide_Enemy_CS path fetched in Move, and fires while its renderer
 * is visible.
 */
using UnityEngine;
public class G1_Enemy : Base_Enemy_CS
{
    private Sinusoide_Enemy_CS _sin;

    public override void Move()
    {
        Init();
        _sin = GetComponent<Sinusoide_Enemy_CS>();
        _sin.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
