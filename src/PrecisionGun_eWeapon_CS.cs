/*
 * Creates a new bullet at the weapon and aims it at the nearest player, or to the left if there is
 * none. A random offset of up to _randomize degrees either way is added. The caller can then
 * configure the bullet before it is fired.
 */
using UnityEngine;

public class PrecisionGun_eWeapon_CS : Base_eWeapon_CS
{
    [SerializeField] private float _randomize;

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        EnemyBullet_CS bullet = Instantiate(_bullet);
        bullet.transform.position = transform.position;
        
        Player_CS nearestPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
        if (nearestPlayer != null)
        {
            Vector3 dir = nearestPlayer.transform.position - bullet.transform.position;
            // Atan2 gives the angle to the player in degrees; for example, a player straight above
            // gives 90, and with _randomize 5 the result is 85 to 95.
            bullet.transform.rotation = Quaternion.Euler(0, 0,
                Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + UnityEngine.Random.Range(-_randomize, _randomize));
        }
        else
        {
            // Vector3.left gives an Atan2 angle of 180, so the bullet aims left before the random
            // offset is added.
            bullet.transform.rotation = Quaternion.Euler(0, 0,
         Mathf.Atan2(Vector3.left.y, Vector3.left.x) * Mathf.Rad2Deg + UnityEngine.Random.Range(-_randomize, _randomize));
        }

        if (setFunc != null)
        {
            setFunc(bullet);
        }
        bullet.Shoot();
    }
}
