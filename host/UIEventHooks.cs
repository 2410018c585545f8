// Host-side pieces of the Unity UI that the stand-ins do not have: the Inspector's select/deselect/cancel hooks
// (Unity's EventTrigger) and a slider moved by the Horizontal axis while selected (Unity's input module OnMove).
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The Inspector's select, deselect and cancel events of a selectable (as Unity's EventTrigger holds them).</summary>
public class UIEventHooks : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
{
    public UnityEvent onSelect = new UnityEvent();
    public UnityEvent onDeselect = new UnityEvent();
    public UnityEvent onCancel = new UnityEvent();

    public void OnSelect(BaseEventData eventData) { onSelect.Invoke(); }
    public void OnDeselect(BaseEventData eventData) { onDeselect.Invoke(); }
    public void OnCancel(BaseEventData eventData) { onCancel.Invoke(); }
}

/// <summary>While its slider is selected, each push of the Horizontal axis moves it a tenth of its range.</summary>
public class SliderMove : MonoBehaviour
{
    private float _lastAxis;

    private void Update()
    {
        float axis = 0;
        for (int i = 0; i < 2; i++) axis += ReInput.players.GetPlayer(i).GetAxis("Horizontal");
        bool push = Mathf.Abs(axis) > 0.5f && Mathf.Abs(_lastAxis) <= 0.5f;
        _lastAxis = axis;
        if (!push || EventSystem.current == null || EventSystem.current.currentSelectedGameObject != gameObject) return;
        Slider slider = GetComponent<Slider>();
        if (slider.interactable) slider.value += (axis > 0 ? 1 : -1) * (slider.maxValue - slider.minValue) * 0.1f;
    }
}
