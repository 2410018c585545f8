/*
 * An enemy that initializes itself and moves through a Linear_Enemy_CS. While visible it fires
 * sinusoidal bullets, each told to invert according to the flag set by SetTop.
 */
using UnityEngine;

public class H_D_CS : Base_Enemy_CS
{
    private Linear_Enemy_CS _linear;
    private bool _isTop;

    public override void Move()
    {
        Init();
        _linear = GetComponent<Linear_Enemy_CS>();
        _linear.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible) _weapon.Fire(SetBullet);
    }
    private void SetBullet(EnemyBullet_CS bullet)
    {
        // Each bullet needs a Sinusoide_eBullet_CS for this call to succeed.
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetInverse(_isTop);
    }

    public void SetTop(bool top)
    {
        _isTop = top;
    }
}
