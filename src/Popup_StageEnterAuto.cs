/*
 * Auto-enter popup that counts down three seconds and then runs the caller's action before
 * closing. UIUpdate writes the player's repeat count over the client maximum, in red once the
 * count is above the maximum. StartAuto must receive a non-null action, because StartStage calls
 * it without a check. Closing early leaves Callback set, and the exit override then drops the
 * pending repeat data.
 */
using UnityEngine;
using System.Collections;

public class Popup_StageEnterAuto : PopupInstance<Popup_StageEnterAuto> 
{
    static Popup_StageEnterAuto()
    {
        _IsBg = true;
        _IsBgExit = true;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageEnterAuto";
    }

    public UILabel SecondLabel = null;
    public UILabel RepeatLabel = null;

    System.Action Callback = null;
    int WaitMaxTime = 3;

    protected override void onInit()
    {
        base.onInit();
        IsEnableExit = false;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        Color LabelColor = MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount > SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount ? Color.red : Color.white;
        RepeatLabel.text = CommonNew.StrBuilder.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(LabelColor), MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount, SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount).ToString();
    }

    public void StartAuto(System.Action _Callback)
    {
        Callback = _Callback;
        StartCoroutine(SecondRoutine());
    }

    IEnumerator SecondRoutine()
    {
        float StartWaitTime = Time.realtimeSinceStartup;
        while (true)
        {
            float TimeGap = Time.realtimeSinceStartup - StartWaitTime;
            // CeilToInt rounds elapsed time up: 0.4 s elapsed gives 3 − 1 = 2, and Max keeps the
            // value from going below 0.
            int RemainWaitTime = Mathf.Max(0, WaitMaxTime - Mathf.CeilToInt(TimeGap));

            SecondLabel.text = RemainWaitTime.ToString();
            yield return new WaitForSeconds(0.5f);

            // The break test uses the gap measured before the wait, so the stage starts about half
            // a second after the three seconds have passed.
            if (TimeGap >= WaitMaxTime) break;
        }

        StartStage();
    }

    void StartStage()
    {
        Callback();
        // Callback is cleared before the exit so that onClickExit sees null and keeps
        // StageRepeatData.
        Callback = null;

        onClickExit();
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        // A non-null Callback means the popup closed before the countdown finished.
        if (Callback != null)
        {
            SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
        }
    }
}
