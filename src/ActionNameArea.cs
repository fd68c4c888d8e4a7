/*
 * Shows action names in two alternating slots. Each call fills the current slot with a thumbnail,
 * a name and an optional buff background, slides it in from the side, and pushes the previous slot
 * upward before the two are swapped. Each slot then fades out through its own named coroutine. If
 * the slot is reused first, that fade is stopped and the slot is reset to full alpha.
 * ActionNameInfo holds one slot's widgets and its movement component.
 */
using UnityEngine;
using System.Collections;

public class ActionNameArea : Common_Cached
{
    public bool isAliance;
    public ActionNameInfo ActionNameInfo1;
    public ActionNameInfo ActionNameInfo2;

    private UIWidget[] ActionName1Wigets;
    private UIWidget[] ActionName2Wigets;

    /// <summary>
    /// NowActionInfo is filled by the next SetActionName call, and NextActionInfo is the slot shown
    /// previously; ChangeNextObj swaps them.
    /// </summary>
    private ActionNameInfo NowActionInfo;
    private ActionNameInfo NextActionInfo;

    /// <summary>
    /// Decremented by one each time a fade-out coroutine completes.
    /// </summary>
    private int nowUseCount;

    private Common_Action commonActionMove;

    private void Start()
    {
        commonActionMove = NGUITools.AddMissingComponent<Common_Action>(cachedGameObject);
        ActionName1Wigets = ActionNameInfo1.GetComponentsInChildren<UIWidget>();
        ActionName2Wigets = ActionNameInfo2.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < ActionName1Wigets.Length; i++)
        {
            ActionName1Wigets[i].alpha = 0;
        }
        for (int i = 0; i < ActionName2Wigets.Length; i++)
        {
            ActionName2Wigets[i].alpha = 0;
        }

