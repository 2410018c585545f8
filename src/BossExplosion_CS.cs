/*
 * Plays a boss death sequence by cloning hidden effect templates, then destroys itself. Start runs
 * SmallExplosions alongside its own timeline of two passes of big explosions, a final slow
 * explosion and a three-second wait. Each step pairs its visual with rumble on pads 0 and 1, a
 * sound and a camera shake from the shared singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossExplosion_CS : MonoBehaviour {

    [SerializeField] private GameObject _slowExplosion;
    [SerializeField] private GameObject[] _explosionsAnimations;
    [SerializeField] private GameObject _smallExplosion;

    // Use this for initialization
    void Awake () {
        // The serialized objects act as templates for Instantiate, so they stay hidden and only
        // their clones are shown.
        _smallExplosion.SetActive(false);
        _slowExplosion.SetActive(false);
        foreach (var item in _explosionsAnimations)
        {
            item.SetActive(false);
        }
	}

    IEnumerator Start ()
    {
        StartCoroutine("SmallExplosions");
        for (int i = 0; i < 2; i++)
        {
            foreach (var item in _explosionsAnimations)
            {
                // Clones appear at the template's position with a random z angle; parenting them
                // to this object lets the final Destroy remove them too.
                GameObject e = Instantiate(item, item.transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360f)));
                e.transform.SetParent(this.transform);
                e.SetActive(true);
                LevelManager_CS.Instance.rewiredManager.MediumRumble(0);
                LevelManager_CS.Instance.rewiredManager.MediumRumble(1);
                SoundManager_cs.Instance.ExplosionBig();
                CameraShakeAndEffects_CS.Instance.MediumShake();
                yield return new WaitForSeconds(.18f);
            }
            CameraShakeAndEffects_CS.Instance.BigShake();
            yield return new WaitForSeconds(.18f);
        }
        CameraShakeAndEffects_CS.Instance.BigShake();
        // With n templates the slow explosion starts after about 2 × (n × 0.18 + 0.18) + 0.9
        // seconds, e.g. 2.34 s for n = 3.
        yield return new WaitForSeconds(.9f);
        _slowExplosion.SetActive(true);
        SoundManager_cs.Instance.ResetExplosion();
        SoundManager_cs.Instance.ExplosionBig3();
        LevelManager_CS.Instance.rewiredManager.BigRumble(0);
        LevelManager_CS.Instance.rewiredManager.BigRumble(1);
        CameraShakeAndEffects_CS.Instance.BigShake();
        yield return new WaitForSeconds(3);
        Destroy(this.gameObject);
    }

    IEnumerator SmallExplosions ()
    {
        // Ten clones 0.05 s apart span about half a second, each placed within 2.5 units of the
        // centre.
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(_smallExplosion, this.transform.position + (Vector3)Random.insideUnitCircle * 2.5f, Quaternion.Euler(0, 0, Random.Range(0, 360f)));
            go.transform.SetParent(this.transform);
            go.SetActive(true);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
            yield return new WaitForSeconds(0.05f);
        }
    }

}
