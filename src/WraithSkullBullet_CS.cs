/*
 * A subclass of EnemyBullet_CS overrides the disable routine, the trigger handler and Shoot so
 * that they do nothing except wait one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WraithSkullBullet_CS : EnemyBullet_CS
{
    protected override IEnumerator DisableRoutine(float time)
    {
        // The coroutine waits one frame and then ends.
        yield return null;
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
	}

	public override void Shoot()
	{
		
	}
}
