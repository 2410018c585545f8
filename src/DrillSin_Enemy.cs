/*
 * Enemy that looks up its Sinusoide_Enemy_CS in Init, so Init must run before Move. The drill
 * sound plays from Move until the object is destroyed.
 */
using UnityEngine;

public class DrillSin_Enemy : Base_Enemy_CS
{
    private Sinusoide_Enemy_CS _sin;

    public override void Init()
    {
        base.Init();
        _sin = GetComponent<Sinusoide_Enemy_CS>();
    }

    public override void Move()
    {
        // Move does not call Init, so _sin is set only if Init ran earlier.
        _sin.Move();
        SoundManager_cs.Instance.StartDrill();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }

    private void OnDestroy()
    {
        SoundManager_cs.Instance.StopDrill();
    }
}
