/*
 * Scrolls left at _velocity every frame while DOTween moves Y to a new target each time the
 * previous Y tween finishes. Each next target is a random offset of ±_Y_Range, forced upward below
 * 75% of the minimum screen Y and downward above 75% of the maximum, then clamped to 90% of both.
 * For example, with maximum Y 5, _Y_Range 3 and current Y 4: 4 ≥ 3.75, so the next target is 1,
 * inside the ±4.5 clamp. Stop kills the chain.
 */
using DG.Tweening;
using UnityEngine;

public class RandomY_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _velocity;
    private float _delta;
    private Base_Enemy_CS _enemy;
    private bool _moving;

    [SerializeField] private float _Y_Velocity = 3f;
    [SerializeField] private float _Y_Range = 3f;

    private void Awake()
    {
        _delta = (UnityEngine.Random.Range(1, 2f));
    }

    public void Move()
    {
        if (_enemy == null) _enemy = GetComponent<Base_Enemy_CS>();
        _moving = true;

        MoveToY(GetNextY());
    }

    private float GetNextY()
    {
        float nextY = transform.position.y + (UnityEngine.Random.Range(-_Y_Range, _Y_Range));

        if (transform.position.y <= (LevelManager_CS.Instance.MinScreenPosition.y * 0.75f))
        {
            nextY = transform.position.y + _Y_Range;
        }
        if (transform.position.y >= (LevelManager_CS.Instance.MaxScreenPosition.y * 0.75f))
        {
            nextY = transform.position.y - _Y_Range;
        }

        return Mathf.Clamp(nextY, LevelManager_CS.Instance.MinScreenPosition.y * 0.9f, LevelManager_CS.Instance.MaxScreenPosition.y * 0.9f);
    }
    private void MoveToY(float nextY)
    {
        // Without SetSpeedBased this is a duration: each hop lasts 1 to 1.2 times _Y_Velocity
        // seconds, whatever its length.
        transform.DOMoveY(nextY, _Y_Velocity * UnityEngine.Random.Range(1, 1.2f)).SetEase(Ease.InOutQuad)
        .OnComplete(() =>
        {
            MoveToY(GetNextY());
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
        transform.Translate(Vector3.left * _velocity * Time.deltaTime);
    }
}
