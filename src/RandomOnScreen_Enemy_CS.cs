/*
 * Wanders the enemy between random on-screen points with speed-based DOTween moves. In alternate
 * mode, a current world X at or right of 0 sends the next target to viewport X 0.3–0.5, and
 * otherwise to 0.7–0.9. In the other mode, targets come from xRange and yRange. On arrival the
 * enemy either picks the next point at once or, with _stopMoveinArea, raises OnPositionReached and
 * drifts a short relative offset for _areaTime first. Update restarts the chain if the enemy
 * leaves a vertical band, and Stop kills the tweens.
 */
using DG.Tweening;
using UnityEngine;

public class RandomOnScreen_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _baseVelocity;

    [SerializeField] private bool _stopMoveinArea;
    [SerializeField] private float _areaRadius;
    [SerializeField] private float _areaTime;

    [SerializeField] private bool _alternate = true;
    [SerializeField] private Vector2 xRange;
    [SerializeField] private Vector2 yRange;

    public System.Action OnPositionReached;


    private Base_Enemy_CS _enemy;
    private bool _moving;
    private Camera _camera;
    private float y_limit;

    public void Move()
    {
        _enemy = GetComponent<Base_Enemy_CS>();
        _camera = Camera.main;
        // y_limit is the world Y at 90% of viewport height. Update uses -y_limit as the lower
        // bound, so the band is mirrored about world Y 0.
        y_limit = _camera.ViewportToWorldPoint(new Vector3(0f, 0.9f, 10)).y;
        _moving = true;
        MoveAtPosition(transform.position);
    }
    private void MoveAtPosition(Vector3 startPosition)
    {
        Vector3 nextPosition;

        if (_alternate)
        {
            if (startPosition.x >= 0)
            {
                nextPosition = _camera.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(0.3f, 0.5f), UnityEngine.Random.Range(0.1f, 0.9f), 10));
            }
            else
            {
                nextPosition = _camera.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(0.7f, 0.9f), UnityEngine.Random.Range(0.1f, 0.9f), 10));
            }
        }
        else
        {
            nextPosition = _camera.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(xRange.x, xRange.y), UnityEngine.Random.Range(yRange.x, yRange.y), 10));
        }

        // SetSpeedBased makes _baseVelocity units per second, so farther points take longer.
        transform.DOMove(nextPosition, _baseVelocity).SetSpeedBased(true).OnComplete(OnTargetReached);
    }

    public void OnTargetReached()
    {
        if (_stopMoveinArea)
        {
            if (OnPositionReached != null) OnPositionReached();

            // The drift offset is relative: 0 to 1 units right and 1 to 3 units up.
            transform.DOMove(new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(1f, 3f), 0), _areaTime).SetRelative(true)
            .OnComplete(() =>
            {
                MoveAtPosition(transform.position);
            });
        }
        else
        {
            MoveAtPosition(transform.position);
        }
    }

    private void Update()
    {
        if (!_moving) return;

        if (transform.position.y < -y_limit || transform.position.y > y_limit)
        {
            // The running tween is killed before a new one starts, so two move tweens never fight
            // over the position; a killed tween does not invoke its OnComplete, so the chain does
            // not branch.
            transform.DOKill();
            MoveAtPosition(transform.position);
        }
    }

    public void Stop()
    {
        _moving = false;
        transform.DOKill();
    }
}
