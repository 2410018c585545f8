/*
 * Pooled explosion that reveals its child parts 0.15 s apart and returns to the pool after two
 * seconds. The sound for each part depends on Type; the last part gets medium rumble and shake,
 * the others small.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionMedium_CS : Explosion_CS {

    [SerializeField] private GameObject[] _smallExplosions;

    protected override void OnEnable()
    {

        // Parts are hidden here rather than in EndExplosion, so a pooled instance resets when it
        // is reused.
        foreach (var item in _smallExplosions)
        {
            item.SetActive(false);
        }
        transform.Rotate(0, 0, Random.Range(0, 360f));
        StartCoroutine("ExplosionCoroutine");
        Invoke("EndExplosion", 2f);
    }

    private IEnumerator ExplosionCoroutine()
    {
        for (int i = 0; i < _smallExplosions.Length; i++)
        {
            _smallExplosions[i].SetActive(true);
            _smallExplosions[i].transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360f));

            if (Type == ExplosionType.MediumEnemyExplosion)
            {
                SoundManager_cs.Instance.ExplosionSmall();
            }
            else
            {
                SoundManager_cs.Instance.ExplosionGreenMedium();
            }

            // With three parts, indices 0 and 1 give small feedback and index 2 gives medium.
            if (i == _smallExplosions.Length - 1)
            {
                LevelManager_CS.Instance.rewiredManager.MediumRumble(0);
                LevelManager_CS.Instance.rewiredManager.MediumRumble(1);
                CameraShakeAndEffects_CS.Instance.MediumShake();
            }
            else
            {
                LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
                LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
                CameraShakeAndEffects_CS.Instance.SmallShake();
            }
            yield return new WaitForSeconds(.15f);
        }
    }

    public override void EndExplosion()
    {
        // Unlike the base method this leaves the vibration target unchanged.
        ExplosionsPooling_CS.StoreExplosion(this);
    }

}
