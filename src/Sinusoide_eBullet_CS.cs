/*
 * A bullet that moves forward at _velocity along its local X while its local Y speed follows a
 * sine wave, advanced in FixedUpdate by the time since Shoot. Phase, angular frequency and
 * amplitude come from Set and SetAmplitude when those were called before Shoot, otherwise from the
 * serialized defaults. SetInverse flips the wave. OnDisable clears the overrides, the inversion
 * and the rotations, so each reuse starts from the defaults.
 */
using DG.Tweening;
using DG.Tweening.Core.Surrogates;
using UnityEngine;

public class Sinusoide_eBullet_CS : EnemyBullet_CS
{
    [SerializeField]
    private float _initialPhase;
    [SerializeField]
    private float _omega;
    [SerializeField]
    private float _amplitude;

    [SerializeField]
    private bool _roteateSprite;

    private float delta; 
    private float _actualPhase;
    private float _actualAmplitude;
    private float _actualOmega;
    private bool _amplitudeSetted;
    private bool _omega_PhaseSetted;

    private float _inverse = 1;

    /// <summary>
    /// Passing false keeps the current value; only OnDisable sets it back to 1.
    /// </summary>
    public void SetInverse(bool inverse)
    {
        if (inverse)
        {
            _inverse = -1;
        }
    }

    public void SetAmplitude(float amplitude)
    {
        _actualAmplitude = amplitude;
        _amplitudeSetted = true;
    }

    public void Set(float phase, float omega)
    {
        _actualPhase = phase;
        _actualOmega = omega;
        _omega_PhaseSetted = true;
    }

    public override void Shoot()
    {       
        _moving = true;
        delta = 0;
        // Overrides count only if their setters ran before Shoot; otherwise the serialized values
        // are copied.
        if (!_omega_PhaseSetted)
        {
            _actualPhase = _initialPhase;
            _actualOmega = _omega;
        }
        
        if (!_amplitudeSetted)
        {
            _actualAmplitude = _amplitude;
        }
    }

    private void FixedUpdate()
    {
        // The Y speed is sin(omega*t + phase)*amplitude*inverse. For example, omega 2, phase 0 and
        // amplitude 3 give a vertical speed of 3 at t of about 0.785 seconds. The motion is
        // rotated by the bullet's rotation before it is applied.
        if (_moving)
        {
            // The position before the step is kept so the sprite can be aligned with this step's
            // displacement.
            Vector3 initialPos = transform.position;
            // Y + in alto 
            // x sempre va a destra, è la y che segue la sinusoide
            Vector2 motionVector = new Vector2(_velocity, Mathf.Sin(_actualOmega * delta + _actualPhase) * _actualAmplitude * _inverse);
            // muove l'oggetto + punta la freccia verso dove sta andando
            transform.position += transform.rotation * (Vector3) motionVector * Time.deltaTime;
            if (_roteateSprite)
            {
                // Points the sprite's right axis from the new position back toward the previous
                // one.
                _renderer.transform.right = initialPos - transform.position;
            }
            delta += Time.deltaTime;
        }
    }

    private void OnDisable()
    {
        transform.DOKill();
        _inverse = 1;
        _moving = false;
        delta = 0;
        _renderer.transform.localRotation = Quaternion.identity;
        transform.localRotation = Quaternion.identity;
        _amplitudeSetted = false;
        _omega_PhaseSetted = false;
    }
}
