/*
 * Plays a timed player death sequence and then destroys its own object. Awake hides every
 * template. Start waits one second, runs the small and frontal bursts as parallel coroutines, and
 * spawns a randomly rotated copy of each animation template 0.18 s apart. It then escalates the
 * rumble and camera shake, enables the slow explosion, raises OnBigExplosion, and destroys the
 * object three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerExplosion_CS : MonoBehaviour {
    [SerializeField] private GameObject _slowExplosion;
    [SerializeField] private GameObject[] _explosionsAnimations;
    [SerializeField] private GameObject _smallExplosion;
    [SerializeField] private GameObject[] _frontalExplosions;

    /// <summary>
    /// Raised once, when the slow explosion appears.
    /// </summary>
    public System.Action OnBigExplosion;
    private int _playerIdx;

    private void Awake() {
        _smallExplosion.SetActive(false);
        _slowExplosion.SetActive(false);
        foreach(var item in _explosionsAnimations) {
            item.SetActive(false);
        }
        foreach(var item in _frontalExplosions) {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// The index is read as each rumble fires, starting one second after Start. Until this is
    /// called, the index is 0.
    /// </summary>
    public void SetPlayer(int playerIdx) {
        _playerIdx = playerIdx;
    }


    private IEnumerator Start() {
        yield return new WaitForSeconds(1f);
        StartCoroutine("SmallExplosions");
        StartCoroutine("FrontalExplosions");

        foreach(var item in _explosionsAnimations) {
            // Each copy is parented to this object, so destroying the object removes the copies
            // too. It is activated explicitly because the templates were hidden in Awake.
            var go = Instantiate(item, item.transform.position, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)));
            go.transform.SetParent(this.transform);
            go.SetActive(true);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
            SoundManager_cs.Instance.ExplosionBig();
            yield return new WaitForSeconds(0.18f);
        }
        // With five animation templates, this point comes 1 + 5 × 0.18 = 1.9 s after Start, and
        // the big explosion follows 0.7 s later.
        LevelManager_CS.Instance.rewiredManager.MediumRumble(_playerIdx);
        CameraShakeAndEffects_CS.Instance.MediumShake();
        yield return new WaitForSeconds(0.7f);
        LevelManager_CS.Instance.rewiredManager.BigRumble(_playerIdx);
        CameraShakeAndEffects_CS.Instance.BigShake();
        _slowExplosion.SetActive(true);
        SoundManager_cs.Instance.ExplosionBig3();
        OnBigExplosion?.Invoke();
        yield return new WaitForSeconds(3.0f);
        Destroy(this.gameObject);
    }

    IEnumerator FrontalExplosions() {
        // Runs alongside Start's loop, with each frontal copy placed at its template's position
        // and given a random rotation.
        foreach(var item in _frontalExplosions) {
            var go = Instantiate(item, item.transform.position, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)));
            go.transform.SetParent(this.transform);
            go.SetActive(true);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
            SoundManager_cs.Instance.ExplosionBig();
            yield return new WaitForSeconds(0.18f);
        }
    }

    IEnumerator SmallExplosions() {
        for(int i = 0; i < 4; i++) {
            // Spawns four copies at random points within 2 units of this object, 0.08 s apart,
            // each with a small rumble and a small shake.
            var go = Instantiate(_smallExplosion, transform.position + (Vector3)Random.insideUnitCircle * 2, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)));
            go.transform.SetParent(this.transform);
            go.SetActive(true);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
            CameraShakeAndEffects_CS.Instance.SmallShake();
            yield return new WaitForSeconds(0.08f);
        }
    }

}
