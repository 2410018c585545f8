/*
 * Fires a player's basic projectiles from a weapon's spawn point while the owning player is alive.
 * The first overload fires one shot along the spawn rotation. For weapons not tagged DroneWeapon,
 * it then draws two random numbers against the player's rear-shot and double-shot chances to add
 * extra shots. Each shot goes through the second overload, which spawns, tags, rotates and
 * launches one projectile and returns it, or null when the player is dead.
 */
using UnityEngine;

public class BaseShot_CS : ItemModule_CS
{
    public override void LaunchBaseShot(Weapon_CS weapon, bool cheatShell = false)
    {
        if (LevelManager_CS.Instance.GetPlayer(playerIdx).IsAlive())
        {
            float velocity = weapon.GetProjectile().GetVelocity();
            LaunchBaseShot(weapon, weapon.GetSpawnPoint().rotation, velocity, cheatShell, 0);
            
            if (!weapon.gameObject.CompareTag("DroneWeapon"))
            {
                // Rolls start at 0.001, so a chance of zero never passes. If both pass, six shots
                // leave in total: the main one plus offsets of 170, 190, 180, +10 and -10 degrees.
                float r1 = Random.Range(0.001f, 1);
                float r2 = Random.Range(0.001f, 1);
                if (r1 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetRearShotChance() && r2 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetDoubleShotChance())
                {
                    // The extra shots leave cheatShell at its default false, so only the main shot
                    // can carry it.
                    LaunchBaseShot(weapon, Quaternion.Euler(0, 0, weapon.GetSpawnPoint().rotation.eulerAngles.z + 170), velocity);
                    LaunchBaseShot(weapon, Quaternion.Euler(0, 0, weapon.GetSpawnPoint().rotation.eulerAngles.z + 190), velocity);
                }
                if (r1 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetRearShotChance())
                {
                    LaunchBaseShot(weapon, Quaternion.Euler(0, 0, weapon.GetSpawnPoint().rotation.eulerAngles.z + 180), velocity);
                }
                if (r2 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetDoubleShotChance())
                {
                    LaunchBaseShot(weapon, Quaternion.Euler(0, 0, weapon.GetSpawnPoint().rotation.eulerAngles.z + 10), velocity);
                    LaunchBaseShot(weapon, Quaternion.Euler(0, 0, weapon.GetSpawnPoint().rotation.eulerAngles.z - 10), velocity);
                }
            }
        }
    }

    public override Projectile_CS LaunchBaseShot(Weapon_CS weapon, Quaternion rotation, float velocity, bool cheatShell = false, float yOffset = 0)
    {
        if (LevelManager_CS.Instance.GetPlayer(playerIdx).IsAlive())
        {
            // yOffset moves only the vertical spawn position, and the tag is set before the
            // projectile is activated and shot.
            Projectile_CS proj = weapon.InstantiateProjectile(weapon.GetSpawnPoint().transform.position + new Vector3(0, yOffset));
            if (weapon.gameObject.CompareTag("DroneWeapon"))
            {
                proj.tag = "DroneBullet";
            }
            else
            {
                proj.tag = "PlayerBullet";
            }

            proj.Rotate(rotation);
            if (cheatShell)
            {
                proj.SetCheatShell();
            }
            proj.gameObject.SetActive(true);
            proj.Shoot(velocity);

            return proj;
        }
        return null;
    }
}
