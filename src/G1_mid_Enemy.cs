/*
 * Mid-size enemy on a Sinusoide_Enemy_CS path. Its Shoot ignores the weapon index and fires only
 * the first weapon, a laser gun whose busy state is Shooting.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class G1_mid_Enemy : Base_Mid_Enemy_CS {
	
	private Vector3 _enemyDirection;
	private Sinusoide_Enemy_CS _sin;
	private LaserGun_eWeapon_CS _laserGun;
	public bool Shooting => _laserGun.Shooting;

	public void SetEnemyDirection(Vector3 direction) {
		_enemyDirection = direction;
	}

	public override void Move() {
		Init();
		_laserGun = _weapon.GetComponent<LaserGun_eWeapon_CS>();

		_sin = GetComponent<Sinusoide_Enemy_CS>();
		_sin.Move();
	}

	public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc) {
		if(_renderer.isVisible) {
			_weapon.Fire();
		}
	}
}
