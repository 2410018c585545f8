/*
 * Moves a boss through a chain of speed-based tweens to random viewport points, where each tween's
 * completion starts the next one. Move must be called first, because it caches the camera and the
 * vertical limit and sets _moving, which Update requires. Update restarts the chain if the boss
 * leaves the vertical band, tilts the boss toward its target's height and swings the cannon toward
 * 180 degrees. Stop kills the tween and halts Update.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RandomOnScreen_Warlock_CS : MonoBehaviour, IEnemyBehaviour_CS {
    [SerializeField] private float _baseVelocity;
    [SerializeField] private Vector2 xRange;
    [SerializeField] private Transform _cannon;
    [SerializeField] private bool _roteate = true;
    public System.Action OnPositionReached;

    Boss_CS _boss;
    bool _moving;
    Camera _camera;
    Vector3 _targetPosition;
    float y_limit;

    public void Move() {
        _boss = GetComponent<Boss_CS>();
        _camera = Camera.main;
        // Gives the world y at 90% of viewport height, at depth 10 from the camera.
        y_limit = _camera.ViewportToWorldPoint(new Vector3(0, 0.9f, 10)).y;
        _moving = true;
        MoveAtPosition(transform.position);
    }
    void MoveAtPosition(Vector3 startPosition) {
        // xRange is read as viewport fractions, and y is kept between 20% and 80% of the screen
        // height.
        _targetPosition = _camera.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(xRange.x, xRange.y), UnityEngine.Random.Range(0.2f, 0.8f), 10));
        // SetSpeedBased turns _baseVelocity into a speed rather than a duration.
        transform.DOMove(_targetPosition, _baseVelocity).SetSpeedBased().OnComplete(() => { MoveAtPosition(transform.position); }).SetEase(Ease.InOutFlash);
    }
    // Update is called once per frame
    void Update() {
        if (!_moving)
            return;
        // The lower bound is the negative of the top limit.
        if (transform.position.y < -y_limit || transform.position.y > y_limit) {

            // DOKill stops the current tween without running its OnComplete, so only one chain
            // continues.
            transform.DOKill();
            MoveAtPosition(transform.position);
        }
        if (_roteate) {
            // Within 1.5 units of the target height the boss levels out; otherwise it tilts to -17
            // degrees when rising and to 17 degrees when falling.
            if (Mathf.Abs(_targetPosition.y - transform.position.y) < 1.5f) {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 2);
            } else if (_targetPosition.y > transform.position.y) {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -17), Time.deltaTime * 2);
            } else {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 17), Time.deltaTime * 2);
            }
        }
        _cannon.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(_cannon.rotation.eulerAngles.z, 180, Time.deltaTime));
    }

    public void Stop() {
        _moving = false;
        transform.DOKill();
    }
}
