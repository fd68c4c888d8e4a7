/*
 * Text tooltip that neither blocks touches nor shows a background overlay and is positioned
 * vertically; setToolTip sizes its background to the label plus 40 units per dimension, then
 * repositions it.
 */
using UnityEngine;

public class Popup_InfoTooltip : Tooltip<Popup_InfoTooltip> {

    static Popup_InfoTooltip() {
        _IsPreventTouch = false;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_InfoTooltip";
        _PosType = ENUM_POSITION_TYPE.VERTICAL;
    }

    UILabel TextLabel;


    protected override void onInit () {
        base.onInit ();
        TextLabel = GetComponentInChildren<UILabel> ();
    }

    public void setToolTip(string Comment) {
        TextLabel.text = Comment;
        BgWidget.width = TextLabel.width + 40;
        BgWidget.height = TextLabel.height + 40;

        Reposition();
    }
}
