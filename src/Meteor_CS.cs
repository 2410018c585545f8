/*
 * Pooled meteor that callers configure with Set, launch with Shoot and damage through
 * DecreaseLife. Energy resets on every enable and every Set, so reused instances start fresh. Hits
 * start a looping flash tween that a delayed StopAnimation ends; at zero energy Death spawns an
 * explosion, splits big meteors into medium ones and returns the meteor to MeteorsPooling_CS.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Meteor_CS : MonoBehaviour, IDestructible_CS {

    public MeteorType type;
    [SerializeField] float _gravity = 0;
    [SerializeField] Vector3 _direction = Vector3.zero;
    [SerializeField] Rigidbody2D _rb = null;
    [SerializeField] Renderer _renderer = null;
    [SerializeField] MeteorSize _size = MeteorSize.Small;
    [SerializeField] float _startEnergy;

    float _energy = 0;

    Tweener _flashTween;

    public bool IsVisible { get { return _renderer.isVisible; } }
    public float Life { get { return _energy; } }

    bool _canFlash = true;

    void Awake()
    {
        // Each meteor gets its own material copy so flashing one does not tint others that share
        // the asset.
        _renderer.material = new Material(Resources.Load<Material>("FlashMaterialDamage"));
    }

    private void OnEnable()
    {
        _energy = _startEnergy;
    }

    public void WaitToCollide(float time)
    {
        // Death uses this on fragments so they don't collide where they appear; the collider comes
        // back after time seconds.
        GetComponent<Collider2D>().enabled = false;
        Invoke("EnableCollider", time);
    }

    void EnableCollider()
    {
        GetComponent<Collider2D>().enabled = true;
    }

    public void Set(float gravity, Vector3 direction, float drag = 0)
    {
        _gravity = gravity;
        _direction = direction;
        _rb.drag = drag;
        _energy = _startEnergy;
    }

    public void Reset()
    {
        _rb.velocity = Vector2.zero;
        _rb.drag = 0;
    }

    public void Shoot()
    {
        // The spin sign reads the velocity before it is overwritten below, so after Reset's zero
        // velocity it is positive: 20 to 49 degrees per second counterclockwise.
        _rb.angularVelocity = Random.Range(20, 50) * (_rb.velocity.x > 0 ? -1 : 1);
        _rb.gravityScale = _gravity;
        _rb.velocity = _direction;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.activeSelf && other.CompareTag("Enemy"))
        {
            IDestructible_CS destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            // Index -1 means no player gets credit; the meteor then takes a random impulse and its
            // speed is clamped to 10.
            destructible.DecreaseLife(5, -1);
            _rb.AddForce(Random.insideUnitCircle * 5, ForceMode2D.Impulse);
            _rb.velocity = Vector3.ClampMagnitude(_rb.velocity, 10);
        }
    }

    public void Death(int idx = -1)
    {
        CancelInvoke("StopAnimation");
        StopAnimation();
        if (_size == MeteorSize.Small)
        {
            Explosion_CS explosion;
            if(idx != -1)
            explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.MediumGreen, idx);
            else
                explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.MediumGreen);
            explosion.transform.position = transform.position;
        }
        else
        {
            if(_size == MeteorSize.Big)
            {
                // The bound is re-rolled on every check, so the first two fragments always spawn
                // and a third follows only if the roll at i = 2 is 3, about half the time.
                for (int i = 0; i < Random.Range(2, 4); i++)
                {
                    Meteor_CS m = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Medium);
                    m.name = "Vaffa";
                    m.WaitToCollide(.3f);
                    m.transform.position = transform.position;
                    m.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                    m.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 5, ForceMode2D.Impulse);
                    m.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20, 20), ForceMode2D.Impulse);
                }
            }

            Explosion_CS explosion;
            if (idx != -1)
                explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.MediumGreen, idx);
            else
                explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.MediumGreen);
            explosion.transform.position = transform.position;
        }

        MeteorsPooling_CS.StoreMeteor(this);
    }

    public void SetFlash(bool flash)
    {
        _canFlash = flash;
        StopAnimation();
    }

    public void DecreaseLife(float damage, int idx)
    {
        // Flashing starts only on an active meteor whose material name matches the flash instance
        // name; energy drops either way.
        if(string.Compare(_renderer.material.name, "FlashMaterialDamage (Instance)") == 0 && gameObject.activeSelf)
        {
            StartCoroutine("FlashRoutine");
            CancelInvoke("StopAnimation");
            // Each hit pushes StopAnimation back to 0.6 seconds after the latest hit.
            Invoke("StopAnimation", .6f);
        }
        _energy -= damage;
        if (_energy <= 0)
        {
            Death(idx);
        }
    }

    void StopAnimation()
    {
        StopCoroutine("FlashRoutine");
        // Kill(true) completes the tween before removing it; the flash amount is then zeroed so no
        // tint remains.
        _flashTween.Kill(true);
        _flashTween = null;
        _renderer.material.SetFloat("_FlashAmount", 0);
    }

    IEnumerator FlashRoutine()
    {
        if (_canFlash)
        {
            if (_flashTween == null)
            {
                // One tween is reused across hits, yoyoing _FlashAmount to 0.4 every 0.1 seconds
                // until StopAnimation.
                _flashTween = DOTween.To(() => { return GetFlashAmount(_renderer.material); },
                   (v) => { SetFlashAmount(_renderer.material, v); },
                   .4f, .1f).SetLoops(-1, type: LoopType.Yoyo).SetEase(Ease.InOutSine);
            }

            yield return new WaitForSeconds(.13f);
        }
    }

    void SetFlashAmount(Material m, float value)
    {
        m.SetFloat("_FlashAmount", value);
    }

    float GetFlashAmount(Material m)
    {
        return m.GetFloat("_FlashAmount");
    }

    public void SetEnergy(float n) { _energy = n; }
}
