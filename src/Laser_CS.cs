/*
 * Laser weapon that looks up its player and Rewired input player in Awake, using the player's
 * spawn point when none is assigned. Each Fire past the cooldown spawns a laser projectile and
 * tags it as a drone or player bullet. For player-owned weapons it also notifies the player and
 * adds extra beams from the rear and double rolls. The extra beams are set to fixed world
 * rotations.
 */
using UnityEngine;

public class Laser_CS : Weapon_CS
{
    #region Methods
    /// <summary>
    /// Looks up the player and input by _playerIdx, so that index must be set before Awake runs.
    /// </summary>
    private void Awake()
    {
        base.Awake();
        player = LevelManager_CS.Instance.GetPlayer(_playerIdx);
        me = Rewired.ReInput.players.GetPlayer(_playerIdx);
        // The spawn point falls back to the player's own spawn point when none is assigned.
        if (spawnPoint == null)
        {
            spawnPoint = player.spawnPoint;
        }
    }
    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            LaserProjectile_CS shoot = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
            shoot.Shoot();
            // Only the main beam is tagged here; the extra beams below keep their prefab tag.
            if (gameObject.CompareTag("DroneWeapon"))
            {
                shoot.tag = "DroneBullet";
            }
            else
            {
                shoot.tag = "PlayerBullet";
            }
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                player.PlayerShoot();

                float rearShot = UnityEngine.Random.Range(0.001f, 1);
                float doubleShot = UnityEngine.Random.Range(0.001f, 1);

                Quaternion angleRotationDown;
                Quaternion angleRotationUp;

                // The checks are independent. If both rolls pass, beams at 170, -170, -180, 10 and
                // -10 are added, five in total.
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    // These are absolute world rotations, not offsets from the spawn point's aim.
                    angleRotationDown = Quaternion.AngleAxis(170, Vector3.forward);
                    angleRotationUp = Quaternion.AngleAxis(-170, Vector3.forward);
                    LaserProjectile_CS proj1 = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
                    proj1.transform.rotation = angleRotationDown;
                    LaserProjectile_CS proj2 = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
                    proj2.transform.rotation = angleRotationUp;
                }
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                {
                    angleRotationDown = Quaternion.AngleAxis(-180, Vector3.forward);
                    LaserProjectile_CS proj3 = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
                    proj3.transform.rotation = angleRotationDown;
                }
                if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    angleRotationDown = Quaternion.AngleAxis(10, Vector3.forward);
                    angleRotationUp = Quaternion.AngleAxis(-10, Vector3.forward);
                    LaserProjectile_CS proj1 = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
                    proj1.transform.rotation = angleRotationDown;
                    LaserProjectile_CS proj2 = (LaserProjectile_CS)InstantiateProjectile(spawnPoint.position);
                    proj2.transform.rotation = angleRotationUp;
                }
            }
            // The cooldown resets once per Fire call, however many beams were spawned.
            _rateCooldown = 0;
            SoundManager_cs.Instance.LaserShot();
        }
    }

    private void PlayerShoot()
    {
        player.PlayerShoot();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
       
    }
    private void OnTriggerStay2D(Collider2D other)
    {
      
    }
    #endregion
}
