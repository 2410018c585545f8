/*
 * Shows a boss intro screen. Its canvas is bound to the camera tagged UI_Camera, and each boss's
 * sprites and voice clips come from one entry of a serialized array. PlayAnimation fills the
 * images and stores the chosen index, which ScreamName reuses. The remaining public methods are
 * separate steps for shaking the name, spawning and removing particles, and destroying the screen.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

// Boss presentation script
public class BossPresentation_CS : MonoBehaviour
{
    [SerializeField]
    GameObject _particlesPrefab;
    GameObject _particles;

    [SerializeField]
    BossPresentationSpritesAndSounds[] _bossPresentationsSpritesAndSounds;

    // Sprites
    [SerializeField]
    Image _bossBigImage;
    [SerializeField]
    Image _bossSmallImage;
    [SerializeField]
    Image _bossTrailImage;
    [SerializeField]
    Image _bossNameImage;
    int _selected;

    void Awake()
    {
        GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UI_Camera").GetComponent<Camera>();
    }

    public void PlayAnimation(int idx)
    {
        SoundManager_cs.Instance.StopGameTheme();
        SoundManager_cs.Instance.Bossentry();
        // ScreamName reads this index, so call this first; otherwise entry 0 is used.
        _selected = idx;
        _bossBigImage.sprite = _bossPresentationsSpritesAndSounds[idx].bigBoss;
        _bossSmallImage.sprite = _bossPresentationsSpritesAndSounds[idx].smallBoss;
        _bossTrailImage.sprite = _bossPresentationsSpritesAndSounds[idx].trailBoss;
        _bossNameImage.sprite = _bossPresentationsSpritesAndSounds[idx].bossName;
    }

    public void ScreamName()
    {
        // The integer Range excludes its upper bound, so this picks one of the entry's first three
        // clips.
        AudioClip ac = _bossPresentationsSpritesAndSounds[_selected].sounds[UnityEngine.Random.Range(0, 3)];
        SoundManager_cs.Instance.PlaySFX(ac, 1F);
    }

    public void RoteateName()
    {
        // A 3-degree tilt of the name's parent over 0.07 seconds, played four times as a yoyo. An
        // even loop count ends back at the start after 0.28 seconds.
        _bossNameImage.transform.parent.DOLocalRotate(new Vector3(0, 0, 3), 0.07f, RotateMode.Fast).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void InstantiateParticles()
    {
        _particles = Instantiate(_particlesPrefab);
    }

    public void DestroyParticles()
    {
        // Only valid after InstantiateParticles has set _particles.
        Destroy(_particles.gameObject);
    }

    public void Destroy()
    {
        // Inside this method the call resolves to Unity's static Object.Destroy, not to itself.
        Destroy(this.gameObject);
    }
}
