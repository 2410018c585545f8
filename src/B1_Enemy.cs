/*
 * Enemy moved by Curve_Enemy_CS that fires only while visible, and each frame after the base
 * update resets its renderer's world rotation so the sprite stays unrotated.
 */
using UnityEngine;

public class B1_Enemy : Base_Enemy_CS {
    
    Curve_Enemy_CS _curve;

    protected override void Update()
    {
        base.Update();
        _renderer.transform.rotation = Quaternion.identity;
    }

    public override void Move()
    {
        Init();
        _curve = GetComponent<Curve_Enemy_CS>();
        _curve.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
