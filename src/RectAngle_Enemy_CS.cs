/*
 * Runs a three-stage path. First, a relative straight dash of _moveFor units over _time, at
 * _startAngle, with the sign flipped when not from the top. Next, a timed pause that begins by
 * raising OnStop. Last, a curve integrated frame by frame in Update, followed by a linear exit to
 * 1.2 times the minimum screen X. Move ignores repeat calls while _moving is set. Stop only clears
 * that flag, which halts the curve stage but not a tween already running.
 */
using UnityEngine;
using DG.Tweening;

public class RectAngle_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _startAngle;
    [SerializeField] private float _moveFor;
    [SerializeField] private float _time;

    [SerializeField] private bool _stopBeforeTurn;
    [SerializeField] private float _stopFor;

    [SerializeField] private float _turnTime;

    [SerializeField] private float _curveAplitude;
    [SerializeField] private float _curveVelocity;

    [SerializeField] private float _exitTime;

    public System.Action<Base_Enemy_CS> OnStop;

    private bool _fromTop;
    private float _startVelocity;
    private float _elapsed;
    private bool _turning;
    private bool _turned;
    private bool _moving;
    private bool _curve;
    private Base_Enemy_CS _enemy;
    private Rigidbody2D _rb;

    public void SetMoveFor(float moveFor)
    {
        _moveFor = moveFor;
    }

    public void SetFromTop(bool fromTop)
    {
        _fromTop = fromTop;
    }
    public void Move()
    {
        if (_moving) return;

        _enemy = GetComponent<Base_Enemy_CS>();

        _moving = true;

        float angle = _fromTop ? _startAngle : -_startAngle;

        if (_stopBeforeTurn)
        {
            // _stopBeforeTurn only changes the easing: OutQuad slows into the pause, and the other
            // branch moves at a constant rate.
            transform.DOMove(Quaternion.Euler(0, 0, angle) * Vector2.right * _moveFor,
            _time).SetRelative(true).SetEase(Ease.OutQuad).OnComplete(WaitFor);
        }
        else
        {
            transform.DOMove(Quaternion.Euler(0, 0, angle) * Vector2.right * _moveFor,
            _time).SetRelative(true).SetEase(Ease.Linear).OnComplete(WaitFor);
        }
    }

    private void WaitFor()
    {
        if (OnStop != null) OnStop(_enemy);

        // The curve starts at phase π/2 and ends at π, so its direction turns from straight down
        // (from top) or straight up to straight left. With _curveVelocity 2 the phase runs from
        // about 0.785 to 1.571 seconds, so the curve lasts about 0.785 seconds.
        _elapsed = (Mathf.PI / 2) / _curveVelocity;

        // Tweening to the current position acts as a timed wait of _stopFor seconds before the
        // curve is enabled.
        transform.DOMove(transform.position, _stopFor).OnComplete(() =>
        {
            _curve = true;
        });
    }

    private void Curve()
    {
        if (!_curve) return;

        _elapsed += Time.deltaTime;

        if (_elapsed * _curveVelocity < Mathf.PI)
        {
            if (_fromTop)
            {
                // The step is a unit direction times _curveAplitude, so the enemy travels the
                // curve at _curveAplitude units per second.
                transform.position += new Vector3(Mathf.Cos(_elapsed * _curveVelocity), -Mathf.Sin(_elapsed * _curveVelocity), 0) * Time.deltaTime * _curveAplitude;
            }
            else
            {
                transform.position += new Vector3(Mathf.Cos(_elapsed * _curveVelocity), Mathf.Sin(_elapsed * _curveVelocity), 0) * Time.deltaTime * _curveAplitude;
            }
        }
        else
        {
            _curve = false;
            // The exit keeps the current Y and heads to 1.2 times the minimum screen X.
            Vector3 pos = new Vector3(LevelManager_CS.Instance.MinScreenPosition.x * 1.2f, transform.position.y, 0);
            transform.DOMove(pos, _exitTime).SetEase(Ease.Linear);
        }
    }

    private void Update()
    {
        if (_moving)
        {
            Curve();
        }
    }

    public void Stop()
    {
        _moving = false;
    }

}
