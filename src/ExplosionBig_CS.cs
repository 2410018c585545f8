/*
 * Pooled explosion that reveals its child small explosions one by one, then a big one, and returns
 * to the pool three seconds after enabling. It replaces the base OnEnable and EndExplosion, so the
 * base sound, animator timing and vibration target are not used here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ExplosionBig_CS : Explosion_CS {

    [SerializeField] private GameObject _bigExplosion;
    [SerializeField] private GameObject[] _smallExplosions;

    private void Awake()
    {
        DisableExplosions();
    }

    void DisableExplosions ()
    {
        foreach (var item in _smallExplosions)
        {
            item.SetActive(false);
        }
        _bigExplosion.SetActive(false);
    }

    protected override void OnEnable()
    {
        transform.Rotate(0, 0, Random.Range(0, 360f));
        StartCoroutine("ExplosionCoroutine");
        Invoke("EndExplosion", 3);
    }

    /// <summary>
    /// Parts show 0.15 s apart and the big one 0.2 s after the last, e.g. at 0.8 s with four parts,
    /// each step adding rumble, shake and sound.
    /// </summary>
    private IEnumerator ExplosionCoroutine ()
    {
        foreach (var item in _smallExplosions)
        {
            item.SetActive(true);
            item.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360f));
            SoundManager_cs.Instance.ExplosionSmall();
            LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
            CameraShakeAndEffects_CS.Instance.SmallShake();
            yield return new WaitForSeconds(.15f);
        }
        yield return new WaitForSeconds(.2f);
        _bigExplosion.SetActive(true);
        LevelManager_CS.Instance.rewiredManager.BigRumble(0);
        LevelManager_CS.Instance.rewiredManager.BigRumble(1);
        CameraShakeAndEffects_CS.Instance.BigShake();
        SoundManager_cs.Instance.ExplosionBig();
    }

    public override void EndExplosion()
    {
        // Hiding every part resets the object so the next enable starts from a blank state.
        DisableExplosions();
        ExplosionsPooling_CS.StoreExplosion(this);
    }

}
