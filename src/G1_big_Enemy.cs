/*
 * Drives a large laser enemy. Shoot fires the first laser when visible. Each time the random mover
 * reports a reached position while visible, BigLaser waits for that laser to stop, pauses 2 s, and
 * fires the second laser if still visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G1_big_Enemy : Base_Mid_Enemy_CS {
    private LaserGun_eWeapon_CS _laserGun1;
    private LaserGun_eWeapon_CS _laserGun2;
    private RandomOnScreen_Enemy_CS _rand;
    private bool _preparingBigLaser;

    /// <summary>
    /// Includes the wait before the big laser, so the enemy counts as busy for that whole span.
    /// </summary>
    public bool Shooting    {
        get { return _laserGun1.Shooting || _laserGun2.Shooting || _preparingBigLaser; }
    }

    public override void Move() {
        Init();
        _weapon.transform.position = _spawnpoint.transform.position;
        _laserGun1 = _weapon.GetComponent<LaserGun_eWeapon_CS>();
        _laserGun2 = _weapon2.GetComponent<LaserGun_eWeapon_CS>();

        _rand = GetComponent<RandomOnScreen_Enemy_CS>();
        _rand.OnPositionReached += OnPositionReached;
        _rand.Move();
    }
    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc) {
        if (_renderer.isVisible) {
            _weapon.Fire(null);
        }
    }

    private void OnPositionReached() {
        if(_renderer.isVisible && Random.value < 1) {
            StartCoroutine("BigLaser");
        }
    }

    private IEnumerator BigLaser() {
        _preparingBigLaser = true;
        yield return new WaitWhile(() => _laserGun1.Shooting);
        yield return new WaitForSeconds(2);
        if(_renderer.isVisible) {
            _weapon2.Fire(null);
        }
        _preparingBigLaser = false;
    }
}
