/*
 * Fires instant lasers by box-casting from a spawn point and damaging each enemy-tagged collider
 * along the line. Shots from weapons not tagged DroneWeapon also roll the owning player's
 * rear-shot and double-shot chances for extra beams.
 */
using UnityEngine;

public class LaserShot_CS : ItemModule_CS {
    private RaycastHit2D[] _enemyHit = new RaycastHit2D[1000];

    public LaserShot_CS() { }

    public override void LaunchLaserShot(Weapon_CS weapon, Transform spawnPoint, float damage, float angle = 0f)
    {
        LaserShot(weapon, spawnPoint, spawnPoint.transform.right, damage, 0f);

        if (!weapon.gameObject.CompareTag("DroneWeapon"))
        {

            // The rolls start at 0.001, so a chance of 0 never triggers and a chance of 1 always
            // does.
            float r1 = Random.Range(0.001f, 1f);
            float r2 = Random.Range(0.001f, 1f);

            // When both rolls succeed, two rear beams angled ±10 degrees are added. Together with
            // the plain rear beam and the two angled forward beams that follow, one trigger can
            // fire six lasers, e.g. with both chances at 0.5, r1 = 0.3 and r2 = 0.2.
            if (r1 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetRearShotChance() && r2 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetDoubleShotChance())
            {
                LaserShot(weapon, spawnPoint, -spawnPoint.transform.right, damage, 10f);
                LaserShot(weapon, spawnPoint, -spawnPoint.transform.right, damage, -10f);
            }

            //Rear shot chance
            if (r1 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetRearShotChance())
            {
                LaserShot(weapon, spawnPoint, -spawnPoint.transform.right, damage, 0f);
            }

            //Double shot chance
            if (r2 <= LevelManager_CS.Instance.GetPlayer(playerIdx).GetDoubleShotChance())
            {
                LaserShot(weapon, spawnPoint, spawnPoint.transform.right, damage, 10f);
                LaserShot(weapon, spawnPoint, spawnPoint.transform.right, damage, -10f);
            }
        }
    }

    private void LaserShot(Weapon_CS weapon, Transform spawnPoint, Vector3 direction, float damage, float angle = 0f)
    {
        // A 0.1 x 0.1 box cast 30 units long along the direction turned by angle; it passes
        // through everything, so every enemy on the line is hit.
        int hits = Physics2D.BoxCastNonAlloc(spawnPoint.transform.position, new Vector2(0.1f, 0.1f), angle, Quaternion.AngleAxis(angle, Vector3.forward) * direction, _enemyHit, 30f);

        // Only the first 1000 hits fit the buffer. Player-tagged colliders are skipped, and only
        // enemy-tagged ones take damage, credited to this module's player index.
        for (int i = 0; i < hits; ++i)
        {
            if (_enemyHit[i].collider.gameObject.CompareTag("Player"))
                continue;

            if (_enemyHit[i].collider.gameObject.CompareTag("Enemy"))
            {
                _enemyHit[i].collider.GetComponent<IDestructible_CS>().DecreaseLife(damage, playerIdx);
            }
        }
    }
}
