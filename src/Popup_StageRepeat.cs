/*
 * Popup for choosing stage repeat goals. UIUpdate turns every check off; Start builds a
 * StageRepeat from the checks, passes it to the action set by setCallback, then closes. Cancel
 * closes without calling the action.
 */
using UnityEngine;

public class Popup_StageRepeat : PopupInstance<Popup_StageRepeat>
{
	public BtnCheck[] RepeatCheckArray = null;
    public UIButton StartBtn = null;
    public UIButton CancelBtn = null;

    static Popup_StageRepeat()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageRepeat";
    }

    System.Action<StageRepeat> Callback = null;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate Start = new EventDelegate();
        // Both handlers are bound by method-name strings, so renaming onClickStart or onClickExit
        // breaks this button wiring.
        Start.Set(this, "onClickStart");
        StartBtn.onClick.Add(Start);

        EventDelegate Cancel = new EventDelegate();
        Cancel.Set(this, "onClickExit");
        CancelBtn.onClick.Add(Cancel);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        
        for(int Index = 0; Index < RepeatCheckArray.Length; ++Index)
        {
            RepeatCheckArray[Index].IsEnable = false;
        }
    }

    public void setCallback(System.Action<StageRepeat> _Callback)
    {
        Callback = _Callback;
    }

    void onClickStart()
    {
        StageRepeat repeat = new StageRepeat();

        for(int Index = 0; Index < RepeatCheckArray.Length; ++Index)
        {
            // The array index is cast to the goal enum, so the checks must follow
            // ENUM_REPEAT_GOAL_TYPE order: element 0 maps to the enum value 0.
            repeat.PushGoal((StageRepeat.ENUM_REPEAT_GOAL_TYPE)Index, RepeatCheckArray[Index].IsEnable);
        }

        if (Callback != null)
        {
            Callback(repeat);
        }

        onClickExit();
    }

    protected override void onClickExit()
    {
        base.onClickExit();
        // The callback is cleared on every close, so a later open without setCallback does not
        // reuse the old action.
        Callback = null;
    }
}
