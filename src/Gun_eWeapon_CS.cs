/*
 * Fires one pooled bullet per call. It takes the bullet from BulletsPooling_CS, rotates it
 * relative to the weapon by _baseAngle around Z and places it at the spawn point. It then lets the
 * caller configure the bullet and calls Shoot.
 */
using UnityEngine;

public class Gun_eWeapon_CS : Base_eWeapon_CS
{
    private float _baseAngle;

    public void SetBaseAngle(float baseAngle)
    {
        _baseAngle = baseAngle;
    }

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        if (_bullet == null)
        {
            Debug.LogError("Devi assegnare un proiettile all'arma. SetBullet(bullet)");
        }


        if (_muzzleFlash != null)
        {
            _muzzleFlash.gameObject.SetActive(true);
        }

        EnemyBullet_CS bullet = BulletsPooling_CS.GetBullet(_bullet);

        // The weapon's right axis is rotated about Z; for example, a base angle of 30 aims the
        // bullet 30 degrees counterclockwise from the gun's facing.
        bullet.transform.right = Quaternion.AngleAxis(_baseAngle, new Vector3(0, 0, 1)) * transform.right;
        if (_projectileSpawn == null)
        {
            // With no spawn point, the bullet starts 0.3 units ahead along its own direction.
            bullet.transform.position = transform.position + bullet.transform.right * 0.3f;
        }
        else
        {
            bullet.transform.position = _projectileSpawn.position;
        }

        // setFunc runs before Shoot, so whatever it sets is in place when the bullet starts
        // moving.
        if (setFunc != null)
        {
            setFunc(bullet);
        }
        bullet.Shoot();
    }
}
