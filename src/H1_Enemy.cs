/*
 * Enemy that follows a Curve_Enemy_CS path and fires while visible, resetting its renderer's
 * rotation each frame. SetAngle passes a start angle and a per-update angle to the curve.
 */
using UnityEngine;

public class H1_Enemy : Base_Enemy_CS
{
    private Curve_Enemy_CS _curve;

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

    public void SetAngle(float starAngle, float angleForUpdate)
    {
        // Fetches the curve directly, so this works even before Move has cached _curve.
        GetComponent<Curve_Enemy_CS>().SetAngle(starAngle, angleForUpdate);
    }

    protected override void Update()
    {
        base.Update();
        _renderer.transform.rotation = Quaternion.identity;      
    }
}
