/*
 * Explosion that hides all of its direct children when enabled. When Start runs it shows the big
 * burst with its sound, then the small burst with its sound, and destroys the whole object a
 * little under a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class AreaExplosion_CS : Explosion_CS {

    [SerializeField]
    private GameObject _big1;
    [SerializeField]
    private GameObject _small1;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Iterating a Transform visits only its direct children, so deeper objects keep their own
        // active state.
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    IEnumerator Start()
    {
        _big1.SetActive(true);
        SoundManager_cs.Instance.ExplosionBig();
        yield return new WaitForSeconds(0.05f);
        _small1.SetActive(true);
        SoundManager_cs.Instance.ExplosionSmall();
        yield return new WaitForSeconds(0.1f);

        // Together with the previous 0.1 second wait, the object lasts about 0.95 seconds after
        // Start begins before it is destroyed.
        yield return new WaitForSeconds(0.8f);
        Destroy(gameObject);
    }

    public void Trigger()
    {
    }
}
