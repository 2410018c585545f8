using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stats panel for one chip: name, description, level and a 0-5 bar for each stat.
/// </summary>
public class ChipStats_CS : MonoBehaviour
{
    [SerializeField] protected CanvasGroup _canvasGroup;
    [SerializeField] protected GameObject _container;
    [SerializeField] private Text _title;
    [SerializeField] private Text _description;
    [SerializeField] private Text _level;
    [SerializeField] private Image _healthBar;
    [SerializeField] private Image _attackBar;
    [SerializeField] private Image _speedBar;
    [SerializeField] private Image _attackSpeedBar;

    private const float MAX_STAT_LEVEL = 5f;

    public void ShowChipStats(UIChip_CS chip)
    {
        _title.text = chip.titleText;
        _description.text = chip.descriptionText;
        _level.text = chip.levelText;
        // Each bar is a filled Image, so a level of 3 fills it to 3/5.
        _healthBar.fillAmount = chip.getHealth() / MAX_STAT_LEVEL;
        _attackBar.fillAmount = chip.getAttack() / MAX_STAT_LEVEL;
        _speedBar.fillAmount = chip.getSpeed() / MAX_STAT_LEVEL;
        _attackSpeedBar.fillAmount = chip.getAttackSpeed() / MAX_STAT_LEVEL;
        _canvasGroup.ActivateCanvas(1);
    }

    public void HideStats()
    {
        _canvasGroup.DeactivateCanvas();
    }
}
