/*
 * Plays a heal effect. Play restarts the particles, plays the heal sound and runs two 0.6 second
 * shine sweeps on the sprite's material, hiding the sprite after the second. Each call first kills
 * running tweens and cancels a pending StopSmoke, so repeated heals start over.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerHealtEffect_CS : MonoBehaviour
{
    [SerializeField] private ParticleSystem _particles = default;

    [SerializeField] private ParticleSystem _smoke = default;

    [SerializeField] private SpriteRenderer _shineSprite = default;
    private Material _shineMaterial;

    private void Awake()
    {
        // The material is cached once, so SetFloat and the tweens act on the same material.
        _shineMaterial = _shineSprite.material;
        _shineSprite.enabled = false;
    }

    public void Play()
    {
        _shineSprite.enabled = true;

        _shineMaterial.DOKill();

        _particles.Stop();
        _smoke.Stop();
        CancelInvoke("StopSmoke");

        _shineMaterial.SetFloat("_ShineLocation", 1.5f);
        _shineMaterial.DOFloat(-0.7f, "_ShineLocation", .6f).OnComplete(() => {
            _shineMaterial.SetFloat("_ShineLocation", 1.5f);
            _shineMaterial.DOFloat(-1f, "_ShineLocation", .6f).OnComplete(() => {
                _shineSprite.enabled = false;
            });
        });

        _particles.Play();

        SoundManager_cs.Instance.PlayerHealt();

        Invoke("StopSmoke", _particles.main.duration);
    }

    private void StopSmoke()
    {
        _smoke.Stop();
    }
}
