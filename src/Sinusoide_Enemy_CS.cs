/*
 * Moves the enemy left at _velocity while its vertical speed follows a sine of elapsed time plus a
 * phase, with the amplitude re-rolled every frame. The phase comes from SetPhase or, if that was
 * never called, is drawn at random in Move. While the renderer is visible, a frame whose step
 * would leave 92% of the screen's Y bounds keeps the new X but restores the old Y.
 */
using UnityEngine;

public class Sinusoide_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _velocity;

    [SerializeField] private float _amplitude;
    [SerializeField] private float _omega;
    [SerializeField] private float _randAmplitude;

    private float _delta;
    private Base_eWeapon_CS _weapon;

    private float _randomPhase;
    private bool _moving;
    private bool _phaseSetted;
    private float _maxY;
    private float _minY;
    private Base_Enemy_CS _enemy;

    private void Awake()
    {
        // The bounds are read in Awake, so LevelManager_CS.Instance must already exist when this
        // component awakes.
        _maxY = LevelManager_CS.Instance.MaxScreenPosition.y * 0.92f;
        _minY = LevelManager_CS.Instance.MinScreenPosition.y * 0.92f;
        _enemy = GetComponent<Base_Enemy_CS>();
    }
    public void SetPhase(float phase)
    {
        _phaseSetted = true;
        _randomPhase = phase;
    }
    public void Move()
    {
        if (!_phaseSetted) _randomPhase = UnityEngine.Random.Range(0, 2 * Mathf.PI);
        // Resetting _delta makes each Move start the wave at the chosen phase.
        _delta = 0;
        _moving = true;
    }

    public void Stop()
    {
        _moving = false;
    }

    private void Update()
    {
        if (_moving)
        {
            // Because the amplitude jitters every frame, the wave is slightly uneven instead of a
            // clean sine.
            float amplitudeDelta = _amplitude + UnityEngine.Random.Range(-_randAmplitude, _randAmplitude);
            _delta += Time.deltaTime;

            float y = transform.position.y;
            // Sine is applied to the speed, so the position swings by amplitude/_omega: amplitude
            // 3 with _omega 2 gives about ±1.5 units around the centre line.
            transform.Translate(new Vector3(-_velocity, Mathf.Sin(_delta * _omega + _randomPhase) * amplitudeDelta, 0) * Time.deltaTime);

            if (_enemy.GetRenderer().isVisible)
            {
                if (transform.position.y > _maxY || transform.position.y < _minY)
                {
                    // Only the Y is reverted, so the enemy keeps advancing left while pinned at
                    // the edge.
                    transform.position = new Vector3(transform.position.x, y, transform.position.z);
                }
            }
        }
    }
}
