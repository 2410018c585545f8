/*
 * Weapon that fires bursts of paired helix projectiles. Each SingleHelix coroutine spawns four
 * pairs 0.02 seconds apart at one heading, and the two members of a pair get opposite inverse
 * signs so they weave around each other. Fire runs one forward burst and, for non-drone weapons,
 * adds bursts from the rear and double rolls. The _inverse field is shared by all running bursts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Helix_CS : Weapon_CS
{
    #region Variables
    /// <summary>
    /// Flipped once per pair, so pairs alternate which member takes -1. Starting at -1, the first
    /// pair gets -1 then 1, and the second pair gets 1 then -1.
    /// </summary>
    private float _inverse = -1;
    #endregion

    #region Methods
    public override void Fire()
    {
        if(_rateCooldown > _weaponRate)
        {
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                player.PlayerShoot();
            }
            bool cheat = false;
            if (!gameObject.CompareTag("DroneWeapon"))
            {
                if (player.GetCheatShell())
                {
                    // Only the forward burst can carry the cheat flag; every extra burst passes
                    // false.
                    if (++projectileCount == 10)
                    {
                        cheat = true;
                        projectileCount = 0;
                    }
                }
            }
            StartCoroutine(SingleHelix(0f, cheat));
           
            if (!gameObject.CompareTag("DroneWeapon"))
            {
                float rearShot = UnityEngine.Random.Range(0.001f, 1);
                float doubleShot = UnityEngine.Random.Range(0.001f, 1);
                // If both rolls pass, all three blocks run: bursts at 200, 160, 180, 20 and -20,
                // five extra in total.
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    StartCoroutine(SingleHelix(200, false));
                    StartCoroutine(SingleHelix(160, false));
                }
                if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
                {
                    StartCoroutine(SingleHelix(180, false));
                }
                if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
                {
                    StartCoroutine(SingleHelix(20, false));
                    StartCoroutine(SingleHelix(-20, false));
                }
            }
           
            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);
            SoundManager_cs.Instance.SmallShot();

            _rateCooldown = 0;
        }
    }

    private IEnumerator SingleHelix(float angle = 1f, bool cheat = false)
    {
        float playerY = spawnPoint.transform.position.y;
        for (int i = 0; i < 4; i++)
        {
            HelixProjectile_CS hp = (HelixProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            hp.SetInverse(_inverse);
            hp.SetInitialPosition(spawnPoint.transform.position);
            // The world rotation is set from angle alone and is not combined with the spawn
            // point's rotation.
            hp.transform.rotation = Quaternion.Euler(0, 0, angle);
            _inverse *= -1;
            HelixProjectile_CS hp2 = (HelixProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            hp2.SetInverse(_inverse);
            hp2.SetInitialPosition(spawnPoint.transform.position);
            hp2.transform.rotation = Quaternion.Euler(0, 0, angle);
            if (cheat)
            {
                hp.SetCheatShell();
                hp2.SetCheatShell();
            }
            // The four pairs take about 0.08 seconds in all.
            yield return new WaitForSeconds(0.02f);
        }
        
    }

    /// <summary>
    /// Starts one non-cheat burst at heading n, bypassing the cooldown and the rolls.
    /// </summary>
    public void HelixRadiatingRage(float n)
    {
        StartCoroutine(SingleHelix(n));
    }
    #endregion
}
