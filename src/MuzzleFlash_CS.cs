/*
 * Spawns muzzle flashes and lets them switch themselves off. The static factory loads the
 * Resources prefab for the given flash type and instantiates it under the parent, and Deactivate
 * hides the spawned object.
 */
using UnityEngine;

public class MuzzleFlash_CS : MonoBehaviour
{
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public static Transform InstantiateMuzzleFlash(MuzzleFlashType type, Transform parent)
	{
		Transform muzzleFlash = null;

		// A type with no case here returns null.
		switch (type)
		{
			case MuzzleFlashType.Small:
				muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashSmall"), parent);
				break;			
			
			case MuzzleFlashType.Medium:
				muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashMedium"), parent);
				break;			
			
			case MuzzleFlashType.Big:
				muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashBig"), parent);
				break;

			case MuzzleFlashType.Huge:
				muzzleFlash = Instantiate(Resources.Load<Transform>("MuzzleFlashHuge"), parent);
				break;
		}

		return muzzleFlash;
	}
}
