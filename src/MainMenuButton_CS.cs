/*
 * Gives one main menu button its selected and deselected looks. Select swaps the sprite, enlarges
 * the label, whitens it, starts an endless scale pulse and plays the navigation sound; Deselect
 * reverses each of these.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButton_CS : MonoBehaviour
{
    [SerializeField]
    bool _selectedAtStart;
    [SerializeField]
    Sprite _selected;
    [SerializeField]
    Sprite _deselected;

    Image _buttonImage;
    Text _text;

    Color _deselectedColor;

    void Awake()
    {
        _buttonImage = GetComponent<Image>();
        _text = GetComponentInChildren<Text>();
        // The label's authored color is read here, before the start-up Select below can turn it
        // white.
        _deselectedColor = _text.color;

        if (_selectedAtStart)
        {
            Select();
        }

    }

    public void Select()
    {
        _buttonImage.sprite = _selected;
        _text.fontSize = 80;
        _text.color = Color.white;
        transform.DOScale(1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        SoundManager_cs.Instance.UiNavigate();
    }

    public void Deselect()
    {
        _buttonImage.sprite = _deselected;
        _text.fontSize = 65;
        _text.color = _deselectedColor;
        // Killing the pulse leaves the scale wherever the tween stopped, so it is reset to one
        // afterwards.
        transform.DOKill();
        transform.localScale = Vector3.one;
    }

}
