/*
 * Shows the tooltip for one stage-clear star condition. The widget on the same object is cached at
 * init, and each tooltip event looks up the text for the configured star and passes it to the
 * shared info tooltip anchored on that widget.
 */
using System;
using UnityEngine;

public class StageClearStarTooltip : Common_Init {
    public enum ENUM_TOOLTIP_TYPE {
        NONE,
        STAR1,
        STAR2,
        STAR3,
    };

    UIWidget container;
    public ENUM_TOOLTIP_TYPE Type;

    protected override void onInit()
    {
        base.onInit();

        container = GetComponent<UIWidget>();
    }

    private void OnTooltip(bool show)
    {
        // NONE leaves the text null, so the tooltip is still shown or hidden but gets no
        // description.
        string strDesc = null;
        switch (Type) {
        case ENUM_TOOLTIP_TYPE.STAR1:
            strDesc = SingleInstance<StringManager>.Instance.getString("StageStarTooltip1");
            break;
        case ENUM_TOOLTIP_TYPE.STAR2:
            strDesc = SingleInstance<StringManager>.Instance.getString("StageStarTooltip2");
            break;
        case ENUM_TOOLTIP_TYPE.STAR3:
            strDesc = SingleInstance<StringManager>.Instance.getString("StageStarTooltip3");
            break;
        }
        
        var popup = Tooltip<Popup_InfoTooltip>.Show (show, container);
        // Show can return null, so the text is set only when a popup instance comes back.
        if(popup != null) {
            popup.setToolTip(strDesc);
        }
    }
}
