/*
 * Guide popup whose only behavior is closing: the cancel button is wired by name to onClickExit,
 * and because _IsBgExit is false, tapping the background does not close it.
 */
using UnityEngine;
using SimpleJSON;

public class Popup_StageRepeatGuide : PopupInstance<Popup_StageRepeatGuide>
{
    public UIButton CancelButton = null;

    static Popup_StageRepeatGuide()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageRepeatGuide";
    }

    protected override void onInit()
    {
        base.onInit();

        EventDelegate CancelExit = new EventDelegate();
        CancelExit.Set(this, "onClickExit");
        CancelButton.onClick.Add(CancelExit);
    }
}
