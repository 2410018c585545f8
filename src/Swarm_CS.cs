/*
 * Fires single projectiles in random directions and spawns a shell casing every fifth shot.
 * Listening drops the base class's Time.timeScale check and calls Fire while the button is held.
 * Fire takes each SwarmProjectile_CS from the pool and gives it an absolute random rotation, a
 * speed of 70 to 100 percent of the prefab velocity, and a player or drone tag. SwarmRadiatingRage
 * fires a burst of three around a given angle.
 */
using UnityEngine;
using Rewired;

public class Swarm_CS : Weapon_CS
{

    [SerializeField] private BaseShot_CS baseShot;
    [SerializeField] private ShellController_CS _shellController;
    [SerializeField] private Transform _shellSpawn;
    private int _shellCounter;

    protected override void Listening()
    {
        if (gameObject.CompareTag("DroneWeapon"))
        {
            return;
        }
        if (!player.IsAlive() || !player.IsPlayable)
        {
            return;
        }

        if (me.GetButton("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused())
        {
            if (_waitOnSwitch > _weaponRate)
            {
                isFiring = true;
                Fire();
                if (!IsInvoking("PlayerShoot"))
                {
                    InvokeRepeating("PlayerShoot", 0, 0.5f);
                }
                CancelInvoke("PlayerShoot");
            }
        }
        else
        {
            isFiring = false;
        }
    }

    private void PlayerShoot()
    {
        player.PlayerShoot();
    }

    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)

        {
            float vel = _projectile.GetVelocity();
            // The cast needs the projectile prefab to be a SwarmProjectile_CS.
            SwarmProjectile_CS bullet = (SwarmProjectile_CS) InstantiateProjectile(spawnPoint.transform.position);

            if (gameObject.CompareTag("DroneWeapon"))
            {
                bullet.tag = "DroneBullet";
            }
            else
            {
                bullet.tag = "PlayerBullet";
            }

            bullet.Rotate(Quaternion.Euler(0, 0, Random.Range(90, -91)));
            bullet.gameObject.SetActive(true);

            // With cheat shells on, every tenth bullet carries one, and the count then returns to
            // 0.
            if (!gameObject.CompareTag("DroneWeapon"))
                if (player.GetCheatShell())
                    if(++projectileCount == 10)
                    {
                        bullet.SetCheatShell();
                        projectileCount = 0;
                    }

            bullet.Shoot(Random.Range(vel * 0.7f, vel));

            if (!gameObject.CompareTag("DroneWeapon"))
            {
                PlayerShoot();
            }
            _rateCooldown = 0;
            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);
            SoundManager_cs.Instance.SmallShot();
            // The counter counts every shot, so casings appear on shots 5, 10, 15 and so on.
            _shellCounter++;
            if(_shellCounter % 5 == 0)
            {
                _shellController.SpawnShell(_shellSpawn.position);
            }
        }
    }

    public void SwarmRadiatingRage(float angle)
    {
        for (int i = 0; i < 3; i++)
        {
            float vel = _projectile.GetVelocity();
            SwarmProjectile_CS bullet = (SwarmProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            // Radiating-rage bullets are flagged for the projectile, and this method gives them
            // neither a tag nor a cheat shell.
            bullet.isFromRadiatingRage = true;
            float z = Random.Range(50, -50);
            bullet.Rotate(Quaternion.Euler(0, 0, angle + z));
            bullet.gameObject.SetActive(true);
            bullet.Shoot(Random.Range(vel * 0.7f, vel));
        }
    }
}
