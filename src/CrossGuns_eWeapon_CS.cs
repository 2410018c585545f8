/*
 * Spawns four new copies of the assigned bullet prefab at the weapon's position. Each copy is
 * activated and turned 90 degrees from the previous one, so together they form a cross. Set
 * replaces the prefab that is used.
 */
using UnityEngine;

public class CrossGuns_eWeapon_CS : Base_eWeapon_CS
{
    [SerializeField]
    private  EnemyBullet_CS _bulletPrefab;


    public void Set(EnemyBullet_CS bullet)
    {
        _bulletPrefab = bullet;
    }

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        for (int i = 0; i < 4; i++)
        {
            EnemyBullet_CS bullet = Instantiate(_bulletPrefab);
            bullet.transform.position = transform.position;
            bullet.gameObject.SetActive(true);
            // i runs from 0 to 3, giving z rotations of 0, 90, 180 and 270 degrees.
            bullet.transform.rotation = Quaternion.Euler(0, 0, i * 90);
        }        
    }
}
