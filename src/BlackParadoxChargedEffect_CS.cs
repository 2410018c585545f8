/*
 * Drives a glowing sprite effect. Awake caches the child particles, the renderer and its material,
 * then hides the sprite. Play starts the particles and two endless material tweens, and Stop halts
 * them and hides the sprite again.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class BlackParadoxChargedEffect_CS : MonoBehaviour
{
	ParticleSystem _particles;
	SpriteRenderer _renderer;
	Material _material;

	bool _playing;

	/* Awake */
	void Awake()
	{
		_particles = GetComponentInChildren<ParticleSystem>();
		_renderer = GetComponent<SpriteRenderer>();
		_material = _renderer.material;
		_renderer.enabled = false;
	}

	/* Play */
	public void Play()
	{
		// This guard stops repeated Play calls from stacking more endless tweens, and only Stop
		// clears it.
		if (!_playing)
		{
			_playing = true;

			_renderer.enabled = true;
			_particles.Play();

			_material.SetFloat("_ShineLocation", 2);
			_ = _material.DOFloat(-1, "_ShineLocation", 1).SetLoops(-1, LoopType.Restart);

			_material.SetFloat("_ShineWidth", 0.03f);
			_ = _material.DOFloat(0.05f, "_ShineWidth", 1).SetLoops(-1, LoopType.Yoyo);
		}
	}

	/* Stop */
	public void Stop()
	{
		_particles.Stop();
		_playing = false;

		_renderer.enabled = false;

		_material.DOKill();
	}

	/* Show */
	public void Show()
	{
		_renderer.enabled = true;
	}

	/* Hide */
	public void Hide()
	{
		_renderer.enabled = false;
	}
}
