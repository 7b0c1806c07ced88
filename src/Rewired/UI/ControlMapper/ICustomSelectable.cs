/*
 * Describes a selectable UI element that also handles cancel input: it raises a cancel event and
 * exposes the sprite, color and trigger name for a disabled-but-highlighted state, plus
 * per-direction auto-navigation switches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper {
    public interface ICustomSelectable : ICancelHandler {

        event UnityAction CancelEvent;

        Sprite disabledHighlightedSprite { get; set; }

        Color disabledHighlightedColor { get; set; }

        string disabledHighlightedTrigger { get; set; }

        bool autoNavUp { get; set; }

        bool autoNavDown { get; set; }

        bool autoNavLeft { get; set; }

        bool autoNavRight { get; set; }

    }
}
