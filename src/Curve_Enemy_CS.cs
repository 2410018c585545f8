/*
 * Flies the enemy forward along its own right axis at a constant speed while rotating it, which
 * traces a curve. The turn rate grows for _decreaseAfter seconds and then shrinks. SetFromTop
 * mirrors both the start angle and the turn direction. SetFromTop and SetAngle should be called
 * before Move, since Move applies the start rotation.
 */
using UnityEngine;

public class Curve_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _startAngle;
    [SerializeField] private float _angleForUpdate;

    [SerializeField] private float _angleIncrease;
    [SerializeField] private float _decreaseAfter;
    [SerializeField] private float _angleDecrease;
    [SerializeField] private bool _stopAtZero;

    [SerializeField] private float _velocity;

    [SerializeField] private bool _fromTop;

    private Base_Enemy_CS _enemy;
    private bool _moving;
    private float _elapsedTime;

    private void Awake()
    {
        _enemy = GetComponent<Base_Enemy_CS>();
    }

    public void SetFromTop(bool top)
    {
        _fromTop = top;
    }
    public void SetAngle(float start, float angleForUpdate)
    {
        _startAngle = start;
        _angleForUpdate = angleForUpdate;
    }

    public void Move()
    {
        _moving = true;

        if (_fromTop)
        {
            transform.rotation = Quaternion.Euler(0, 0, -_startAngle);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, _startAngle);
        }
    }
    public void Stop()
    {
        _moving = false;
    }
    public void Update()
    {
        if (!_moving) return;

        // The velocity is rewritten every frame so the flight direction follows the current
        // rotation.
        _enemy.GetRigidBody().velocity = transform.right * _velocity;
        transform.Rotate(0, 0, (_fromTop ? -_angleForUpdate : _angleForUpdate) * Time.deltaTime);

        if (_elapsedTime < _decreaseAfter)
        {
            _angleForUpdate += _angleIncrease * Time.deltaTime;
        }
        else
        {
            // With _angleForUpdate 30 and _angleDecrease 10, the turn stops about 3 seconds into
            // this phase. Without _stopAtZero the rate goes negative and the enemy starts curving
            // the other way.
            _angleForUpdate -= _angleDecrease * Time.deltaTime;

            if (_angleForUpdate <= 0 && _stopAtZero)
            {
                _angleForUpdate = 0;
            }
        }
        
        _elapsedTime += Time.deltaTime;
    }

}
