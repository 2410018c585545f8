/*
 * Fires an odd-numbered fan of pooled bullets spread evenly between -_maxAngle and +_maxAngle
 * around the weapon's right axis, showing a muzzle flash created on first use.
 */
using UnityEngine;

public class ShotgunNWay_eWeapon_CS : Base_eWeapon_CS {

    [SerializeField] private int _projectiles;
    [SerializeField] private float _maxAngle;

    public void Set (int projectiles, float maxAngle)
    {
        _projectiles = projectiles;
        _maxAngle = maxAngle;
    }

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        // An even count is raised by one and stored, so a centre bullet exists; e.g. 4 becomes 5.
        if (_projectiles % 2 == 0) _projectiles++; // es par

        // With 5 projectiles and _maxAngle 30, b is 15 and the angles are -30, -15, 0, 15, 30.
        float b = (_maxAngle * 2) / (_projectiles - 1);
        float accumulated = _maxAngle;

        for (int i = 0; i < _projectiles; i++)
        {
            EnemyBullet_CS newBullet = BulletsPooling_CS.GetBullet(_bullet);
            newBullet.transform.right = Quaternion.Euler(0, 0, -accumulated + (b * i)) * this.transform.right;
            newBullet.transform.position = this.transform.position + newBullet.transform.right * .5f;
            newBullet.gameObject.SetActive(true);
            if (setFunc != null) setFunc(newBullet);
            newBullet.Shoot();

            if (_muzzleFlash == null) {
                _muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashMedium"), this.transform);
                _muzzleFlash.localPosition = Vector3.zero;
                _muzzleFlash.transform.right = this.transform.right;
            }
            _muzzleFlash.gameObject.SetActive(true);

        }
    }
}
