// Host-side pieces of the Unity UI that the stand-ins do not have: the Inspector's select/deselect/cancel hooks
// (Unity's EventTrigger) and a slider moved by the Horizontal axis while selected (Unity's input module OnMove).
using System;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Calls the target's methods named for select, deselect and cancel, as an Inspector-wired event does
/// (a reference and a method name, so a prefab's copy calls its own target); the argument goes to methods taking an int.
/// </summary>
public class UIEventHooks : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
{
    public MonoBehaviour target;
    public string onSelect, onDeselect, onCancel;
    public int argument;

    public void OnSelect(BaseEventData eventData) { Call(onSelect); }
    public void OnDeselect(BaseEventData eventData) { Call(onDeselect); }
    public void OnCancel(BaseEventData eventData) { Call(onCancel); }

    private void Call(string method)
    {
        if (string.IsNullOrEmpty(method) || target == null) return;
        Type t = target.GetType();
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
        MethodInfo withInt = t.GetMethod(method, flags, null, new[] { typeof(int) }, null);
        if (withInt != null) withInt.Invoke(target, new object[] { argument });
        else t.GetMethod(method, flags, null, Type.EmptyTypes, null).Invoke(target, null);
    }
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
        if (slider.interactable) slider.value += Mathf.Sign(axis) * (slider.maxValue - slider.minValue) * 0.1f;
    }
}
