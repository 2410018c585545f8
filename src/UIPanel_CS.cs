/*
 * Serves as the base for focusable panels. It tracks a focus flag, moves the event system's
 * selection to the default control on focus and clears the selection on loss. Both changes are
 * skipped while the event system is already selecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanel_CS : MonoBehaviour {
    [SerializeField] protected Selectable defaultSelected;

    #region Properties
    private bool _isOnFocus;
    public bool IsOnFocus => _isOnFocus;
    #endregion

    public virtual void OnFocus()
    {
        _isOnFocus = true;
    }

    public virtual void FocusDefault()
    {
        _isOnFocus = true;
        if (!GUI_Manager_CS.Instance.EventSystem.alreadySelecting)
            GUI_Manager_CS.Instance.EventSystem.SetSelectedGameObject(defaultSelected.gameObject);
    }

    public void LoseFocus()
    {
        _isOnFocus = false;
        if (!GUI_Manager_CS.Instance.EventSystem.alreadySelecting)
            GUI_Manager_CS.Instance.EventSystem.SetSelectedGameObject(null);
    }
}
