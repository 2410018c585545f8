/*
 * Base class for enemy projectiles. Awake caches the body and renderer, gives the bullet its own
 * copy of the glow material and takes its power from the pooling class's type table. Subclasses
 * implement Shoot and use SetVelocity, SetRenderer and DisableDelayed, which returns the bullet to
 * BulletsPooling_CS after a delay. Touching a Player-tagged trigger spawns a violet hit effect and
 * pools the bullet, unless dontDestroyOnCollision is set.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public abstract class EnemyBullet_CS : MonoBehaviour
{
    [SerializeField]
    protected BulletType_E type;
    [SerializeField]
    protected float _power;
    [SerializeField]
    protected float _velocity;
    [SerializeField]
    protected Rigidbody2D _rb;
    [SerializeField]
    protected Renderer _renderer;
    [SerializeField]
    protected bool dontDestroyOnCollision;

    public bool DontDestroyOnCollision
    {
        get
        {
            return dontDestroyOnCollision;
        }
    }

    protected bool _moving;

    protected Material _projectileMaterial;

    public abstract void Shoot();

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _renderer = GetComponentInChildren<Renderer>(true);
        _power = BulletsPooling_CS.typeValues[(int) type];
        _projectileMaterial = new Material(Resources.Load<Material>("ProjectileGlow"));
        if (_renderer != null)
        {
            _renderer.material = _projectileMaterial;
        }
    }

    public float GetPower()
    {
        // Zero counts as unset, so a power of 0 assigned through SetPower still reads back as the
        // type's table value.
        if (_power == 0)
            return BulletsPooling_CS.typeValues[(int) type] ;
        return _power;
    }

    public void SetPower(float power)
    {
        _power = power;
    }

    public void SetVelocity(Vector3 velocity)
    {
        _rb.velocity = velocity;
        // The speed is kept in _velocity; for example, (3, 4, 0) stores 5.
        _velocity = velocity.magnitude;
    }

    public Renderer GetRenderer()
    {
        return _renderer;
    }

    public void SetRenderer(bool active = false)
    {
        _renderer.enabled = active;
    }

    public void DisableDelayed(float time)
    {
        // Checked because Unity cannot start a coroutine on an inactive object.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DisableRoutine(time));
        }
    }

    protected virtual IEnumerator DisableRoutine(float time)
    {
        if (gameObject.activeSelf)
        {
            if (time == 0)
            {
                // A time of 0 still waits until the end of the frame instead of pooling
                // immediately.
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return new WaitForSeconds(time);
            }
            // Tweens on the transform are killed before pooling, so looping rotations or scales do
            // not keep running on the stored bullet.
            transform.DOKill(false);
            BulletsPooling_CS.StoreBullet(this);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !dontDestroyOnCollision)
        {
            var c = ExplosionsPooling_CS.GetCollisionOfColor(CollisionType.Violet);
            c.transform.position = transform.position;
            // A zero direction is skipped because a look rotation needs a nonzero vector; the
            // Quaternion is a struct copy, so it is assigned back.
            if (GetDirection() != Vector3.zero)
            {
                Quaternion rotation = c.transform.rotation;
                rotation.SetLookRotation(-GetDirection());
                c.transform.rotation = rotation;
            }
            if (gameObject.activeSelf)
            {
                StartCoroutine(DisableRoutine(0f));
            }
        }
    }

    virtual public Vector3 GetDirection()
    {
        return _rb.velocity;
    }
}
