/*
 * Runs story event 1-13 as a series of timed steps keyed by talk count. The static EventFunc
 * checks whether a talk count and event string pair has a step here. If it does, it opens the
 * ScenarioCharacterBasic popup with either play or talk setup. StartEvent builds the stage for
 * "play" with sixteen spine characters, and the ScenarioEventExecute coroutine animates each step.
 * Later steps address those characters by the slot numbers given in StartEvent, and step 12 relies
 * on the boss particle that StartEvent attaches to slot 5. Every step calls ScenarioManager's
 * CheckScenarioRator, and step 19 ends the event with SetScenarioFinish.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// 1 - 13 스토리 이벤트
/// </summary>
public class ScenarioCharacterEvent_1_13 : ScenarioCharacterEvent
{
    /// <summary>
    /// Runs before the first use of any static member of this class, so the inherited _PopupName
    /// already holds this event's prefab path when EventFunc is first called.
    /// </summary>
    static ScenarioCharacterEvent_1_13()
    {
        ScenarioCharacterEvent_1_13._PopupName = @"Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_13";
    }
    #region Variables Declaration
    #endregion

    #region private Component Interface

    /// <summary>
    /// 컴포넌트를 초기화 합니다.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
    }
    #endregion

    #region 주요 함수

    /// <summary>
    /// 시작 시 초기화 합니다.
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
    }


    /// <summary>
    /// 이벤트 시작 조건을 정의 합니다.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        // Starts true and is cleared on every path that matches no step, so the result tells the
        // caller whether a popup was opened.
        bool bIsFunc = true;

        // The fixed numbers 1 and 13 identify this event and are passed unchanged to every setup
        // call below.
        int mainNo = 1;
        int subNo = 13;
        // Only talk counts 0, 7, 9, 12, 13 and 19 have steps. For example, EventFunc(9, "talk")
        // opens a popup and returns true, while EventFunc(8, "talk") opens nothing and returns
        // false.
        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // The opening step uses Show and SetScenarioPlayEvent and passes the event
                        // string through, while the talk steps below use Popup and
                        // SetScenarioTalkEvent with an empty string.
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Show();
                        event_1_13.SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);
                        break;
                    default:
                        // A known talk count paired with the wrong event string, such as (0,
                        // "talk"), also returns false without opening anything.
                        bIsFunc = false;
                        break;
                }
                break;
            // Talk steps 7, 9, 12, 13 and 19 share the same body. A new step needs its talk count
            // added here and a matching case in ScenarioEventExecute, or one side runs without the
            // other.
            case 7:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_13.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 9:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_13.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 12:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_13.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 13:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_13.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 19:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_13 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_13.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            default:
                bIsFunc = false;
                break;
        }

        return bIsFunc;
    }


    /// <summary>
    /// 이벤트를 시작 합니다.
    /// </summary>
    protected override void StartEvent()
    {
        // Only the "play" event builds the stage; any other value of scEventInfo goes straight to
        // base.StartEvent.
        switch (scEventInfo)
        {
            case "play":
                ReadyBg("StageBg1_2_Maker");
                // Registers sixteen spine characters under the numbers 1 to 16, the same numbers
                // later passed to GetCharacterData. The steps below treat slots 1 to 4 as one
                // group and slots 5 to 16 as the other.
                ReadySpineAdd(1, 4, 1, 0);
                ReadySpineAdd(2, 5, 2, 0);
                ReadySpineAdd(3, 1003, 3, 0);
                ReadySpineAdd(4, 1303, 3, 0);
                ReadySpineAdd(5, 1206, 1, 0);
                ReadySpineAdd(6, 1103, 2, 0);
                ReadySpineAdd(7, 1201, 3, 0);
                ReadySpineAdd(8, 1201, 3, 0);
                ReadySpineAdd(9, 1206, 2, 0);
                ReadySpineAdd(10, 1206, 2, 0);
                ReadySpineAdd(11, 1103, 1, 0);
                ReadySpineAdd(12, 1103, 2, 0);
                ReadySpineAdd(13, 1201, 3, 0);
                ReadySpineAdd(14, 1201, 3, 0);
                ReadySpineAdd(15, 1206, 2, 0);
                ReadySpineAdd(16, 1206, 1, 0);
                // Slots 1 to 4 each shift 100 units, alternately right and left, and each faces
                // the way it moves.
                SetTargetPosition(GetCharacterData(1), new Vector3(100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2), new Vector3(-100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(3), new Vector3(100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(4), new Vector3(-100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                // Slots 5 to 10 shift left and face right, and slots 11 to 16 shift right and face
                // left. Each shift is a random amount of roughly 450 to 550 units, so the spacing
                // differs on each run. For the positive range the integer overload gives 450 to
                // 549.
                int nMin = 450;
                int nMax = 550;
                SetTargetPosition(GetCharacterData(5), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(6), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(7), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(8), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(9), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(10), new Vector3(UnityEngine.Random.Range(-nMin, -nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(11), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(12), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(13), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(14), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(15), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(16), new Vector3(UnityEngine.Random.Range(nMin, nMax), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                // Slot 5 is singled out and enlarged 1.5 times; a scale of (1, 1, 1) becomes (1.5,
                // 1.5, 1.5).
                SkeletonAnimation spine = GetCharacterData(5).spineSkeleton;
                Vector3 scale = spine.cachedTransform.localScale;
                // Makes sure slot 5 carries a Common_Action; step 12 ensures the same component
                // again before scaling it.
                Common_Action commonAction = NGUITools.AddMissingComponent<Common_Action>(spine.cachedGameObject);
                spine.cachedTransform.localScale = scale * 1.5f;
                GameObject effect = null;
                string effectName = @"Prefabs/Particle/BossEffect_3";
                effect = Resources.Load(effectName) as GameObject;
                // NGUITools.AddChild instantiates the loaded prefab, so the child gets the name
                // "BossEffect_3(Clone)", which step 12 looks up with Transform.Find. Changing the
                // prefab here breaks that lookup.
                effect = NGUITools.AddChild(spine.cachedGameObject, effect);
                ParticleControl particleControl = effect.GetComponent<ParticleControl>();
                particleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                particleControl.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
                // The particle sits one sorting order below the slot 5 renderer, so the aura draws
                // behind the character, 100 units above its origin.
                particleControl.SetSortingOrder(spine.cachedRenderer.sortingOrder - 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                particleControl.ignoreTimeScale = true;
                break;
        }

        // Called only after the stage is built, so base.StartEvent runs with all sixteen
        // characters and their target positions already set.
        base.StartEvent();
    }
    #endregion

    #region Excute Event Code

    /// <summary>
    /// 이벤트를 실행 합니다.
    /// </summary>
    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        // Each case is one step of the event, reached with the same talk count that EventFunc
        // accepted. An unmatched talk count skips straight to SetOrderInfos.
        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // Waits one second before handing control back to ScenarioManager through
                        // CheckScenarioRator.
                        yield return new WaitForSeconds(1f);
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;
            case 7:
                // All twelve characters in slots 5 to 16 play "skill" and then "idle".
                GetCharacterData(5).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(6).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(7).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(8).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(9).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(10).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(11).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(12).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(13).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(14).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(15).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(16).SetAnimation("skill", 1, "idle", true);
                // The shake starts 1.5 seconds after the skill animations, and the step hands off
                // right after starting it, without waiting for it to end.
                yield return new WaitForSeconds(1.5f);
                SetShake(1f, 20, true);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
            case 9:
                // View control is switched off for the opening of this step and switched back on
                // right after the hand-off further down.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                yield return new WaitForSeconds(1f);
                // Timeline from the start of this step: slots 1 to 4 play "skill" at 1 s, shakes
                // start at 2.5 s and 4 s, slots 5 to 16 play "dead" with no follow-up animation at
                // 4 s, and the hand-off comes at 5.5 s.
                GetCharacterData(1).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(2).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
                GetCharacterData(4).SetAnimation("skill", 1, "idle", true);
                yield return new WaitForSeconds(1.5f);
                SetShake(1f, 30, true);
                yield return new WaitForSeconds(1.5f);
                SetShake(2f, 30, true);
                GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(6).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(7).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(8).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(9).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(10).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(11).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(12).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(13).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(14).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(15).SetAnimation("dead", 1, string.Empty, true);
                GetCharacterData(16).SetAnimation("dead", 1, string.Empty, true);
                yield return new WaitForSeconds(1.5f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                // The rest of this step keeps running after the hand-off. An image from
                // BoxItem13Atlas is parented to the box item sprite of ScenarioManager's
                // lastExecuteMaker, centered, one sorting order above its panel and sized to match
                // the sprite.
                ScenarioEffectObj targetImage = GetAbleSprite("BoxItem13Atlas", "image");
                targetImage.thisPanel.sortingOrder = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 1;
                targetImage.cachedTransform.parent = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedTransform;
                targetImage.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                targetImage.ThisWiget.width = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.width;
                targetImage.ThisWiget.height = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.height;
                // This is the same ActionAlpha call as in event 1-19, but with the value 0 where
                // that one uses 1, and without first setting the widget alpha to 0.
                targetImage.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetImage.ThisWiget, 0f, 1.5f, 2f, null, false);
                yield return new WaitForSeconds(2f);
                GameObject effect = null;
                // Two seconds after the alpha action starts, the Scenario_1_13_1 particle is
                // centered on the box item sprite. It is sorted 100 above the box panel, so it
                // draws over the image at panel order plus one.
                string bossparticle = @"Prefabs/Particle/Scenario_1_13_1";
                effect = Resources.Load(bossparticle) as GameObject;
                effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedGameObject, effect);
                ParticleControl bossParticleControl = effect.GetComponent<ParticleControl>();
                bossParticleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                bossParticleControl.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                bossParticleControl.SetSortingOrder(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                bossParticleControl.ignoreTimeScale = true;
                break;
            case 12:
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                yield return new WaitForSeconds(1f);
                // Depends on StartEvent having run "play": Transform.Find returns null if the
                // BossEffect_3 clone is not a child of slot 5, and the GetComponent call on that
                // result then throws.
                SkeletonAnimation targetSkeleton = GetCharacterData(5).spineSkeleton;
                Common_Action targetAction = NGUITools.AddMissingComponent<Common_Action>(targetSkeleton.cachedGameObject);
                // Scales slot 5 toward (-1, 1, 1), which drops the 1.5 times enlargement from
                // StartEvent and flips its x scale.
                targetAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(5).spineSkeleton, new Vector3(-1f, 1f, 1f), 0f, 1f, null, true, 1f);
                ParticleControl targetBossParticle = targetSkeleton.cachedTransform.Find("BossEffect_3(Clone)").GetComponent<ParticleControl>();
                // The aura is made transparent here and only deactivated two seconds later, once
                // slots 6 to 16 have had their fade.
                targetBossParticle.SetColor(true, new Color(1f, 1f, 1f, 0f));
                GetCharacterData(5).SetAnimation("idle", 0, "idle", true);
                // Slots 6 to 16 fade out, leaving slot 5 as the only one of its group that stays
                // and moves with slots 1 to 4.
                GetCharacterData(6).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(6).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(7).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(7).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(8).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(8).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(9).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(9).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(10).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(10).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(11).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(11).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(12).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(12).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(13).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(13).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(14).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(14).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(15).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(15).spineSkeleton, 0f, 0f, 2f, null, true);
                GetCharacterData(16).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(16).spineSkeleton, 0f, 0f, 2f, null, true);
                yield return new WaitForSeconds(2f);
                targetBossParticle.cachedGameObject.SetActive(false);
                // Each move keeps the character's current y and sets only x: slot 5 goes to -600
                // and slots 1 to 4 go to between -450 and -350, over 1.8 seconds. At the same time
                // the view pans to (-550, -150) and SetViewZoom gets 1.1 over 2 seconds.
                SetMoveTo(GetCharacterData(5), new Vector3(-600f, GetCharacterData(5).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(1), new Vector3(-400f, GetCharacterData(1).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(2), new Vector3(-350f, GetCharacterData(2).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(3), new Vector3(-370f, GetCharacterData(3).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(4), new Vector3(-450f, GetCharacterData(4).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true);
                SetViewMoveTo(new Vector3(-550f, -150f, 0f), 2f, ScenarioEaseType.easeInOut);
                SetViewZoom(ScenarioEaseType.easeInOut, 1.1f, 2f);
                // Hands off one second into the moves, before they finish, and then gives view
                // control back.
                yield return new WaitForSeconds(1f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;
            case 13:
                // Shakes the screen and turns slot 5 to face right, then hands off after 1.5
                // seconds.
                SetShake(1f, 30, true);
                SetSpineFaceTo(GetCharacterData(5).spineTransform, ScenarioFace.right);
                yield return new WaitForSeconds(1.5f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
            case 19:
                // The last step hands off first. It then sends slot 5 toward x = 1000 at 1.5 s and
                // slots 1 to 4 after it at 3 s, each move lasting 4 seconds. SetScenarioFinish is
                // called at 5 s, while those moves are still under way.
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                yield return new WaitForSeconds(1.5f);
                SetMoveTo(GetCharacterData(5), new Vector3(1000f, GetCharacterData(5).spineTransform.localPosition.y, 0f), 4f, ScenarioEaseType.linear, true);
                yield return new WaitForSeconds(1.5f);
                SetMoveTo(GetCharacterData(1), new Vector3(1000f, GetCharacterData(1).spineTransform.localPosition.y, 0f), 4f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(2), new Vector3(1000f, GetCharacterData(2).spineTransform.localPosition.y, 0f), 4f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(3), new Vector3(1000f, GetCharacterData(3).spineTransform.localPosition.y, 0f), 4f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(4), new Vector3(1000f, GetCharacterData(4).spineTransform.localPosition.y, 0f), 4f, ScenarioEaseType.linear, true);
                yield return new WaitForSeconds(2f);
                SetScenarioFinish();
                break;
        }
        // Runs after every step, including talk counts with no case, before the coroutine yields
        // one last frame.
        SetOrderInfos();
        yield return null;
    }
    #endregion
}
