/*
 * Fires volleys of randomly spread pellets, with rolled chances of extra backward and side
 * volleys. Fire calls ShotgunFire for the main volley, then, for non-drone holders, adds volleys
 * according to the rear and double-shot rolls. ShotgunFire builds each volley relative to
 * spawnPoint, while ShotgunRadiatingRage fires one volley toward a given world angle.
 */
using UnityEngine;
using Rewired;

public class Shotgun_CS : Weapon_CS
{
    [SerializeField] private int _bullets;

    [SerializeField] private ShellController_CS _shellController;
    [SerializeField] private Transform _shellSpawn;
    [SerializeField] private float _spread;

    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            ShotgunFire();

            float rearShot = Random.Range(0.001f, 1f);
            float doubleShot = Random.Range(0.001f, 1f);
            // If both rolls pass, all three extra sets fire: with _spread 10 that means volleys at
            // 0, 160, 200, 180, 20 and -20 degrees.
            if (!gameObject.CompareTag("DroneWeapon"))
            {
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    ShotgunFire(180 - _spread * 2);
                    ShotgunFire(180 + _spread * 2);
                }
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                {
                    ShotgunFire(180);                    
                }                
                if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    ShotgunFire(_spread * 2);
                    ShotgunFire(-_spread * 2);
                }
            }

            SoundManager_cs.Instance.MultiShot();
            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);
            _shellController.SpawnShell(_shellSpawn.position);
        }
    }

    private void ShotgunFire(float angle = 1f)
    {
        if (!gameObject.CompareTag("DroneWeapon"))
        {
            player.PlayerShoot();
        }
        // The cheat counter counts volleys, not pellets; on the tenth volley every pellet gets a
        // cheat shell, and the count returns to 0 after the loop.
        if (!gameObject.CompareTag("DroneWeapon"))
            if (player.GetCheatShell())
                ++projectileCount;
        float vel = _projectile.GetVelocity();
        for (int i = 1; i <= _bullets; i++)
        {
            Projectile_CS bullet = InstantiateProjectile(spawnPoint.transform.position);
            if (gameObject.CompareTag("DroneWeapon"))
            {
                bullet.tag = "DroneBullet";
            }
            else
            {
                bullet.tag = "PlayerBullet";
            }
            // Each pellet deviates by up to _spread degrees either way and leaves at 70 to 100
            // percent of the prefab velocity.
            bullet.Rotate(spawnPoint.rotation * Quaternion.Euler(0, 0, Random.Range(-_spread, _spread) + angle));

            if (!gameObject.CompareTag("DroneWeapon"))
                if (player.GetCheatShell())
                    if (projectileCount == 10)
                        bullet.SetCheatShell();

            bullet.gameObject.SetActive(true);
            bullet.Shoot(Random.Range(vel * 0.7f, vel));
        }

        if (projectileCount == 10)
        {
            projectileCount = 0;
        }
        // Every volley resets the rate cooldown, including the extra ones.
        _rateCooldown = 0;
    }

    public void ShotgunRadiatingRage(float direction)
    {
        float vel = _projectile.GetVelocity();
        for (int i = 1; i <= _bullets; i++)
        {
            Projectile_CS bullet = InstantiateProjectile(spawnPoint.transform.position);
            // This rotation is absolute, not relative to spawnPoint, and spreads only 8 degrees
            // either way.
            bullet.Rotate(Quaternion.Euler(0, 0, Random.Range(-8f, 8f) + direction));

            if (!gameObject.CompareTag("DroneWeapon"))
                if (player.GetCheatShell())
                    if (projectileCount == 10)
                        bullet.SetCheatShell();

            bullet.gameObject.SetActive(true);
            bullet.Shoot(Random.Range(vel * 0.7f, vel));
        }
    }
}
