/*
 * Enemy that follows a Curve_Enemy_CS path and fires while visible. It resets its renderer's
 * rotation every frame so the sprite stays level.
 */
using UnityEngine;

public class F2_Enemy : Base_Enemy_CS
{
    private Curve_Enemy_CS _curve;
    protected override void Update()
    {
        base.Update();
        // Runs after base.Update, so this reset overrides any rotation applied earlier in the
        // frame.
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
