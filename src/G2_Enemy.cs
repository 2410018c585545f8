/*
 * Enemy that moves through a RectAngle_Enemy_CS fetched in Move, and fires while its renderer is
 * visible.
 */
using UnityEngine;

public class G2_Enemy : Base_Enemy_CS
{
    private RectAngle_Enemy_CS _rect;

    public override void Move()
    {
        Init();
        _rect = GetComponent<RectAngle_Enemy_CS>();
        _rect.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
