/*
 * Enemy whose movement comes from RandomY_Enemy_CS after Init, and which fires its weapon only
 * while its renderer is visible.
 */
using UnityEngine;

public class B2_Enemy : Base_Enemy_CS {
    
    RandomY_Enemy_CS _ranY;

    public override void Move()
    {
        Init();
        _ranY = GetComponent<RandomY_Enemy_CS>();
        _ranY.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
