/*
 * Plays a teleport effect between two points. Activate restarts both particle systems, fades the
 * trail and tweens the emitter from start to end. It also triggers the light effect and leaves a
 * shadow at the start. Deactivate stops the emitters and their tween 0.3 seconds later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using Rewired;


public class TeleportEffect_PC_CS : MonoBehaviour
{
    private ParticleSystem _particles;
    private TrailRenderer _trail;
	[SerializeField] ParticleSystem _spawnPoint; 
	[SerializeField] LightBender _lightBlender;
	[SerializeField] SpriteRenderer _shadow;
    private Player_CS _player;
    private GameObject _heroShadow;
	private bool _followPlayer;
    const float ANIMA_DURATION = 0.1f;

    void Awake()
    {
        _followPlayer = false;
        _particles = GetComponent<ParticleSystem>();
        _trail = _spawnPoint.GetComponent<TrailRenderer>();
        // Detaching from the parent keeps the effect in world space rather than moving with its
        // former parent.
        transform.parent = null;
        _particles.Stop();
		_spawnPoint.Stop();
		_shadow.gameObject.SetActive(false);
    }

    public void Activate(Vector3 start, Vector3 end)
    {
        // Clean old particles
        CancelInvoke("Deactivate");
        // Cancelling the pending call first gives a repeated teleport its own full 0.3 seconds.
        Invoke("Deactivate", 0.3f);
		_followPlayer = false;
        _particles.Stop();
        _spawnPoint.Stop();
        // Enable particles
        _particles.Play();
        _spawnPoint.Play();
        // Animate trails
		_trail.DOKill();
        _trail.time = 0.5f;
        _trail.DOTime(0, 0.3f);
        // Animate sapwn point
        _spawnPoint.transform.position = start;
		_spawnPoint.transform.DOKill();
        _spawnPoint.transform.DOMove(end, ANIMA_DURATION).OnComplete(()=>{_followPlayer = true;});
        _lightBlender.Play();
        SpawnShadow(start);		
    }

    void Deactivate()
    {
        // Disable particles
        _particles.Stop();
        _spawnPoint.Stop();
		_spawnPoint.transform.DOKill();
    }

    // Update is called once per frame
    void Update()
    {
        if(_followPlayer)
        {
        }
    }

    void OnTeleport(Vector3 start, Vector3 end)
    {
        Activate(start, end);
    }

    void SpawnShadow(Vector3 position)
    {

        // Each call clones the inactive template and fades the clone in over 0.3 s. Width grows
        // 2.4× and then collapses to 0 from 0.2 s. Height grows 2.8× from 0.25 s, and the clone is
        // destroyed after 2 s.
        SpriteRenderer shadow = Instantiate<SpriteRenderer>(_shadow);
        shadow.color = new Color(1, 1, 1, 0);
        shadow.transform.position = position;
        shadow.gameObject.SetActive(true);

        shadow.DOColor(Color.white, 0.3f).SetEase(Ease.InQuad);
        shadow.transform.DOScaleX(shadow.transform.localScale.x * 2.4f, 0.15f);
        shadow.transform.DOScaleX(0, 0.2f).SetDelay(0.2f);
        shadow.transform.DOScaleY(shadow.transform.localScale.y * 2.8f, 0.2f).SetDelay(0.25f);

        Destroy(shadow.gameObject, 2f);
    }

    void OnDestroy()
    {
    }
}
