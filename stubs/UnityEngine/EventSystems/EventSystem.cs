// Stand-in for Unity's EventSystem (Unity's EventSystems module is not available here), written from the game's
// calls: the selected object, select/deselect messages to its handlers, and, while enabled, UISubmit and
// UICancel of Rewired players 0 and 1 clicking the selected Button or cancelling on the selected object.
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _enabled = new List<EventSystem>();
        private GameObject _selected;

        // The enabled one (the first enabled, if there are several); null while none is.
        public static EventSystem current => _enabled.Count > 0 ? _enabled[0] : null;

        public GameObject currentSelectedGameObject => _selected != null ? _selected : null;
        public bool alreadySelecting { get; private set; }

        internal static void Reset()
        {
            _enabled.Clear();
        }

        private void OnEnable()
        {
            if (!_enabled.Contains(this)) _enabled.Add(this);
        }

        private void OnDisable()
        {
            _enabled.Remove(this);
        }

        // Refused while a selection change is sending its messages.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + (selected != null ? selected.name : "nothing") + " while already selecting an object.");
                return;
            }
            if (selected == _selected) return;
            alreadySelecting = true;
            try
            {
                BaseEventData data = new BaseEventData();
                GameObject old = _selected;
                Send<IDeselectHandler>(old, h => h.OnDeselect(data));
                _selected = selected;
                Send<ISelectHandler>(selected, h => h.OnSelect(data));
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        private void Update()
        {
            if (current != this) return;
            GameObject target = _selected;
            if (target == null) return;
            bool submit = false, cancel = false;
            for (int i = 0; i < 2; i++)
            {
                Player player = ReInput.players.GetPlayer(i);
                submit |= player.GetButtonDown("UISubmit");
                cancel |= player.GetButtonDown("UICancel");
            }
            if (submit)
            {
                Button button = target.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
            }
            if (cancel)
            {
                BaseEventData data = new BaseEventData();
                Send<ICancelHandler>(target, h => h.OnCancel(data));
            }
        }

        // To the object's own active and enabled handlers.
        private static void Send<T>(GameObject go, Action<T> call)
        {
            if (go == null) return;
            foreach (T handler in go.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                call(handler);
            }
        }
    }
}
