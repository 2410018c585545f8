/*
 * Scrolls the object left every frame while a DOTween chain bounces its Y between a random height
 * in a top viewport band and one in a bottom band. Move picks the starting band, the horizontal
 * speed, and the first target. Each completed Y tween flips the band and starts the next one, so
 * the chain runs until Stop kills the transform's tweens.
 */
using DG.Tweening;
using UnityEngine;

public class AlternateY_Enemy_CS : MonoBehaviour
{
    [SerializeField] private float _velocity;
    [SerializeField] private float _randomizeVelocity;
    [SerializeField] private float _Y_Velocity;
    [SerializeField] private float _randomizeY_Velocity;
    [SerializeField] private Vector2 _topRange;
    [SerializeField] private Vector2 _bottomRange;

    private Camera _camera;
    private Base_Enemy_CS _enemy;
    private bool _moving;
    private bool _moveTop;
    private float _randomVelocity;

    public void Move()
    {
        if (_enemy == null) _enemy = GetComponent<Base_Enemy_CS>();
        _camera = Camera.main;
        // A coin flip picks whether the first target is in the top or the bottom band.
        _moveTop = UnityEngine.Random.value > 0.5 ? true : false;
        _randomVelocity = _velocity + (UnityEngine.Random.Range(-_randomizeVelocity, _randomizeVelocity));
        _moving = true;
        MoveToY(GetNextY(_moveTop));
    }

    private float GetNextY(bool moveTop)
    {
        float nextY;

        if (moveTop)
        {
            // The ranges are viewport fractions, 0 at the bottom and 1 at the top, converted at
            // depth 10 from the camera; only the resulting world Y is used.
            nextY = _camera.ViewportToWorldPoint(new Vector3(0f, UnityEngine.Random.Range(_topRange.x, _topRange.y), 10)).y;
        }
        else
        {
            nextY = _camera.ViewportToWorldPoint(new Vector3(0, UnityEngine.Random.Range(_bottomRange.x, _bottomRange.y), 10)).y;
        }

        return nextY;
    }
    private void MoveToY(float nextY)
    {
        // SetSpeedBased turns the second argument into units per second, so long and short hops
        // take different times at the same speed.
        transform.DOMoveY(nextY, _Y_Velocity + (UnityEngine.Random.Range(-_randomizeY_Velocity, _randomizeY_Velocity))).SetSpeedBased()
        .SetEase(Ease.InOutQuad)
        .OnComplete(() =>
        {
            _moveTop = !_moveTop;
            MoveToY(GetNextY(_moveTop));
        });
    }

    public void Stop()
    {
        transform.DOKill();
        _moving = false;
    }
    private void Update()
    {
        if (!_moving) return;
        // Translate works in local space, so "left" follows the object's own rotation.
        transform.Translate(Vector3.left * _randomVelocity * Time.deltaTime);
    }
}
