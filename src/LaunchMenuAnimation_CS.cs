/*
 * Drives the looping background of the launch menu and its exit transition. Awake starts endless
 * DOTween glow and scale loops, Update scrolls the two grid textures and the inner triangle image
 * every frame, and the Show/Hide methods slide the two side panels in and out. LoadLevelAnimation
 * is a one-way switch: it starts the logo animator, swaps the triangle sprite, hides both panels
 * and makes Update pin the inner triangle in place from then on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LaunchMenuAnimation_CS : MonoBehaviour
{
    [SerializeField]
    Renderer _topGridRend;
    [SerializeField]
    Renderer _bottomGridRend;
    [SerializeField]
    RawImage _triangleInner;
    [SerializeField]
    Transform _triangle;
    [SerializeField]
    Transform _paradox;
    [SerializeField]
    Image _paradoxGlow;
    [SerializeField]
    Image _blackParadox;
    [SerializeField]
    Image _orangeParadox;
    [SerializeField]
    Animator _logoAnimator;
    [SerializeField]
    Sprite _triangleNoGlow;

    /// <summary>
    /// Scroll speed as typed in the inspector, divided by 100 in Awake, so an entry of 5 scrolls
    /// the grids 0.05 texture heights per second.
    /// </summary>
    [SerializeField]
    float _gridVelocity;

    bool _loadingLevel;

    Vector3 _starsPosition;

    private void Awake()
    {
        _gridVelocity /= 100f;

        // Glow alpha runs to 0.3 and back every 2 seconds, and both shapes grow to 105% and back
        // over 8 seconds, all with infinite yoyo loops.
        _paradoxGlow.DOFade(0.3f, 2f).SetLoops(-1, LoopType.Yoyo);
        _triangle.transform.DOScale(_triangle.localScale * 1.05f, 8f).SetLoops(-1,LoopType.Yoyo);
        _paradox.transform.DOScale(_paradox.localScale * 1.05f, 8f).SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {
        // Unscaled time keeps the grids moving while Time.timeScale is zero; the two grids use
        // opposite signs so they scroll in opposite directions.
        _topGridRend.material.SetTextureOffset("_MainTex", new Vector2(0, Time.unscaledTime * _gridVelocity));
        _bottomGridRend.material.SetTextureOffset("_MainTex", new Vector2(0, -Time.unscaledTime * _gridVelocity));

        // The inner image slides by one full texture width every 200 seconds.
        _triangleInner.uvRect = new Rect(Time.unscaledTime / 200f, 0, 1, 1);

        if (_loadingLevel)
        {
            // Once loading has started, this resets the world position every frame to the value
            // captured in LoadLevelAnimation.
            _triangleInner.transform.position = _starsPosition;
        }

    }

    public void ShowBlackParadox()
    {
        // The black panel moves to x 293 to show and -300 to hide, and the orange panel mirrors it
        // with -293 and 300.
        _blackParadox.rectTransform.DOAnchorPosX(293, 0.3f);
    }

    public void HideBlackParadox()
    {
        _blackParadox.rectTransform.DOAnchorPosX(-300, 0.3f);
    }

    public void ShowOrangeParadox()
    {
        _orangeParadox.rectTransform.DOAnchorPosX(-293, 0.3f);
    }

    public void HideOrangeParadox()
    {
        _orangeParadox.rectTransform.DOAnchorPosX(300, 0.3f);
    }

    public void LoadLevelAnimation()
    {
        _loadingLevel = true;
        _starsPosition = _triangleInner.transform.position;
        _logoAnimator.enabled = true;
        _triangle.GetComponent<Image>().sprite = _triangleNoGlow;
        HideBlackParadox();
        HideOrangeParadox();
    }

}
