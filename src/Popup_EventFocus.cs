/*
 * Event focus popup that blocks touches and shows a background that does not close it.
 */
using UnityEngine;

public class Popup_EventFocus : Popup_EventFocusParent<Popup_EventFocus>
{
    static Popup_EventFocus()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_EventFocus";
    }
}
