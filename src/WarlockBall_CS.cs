/*
 * Bullet whose disable routine ends after one frame and whose trigger and Shoot handlers are
 * empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
 
public class WarlockBall_CS : EnemyBullet_CS {

	protected override IEnumerator DisableRoutine(float time)
	{
		yield return null;
	}

	protected override void   OnTriggerEnter2D(Collider2D other)
	{

	}

	public override void Shoot ()
	{

	}
}
