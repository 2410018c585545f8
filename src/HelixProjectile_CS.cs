/*
 * Shot that flies straight along its rotation while weaving sideways in a sine wave, its sprite
 * flashing between red and yellow. The spawner sets the start point with SetInitialPosition and
 * the side of the wave with SetInverse. FixedUpdate then places the shot from elapsed time instead
 * of through the rigidbody, and removes it once it passes 1.2 times the right screen edge.
 * OnDisable resets the elapsed time and the start point for pooled reuse.
 */
using DG.Tweening;
using UnityEngine;

public class HelixProjectile_CS : Projectile_CS
{
    private float _angle;
    private Vector3 _initialPos = Vector3.zero;
    [SerializeField] private float _amplitude;
    [SerializeField] private float _piMultiplier;
    private float _inverse;
    [SerializeField] private SpriteRenderer sr;
    private float _elapsedTime;
    Color newColor;

    protected override bool _IsAssistedAim => true;

    protected override void OnEnable()
    {
        base.OnEnable();
        float rand = UnityEngine.Random.Range(0f, 1f);
        // A coin flip picks whether the flash starts on red or yellow. Each half-cycle takes 0.11
        // seconds and loops forever.
        if (rand < 0.5f)
        {
            newColor = new Color(1f, 0.0f, 0.0f, 1f);
            sr.color = newColor;
            sr.DOKill();
            sr.DOColor(new Color(1f, 1f, 0.0f, 1f), 0.11f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
        newColor = new Color(1f, 1.0f, 0.0f, 1f);
        sr.color = newColor;
        sr.DOKill();
        sr.DOColor(new Color(1f, 0, 0f, 1f), 0.11f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void FixedUpdate()
    {
        // In FixedUpdate, deltaTime is the fixed step, so time advances at the physics rate.
        _elapsedTime += Time.deltaTime;

        Transform cannonT = LevelManager_CS.Instance.GetPlayer(_playerIdx).getWeapon().GetSpawnPoint();

        // The wave's period is 2 / _piMultiplier seconds. With a _piMultiplier of 4 and an
        // _amplitude of 0.5, the offset swings between -0.5 and 0.5 twice per second.
        float sin = Mathf.Sin(_elapsedTime * (_piMultiplier * Mathf.PI)) * _amplitude;
        // _inverse flips the wave, and at its default of 0 the shot flies with no weave.
        float y = sin * _inverse;

        // The forward distance of _velocity × time along local x, plus the sideways offset, is
        // rotated into world space.
        Vector3 movement = transform.rotation * new Vector3(_velocity * _elapsedTime, y, 0);

        transform.position = _initialPos + movement;

        // Only the x position is compared against the right screen edge.
        if (transform.position.x > LevelManager_CS.Instance.MaxScreenPosition.x * 1.2f)
        {
            DestroyProjectile();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        _elapsedTime = 0;
        // With the start point back at zero, a reused shot starts from the world origin unless
        // SetInitialPosition is called again.
        _initialPos = Vector3.zero;
        _angle = 0;
        if (_inverse == -1)
        {
            newColor = new Color(1f, 0.0f, 0.0f, 1f);
            sr.DOKill();
        }
        else
        {
            newColor = new Color(1, 1.0f, 0.0f, 1f);
            sr.DOKill();
        }

    }

    public void SetInverse(float n) { _inverse = n; }

    public void SetInitialPosition(Vector3 pos) { _initialPos = pos;}

    public void SetAngle(float n) { _angle = n; }
}
