/*
 * Slides the enemy along X to a randomized viewport position, raises OnPositionReached, then after
 * _delay slides it out toward 1.2 times the screen's maximum X. A relative Y drift runs alongside
 * over twice the duration. Set can override the inspector values before Move. Stop and OnDisable
 * both kill every tween on the transform.
 */
using DG.Tweening;
using UnityEngine;

public class Coward_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _endPositionView;
    [SerializeField] private float _duration;
    [SerializeField] private float _delay;
    [SerializeField] private float _randomX;
    [SerializeField] private float _randomY;

    private Base_Enemy_CS _enemy;

    public System.Action<Base_Enemy_CS> OnPositionReached;

    public void Set(float endPos, float duration, float randomX, float randomY)
    {
        _endPositionView = endPos;
        _duration = duration;
        _randomX = randomX;
        _randomY = randomY;
    }
    public void Move()
    {
        if (_enemy == null) _enemy = GetComponent<Base_Enemy_CS>();

        // With _endPositionView 0.7 and _randomX 0.1, the target is viewport X in 0.6–0.8,
        // converted to world X at depth 10; the viewport Y of 1 plays no part because only .x is
        // kept.
        float endPos = Camera.main.ViewportToWorldPoint(new Vector3(_endPositionView + UnityEngine.Random.Range(-_randomX, _randomX), 1, 10)).x;

        transform.DOMoveX(endPos, _duration).SetEase(Ease.InOutQuad).SetUpdate(UpdateType.Fixed)
        .OnComplete(() =>
        {
            if (OnPositionReached != null) OnPositionReached(_enemy);
            // The callback runs before the exit tween starts, so listeners see the enemy at its
            // stop point.
            transform.DOMoveX(LevelManager_CS.Instance.MaxScreenPosition.x * 1.2f, _duration)
            .SetEase(Ease.InOutQuad).SetUpdate(UpdateType.Fixed).SetDelay(_delay);
        });

        // SetRelative makes this a random offset of up to ±_randomY from the current local Y.
        transform.DOLocalMoveY(UnityEngine.Random.Range(-_randomY, _randomY), _duration * 2)
        .SetRelative(true);
    }

    public void Stop()
    {
        transform.DOKill();
    }

    private void OnDisable()
    {
        transform.DOKill();
    }
}