        NowActionInfo = ActionNameInfo1;
        NextActionInfo = ActionNameInfo2;
    }

    /// <summary>
    /// Stops any iTween on the object. When isAlphaClear is set, it also cancels that slot's
    /// pending fade and shows its widgets at full alpha. Slots are matched by GameObject name, so
    /// any other name resets no fade and no alpha.
    /// </summary>
    private void initStatus(GameObject targetObj, bool isAlphaClear = false)
    {
        iTween.Stop(targetObj);
        if (isAlphaClear)
        {
            switch (targetObj.name)
            {
                case "ActionName1":
                    StopCoroutine("FadeOutAction1");
                    for (int i = 0; i < ActionName1Wigets.Length; i++)
                    {
                        ActionName1Wigets[i].alpha = 1;
                    }
                    break;
                case "ActionName2":
                    StopCoroutine("FadeOutAction2");
                    for (int i = 0; i < ActionName2Wigets.Length; i++)
                    {
                        ActionName2Wigets[i].alpha = 1;
                    }
                    break;
            }
        }
    }

    private void ChangeNextObj()
    {
        // This is a reference comparison: anything other than slot 1 falls to the else branch and
        // makes slot 1 current.
        if (NowActionInfo == ActionNameInfo1)
        {
            NowActionInfo = ActionNameInfo2;
            NextActionInfo = ActionNameInfo1;
        }
        else
        {
            NowActionInfo = ActionNameInfo1;
            NextActionInfo = ActionNameInfo2;
        }
    }

    public void SetActionName(Ability targetAbility, string actionName, int buffKind = 0)
    {
        var targetThumb = NowActionInfo.nowThumb;
        var targetLabel = NowActionInfo.nowLabel;
        var targetNameBg = NowActionInfo.nameBgSprite;
        var targetFormBg = NowActionInfo.buffBgSprite;

        SingleInstance<GameManager>.Instance.setThumImage(targetThumb, targetAbility, false);
        targetLabel.text = actionName;

        // Background widths follow the label: a 100-wide label gives a 140-wide name background
        // and a 180-wide buff background.
        targetNameBg.width = targetLabel.width + 40;
        targetFormBg.width = targetNameBg.width + 40;

        // Buff kind 0, or any value other than 1 or 2, leaves the buff background hidden.
        targetFormBg.enabled = false;
        switch (buffKind)
        {
            case 1:
                targetFormBg.enabled = true;
                targetFormBg.color = new Color(0.98039215686274509803921568627451f, 0.92941176470588235294117647058824f, 0.49019607843137254901960784313725f);
                break;
            case 2:
                targetFormBg.enabled = true;
                targetFormBg.color = new Color(0.50196078431372549019607843137255f, 0.2549019607843137254901960784314f, 0.85098039215686274509803921568627f);
                break;
        }

        targetLabel.color = new Color(1f, 1f, 1f);

        Vector3 vec3PosInfo;
        // Alliance names start 250 units toward negative x and others 250 units toward positive x,
        // so the two sides enter from opposite directions.
        if (isAliance)
        {
            vec3PosInfo = new Vector3(-250, 0, 0);
        }
        else
        {
            vec3PosInfo = new Vector3(250, 0, 0);
        }

        // The reset must come before the new fade starts; otherwise a fade still running from the
        // slot's last use would keep lowering alpha and hide the new name early.
        initStatus(NowActionInfo.cachedGameObject, true);

        NowActionInfo.cachedTransform.localPosition = vec3PosInfo;
        NowActionInfo.commonAction.ActionMove(ActionKind.move
                                    , ActionType.actionTo
                                    , ActionEaseType.easeOut
                                    , NowActionInfo
                                    , new Vector3(0, 0, 0)
                                    , 0
                                    , 0.3f
                                    , null
                                    , true
                                    , true
                                    , 1
            );

        // Order matters: fade the current slot, lift the previous slot to y 70, then swap so the
        // next call writes into the slot that was lifted.
        setOutRutine(NowActionInfo.cachedGameObject);
        moveToUp(NextActionInfo);
        ChangeNextObj();
    }

    private void setOutRutine(GameObject targetObj)
    {
        switch (targetObj.name)
        {
            case "ActionName1":
                StartCoroutine("FadeOutAction1");
                break;
            case "ActionName2":
                StartCoroutine("FadeOutAction2");
                break;
        }
    }

    private void moveToUp(ActionNameInfo target)
    {
        target.commonAction.ActionMove(ActionKind.move
                                    , ActionType.actionTo
                                    , ActionEaseType.easeOut
                                    , target
                                    , new Vector3(0, 70, 0)
                                    , 0
                                    , 0.3f
                                    , null
                                    , true
                                    , true
                                    , 1
        );
    }

    /// <summary>
    /// The wait runs in scaled time. After it, timer counts seconds and Lerp clamps it, so alpha
    /// drops linearly from 1 to 0 over about one second (for example, 0.5 at half a second). The
    /// loop ends once alpha reaches 0.
    /// </summary>
    private IEnumerator FadeOutAction1()
    {
        yield return new WaitForSeconds(1.2f);

        UIWidget[] wigetList = ActionName1Wigets;
        float startVal = 1f;
        float endVal = 0f;
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            var toAmount = Mathf.Lerp(startVal, endVal, timer);

            for (int i = 0; i < wigetList.Length; i++)
            {
                wigetList[i].alpha = toAmount;
            }

            if (toAmount <= endVal)
            {
                nowUseCount--;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Same fade as FadeOutAction1 but for slot 2, after a 1.5-second wait.
    /// </summary>
    private IEnumerator FadeOutAction2()
    {
        yield return new WaitForSeconds(1.5f);

        UIWidget[] wigetList = ActionName2Wigets;
        float startVal = 1f;
        float endVal = 0f;
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            var toAmount = Mathf.Lerp(startVal, endVal, timer);

            for (int i = 0; i < wigetList.Length; i++)
            {
                wigetList[i].alpha = toAmount;
            }

            if (toAmount <= endVal)
            {
                nowUseCount--;
                break;
            }
            yield return null;
        }
    }
}


/// <summary>
/// Holds one slot's thumbnail, label and background sprites; Awake adds or finds the Common_Action
/// that ActionNameArea uses to move the slot.
/// </summary>
public class ActionNameInfo : Common_Cached
{
    public UISprite nowThumb;
    public UILabel nowLabel;
    public UISprite nameBgSprite;
    public UISprite buffBgSprite;

    public Common_Action commonAction;

    private void Awake()
    {
        commonAction = NGUITools.AddMissingComponent<Common_Action>(cachedGameObject);
    }
}
