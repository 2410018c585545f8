using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper {
    /// <summary>
    /// Extends cancel handling with the extra disabled-highlight and auto-navigation fields a
    /// custom selectable needs for gamepad menus.
    /// </summary>
    public interface ICustomSelectable : ICancelHandler {

        // These are the same fields Selectable has. If you create a dummy class for a joypad-specific version, you need to implement these too.
        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }
        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        // Must add these new field event for when cancel is pressed
        event UnityAction CancelEvent;
    }
}
