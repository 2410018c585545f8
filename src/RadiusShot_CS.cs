/*
 * Fires a fan of projectiles centred on the aim direction, with a chance of a second fan fired
 * backward. Fire checks the cooldown, points spawnPoint from the stick or along world right, and
 * calls RadiusShot, which builds each fan from that shared spawnPoint. Drone-held copies skip the
 * player callbacks, the input aim and the rear roll.
 */
using UnityEngine;
using DG.Tweening;
using Rewired;

public class RadiusShot_CS : Weapon_CS
{
    [SerializeField] private float _spreadAngle;
    [SerializeField] private int _bullets;

    [SerializeField] private ShellController_CS _shellController;
    [SerializeField] private Transform _shellSpawn;

    protected Rewired.Player _rewiredPlayer;

    protected override void Start()
    {
        base.Start();
        _rewiredPlayer = ReInput.players.GetPlayer(_playerIdx);
    }

    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            if (!gameObject.CompareTag("DroneWeapon"))
                player.PlayerShoot();
            
            bool CheatShell = false;
            if (!gameObject.CompareTag("DroneWeapon"))
                if (player.GetCheatShell())
                    if (++projectileCount == 10)
                    {
                        CheatShell = true;
                        projectileCount = 0;
                    }

            // Aim follows the player's direction only while a stick axis is off zero; with no
            // input, or on a drone, the fan points along world right.
            if (!gameObject.CompareTag("DroneWeapon") && 
                (_rewiredPlayer.GetAxisRaw("Vertical") != 0 || _rewiredPlayer.GetAxisRaw("Horizontal") != 0))
                spawnPoint.right = LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDirection();
            else
                spawnPoint.right = Vector3.right;

            RadiusShot();

            if (!gameObject.CompareTag("DroneWeapon"))
            {
                // The roll falls between 0.001 and 1, so a rear-shot chance of 0 never adds the
                // second fan and a chance of 1 always does.
                float rearShot = Random.Range(0.001f, 1f);
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                {
                    RadiusShot(spawnPoint.right.z + 180f);
                }
            }

            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);

            // One shell casing is spawned per configured bullet, whatever the fan count.
            for (int i = 0; i < _bullets; i++)
            {
                _shellController.SpawnShell(_shellSpawn.position);
            }

            _rateCooldown = 0;
            SoundManager_cs.Instance.MediumShot();
        }
    }

    private void RadiusShot(float angle = 0f)
    {
        Projectile_CS p = InstantiateProjectile(spawnPoint.position);
        p.gameObject.SetActive(true);
        p.Rotate(spawnPoint.rotation * Quaternion.AngleAxis(angle, Vector3.forward));
        p.Shoot(25f);
        // The centre shot plus two loops of _bullets/2 give 2*(_bullets/2)+1 projectiles, spaced
        // _spreadAngle/_bullets degrees apart: 5 bullets over 50 degrees give offsets -20, -10, 0,
        // 10, 20, and 4 bullets also give 5 projectiles.
        for (int i = -_bullets / 2; i < 0; i++)
        {
            Quaternion rotation = spawnPoint.rotation * Quaternion.AngleAxis(i * (_spreadAngle / _bullets) + angle, Vector3.forward);
            Projectile_CS prb = InstantiateProjectile(spawnPoint.position);
            prb.Rotate(rotation);
            prb.gameObject.SetActive(true);
            prb.Shoot(25f);
        }
        for (int i = 1; i <= _bullets / 2; i++)
        {
            Quaternion rotation = spawnPoint.rotation * Quaternion.AngleAxis(i * (_spreadAngle / _bullets) + angle, Vector3.forward);
            Projectile_CS prb = InstantiateProjectile(spawnPoint.position);
            prb.Rotate(rotation);
            prb.gameObject.SetActive(true);
            prb.Shoot(25f);
        }
    }
}
