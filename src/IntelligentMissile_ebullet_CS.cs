/*
 * A homing missile. Shoot gives it a starting speed and schedules self-destruction after _life
 * seconds. Once _followDelay has passed, FixedUpdate steers it toward the nearest player, caps its
 * speed, pushes it forward and sums how far it has turned. When that sum passes
 * _angleBeforeDestroy, it stops homing and spins under forward thrust. It explodes on Player
 * contact, on damage that empties its energy, or on timeout, and OnDisable resets all flight state
 * for reuse.
 */
using UnityEngine;

public class IntelligentMissile_eBullet_CS : EnemyBullet_CS, IDestructible_CS
{
    [SerializeField] private float _baseVelocity;
    [SerializeField] private float _accelleration;
    [SerializeField] private float _maxSpeed;
    [SerializeField] private float _followDelay;
    [SerializeField] private float _precision;
    [SerializeField] private GameObject _explosion;
    private float _delta;
    private float _totalRotation;
    private bool _goCrazy;
    private float angle;
    [SerializeField] private float _life = 6;
    [SerializeField] private float _angleBeforeDestroy = 400;
    [SerializeField] private float _energy = 1;


    private bool _exploded;
    private int _playerIdx;
    private float _actualEnergy;
    

    public bool IsVisible
    {
        get { return _renderer.isVisible; }
    }

    public float Life
    {
        get { return _life; }
    }

    void Start()
    {
        // Smoke particles from Resources are parented to the missile and centred on it, once per
        // object.
        ParticleSystem smoke = Instantiate<ParticleSystem>(Resources.Load<ParticleSystem>("MissileSmoke"), transform);
        smoke.transform.localPosition = Vector3.zero;        
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Explode();
        }
    }

    public override void Shoot()
    {
        _actualEnergy = _energy;
        _rb.velocity = transform.right * _baseVelocity;        
        // Explode cancels this pending call if the missile blows up first.
        Invoke("Disable", _life);
    }


    private void FixedUpdate()
    {
        // Once exploded, the missile neither steers nor raises off-screen warnings.
        if (_exploded)
        {
            return;
        }
        // Se è passato tanto tempo dall'inizializzazione
        Quaternion initialRot = Quaternion.identity;
        // _delta counts seconds since the last reset, so homing only begins after _followDelay.
        if (_delta > _followDelay)
        {
            if (_goCrazy)
            {
                // GO CRAZY!!!
                _rb.AddForce(transform.right * Time.deltaTime * 150);
                // Spin is capped at plus or minus 20 before more torque is added, so the missile
                // keeps turning at a bounded rate.
                _rb.angularVelocity = Mathf.Clamp(_rb.angularVelocity, -20, 20);
                // The torque sign comes from the turn measured in the step that triggered this
                // mode, so the spin continues in that same direction.
                _rb.AddTorque((angle > 0 ? 50 : -50) * Time.deltaTime);
            }
            else
            {
                // Trova la direzione del vertice piĂš vicino

                Player_CS nearestPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
                // With no player found, the step ends here, so neither the warning nor _delta is
                // updated.
                if (nearestPlayer == null)
                    return;
                Vector2 directionTarget = nearestPlayer.transform.position - transform.position;


                // ruota la freccia piano piano versolui
                initialRot = transform.rotation;
                // Lerping by Time.deltaTime times _precision turns only part of the way each step;
                // a larger _precision turns faster.
                transform.right = Vector2.Lerp(transform.right, directionTarget, Time.deltaTime * _precision);
                // velocitĂ  si adatta
                _rb.velocity = Vector3.ClampMagnitude(_rb.velocity, _maxSpeed);
                //acceleratore
                _rb.AddForce(transform.right * _accelleration);

                // Each step's turn is accumulated. For example, 2 degrees per step passes the
                // default 400 after 200 steps.
                _totalRotation += Mathf.Abs(Quaternion.Angle(initialRot, transform.rotation));
                if (_totalRotation > _angleBeforeDestroy && !_goCrazy)
                {
                    _goCrazy = true;
                    // Only the sign of this angle is used later, to choose the torque direction.
                    angle = transform.rotation.eulerAngles.z - initialRot.eulerAngles.z;
                }
            }
        }



        // While off screen, a warning is requested for its renderer every physics step; OnDisable
        // removes it.
        if (!IsVisible)
        {
            WarningsSystem_CS.Instance.SetWarningOnTarget(_renderer);
        }

        _delta += Time.deltaTime;
    }


    public void Explode()
    {
        if (!_exploded)
        {
            _rb.velocity = Vector2.zero;
            Explosion_CS explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.SmallGreen);
            explosion.transform.position = transform.position;
            _exploded = true;
            _renderer.enabled = false;
            _explosion.SetActive(true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Collider2D>().enabled = false;
            CancelInvoke("Disable");
        }
    }
    

    private void Disable()
    {
        // A timeout is routed into Explode instead of deactivating the object directly.
        CancelInvoke("Disable");
        Explode();        
    }

    private void OnDisable()
    {
        CancelInvoke("Disable");
        _renderer.enabled = true;
        GetComponent<Collider2D>().enabled = true;
        // A missing explosion object is only logged, and the rest of the reset still runs.
        if (_explosion == null)
        {
            Debug.Log("Attenzione!!! Il missile " + name + " ha non ha più l'esplosione ");
        }
        else
        {
            _explosion.SetActive(false);
        }
        _exploded = false;
        _rb.velocity = Vector3.zero;
        _delta = 0;
        _totalRotation = 0;
        _goCrazy = false;
        angle = 0;
        _actualEnergy = _energy;

        // Guarded so the reset completes when no warning system instance exists.
        if (WarningsSystem_CS.Instance != null)
        {
            WarningsSystem_CS.Instance.RemoveWarning(_renderer);
        }
    }

    public void SetFlash(bool flash)
    {

    }

    public void DecreaseLife(float damage, int idx)
    {
        // Damage drains _actualEnergy; _life is the lifetime in seconds and is not touched.
        _playerIdx = idx;
        _actualEnergy -= damage;
        if (_actualEnergy <= 0)
        {
            Explode();
        }
    }
}
