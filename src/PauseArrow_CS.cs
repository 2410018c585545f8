/*
 * Makes a UI arrow jump: 0.4 s of unscaled time after each restart it moves 10 units right, 0.4 s
 * later it moves back, and then it restarts from OnComplete with no end. Start and OnEnable both
 * restart it. Init records the anchored position only the first time it runs, so the origin stays
 * fixed.
 */
using DG.Tweening;
using UnityEngine;

public class PauseArrow_CS : MonoBehaviour
{
    private Vector2 _startPos;
    private bool _setted;

    void Start()
    {
        Init();
        RestartArrow();
    }

    void Init()
    {
        if (!_setted)
        {
            _startPos = GetComponent<RectTransform>().anchoredPosition;
            _setted = true;
        }
    }

    void OnEnable()
    {
        Init();
        RestartArrow();
    }

    public void RestartArrow()
    {
        GetComponent<RectTransform>().anchoredPosition = _startPos;
        // Zero-duration tweens act as timed jumps; killing the earlier chain first keeps a
        // re-enable from stacking a second loop.
        transform.DOKill();
        ((RectTransform)transform).DOAnchorPosX(_startPos.x + 10, 0f).SetUpdate(true).SetDelay(0.4f).OnComplete(() =>
        {
            ((RectTransform)transform).DOAnchorPosX(_startPos.x, 0f).SetUpdate(true).SetDelay(0.4f).OnComplete(RestartArrow);
        });
    }
}
