/*
 * Mid-size enemy moved by RandomOnScreen_Enemy_CS. Its Shoot ignores the weapon index and fires
 * only the first weapon, a laser gun whose busy state is exposed as Shooting.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class G2_mid_Enemy : Base_Mid_Enemy_CS
{
	
	private Vector3 _enemyDirection;
	private RandomOnScreen_Enemy_CS _random;
	private LaserGun_eWeapon_CS _laserGun;
	public bool Shooting => _laserGun.Shooting;

	public void SetEnemyDirection(Vector3 direction) {
		_enemyDirection = direction;
	}

	public override void Move() {
		Init();
		_laserGun = _weapon.GetComponent<LaserGun_eWeapon_CS>();

		_random = GetComponent<RandomOnScreen_Enemy_CS>();
		_random.Move();
	}

	public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc) {
		if(_renderer.isVisible) {
			_weapon.Fire();
		}
	}
}
