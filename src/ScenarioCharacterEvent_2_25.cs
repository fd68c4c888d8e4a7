/*
 * Drives the scripted cutscene for chapter 2, stage 25. The static EventFunc checks each talk step
 * and passes it to the ScenarioCharacterBasic popup. The instance overrides set up the scene and
 * play each step. StartEvent places seven characters for "play" and hides characters 6 and 7 by
 * zeroing their alpha, so later steps can reveal them. ScenarioEventExecute runs one talk step as
 * a coroutine, chaining timed camera moves, effects and captions before calling back into the
 * ScenarioManager's last executed maker. Step 8 starts a Spine summon animation whose "actFinish"
 * event calls Event2GiantSummon, which starts Event32GiantSummonRator to finish that step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 시나리오 이벤트 프로세서
/// </summary>
public class ScenarioCharacterEvent_2_25 : ScenarioCharacterEvent
{
    #region Event
    /// <summary>
    /// The static constructor runs once, before EventFunc or any other static member of this class
    /// is first used, so the prefab path is set before EventFunc calls Show or Popup. Because
    /// _PopupName is a static of PopupInstance&lt;ScenarioCharacterBasic&gt;, any other class that
    /// writes it later replaces this path, and this constructor does not run again to restore it.
    /// </summary>
    static ScenarioCharacterEvent_2_25()
    {
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_25";
    }

    /// <summary>
    /// 초기화
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// 캐릭터 이벤트 처리
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        // 챕터, 스테이지 정보
        const int mainNo = 2;
        const int subNo = 25;

        // Starts true and is cleared by every branch that does not match a known step, so the
        // caller gets false for an unhandled pair. For example, (4, "finish") returns false and
        // opens nothing.
        bool success = true;
        switch (talkCount)
        {
            // 시나리오 플레이 알림
            case 0:
                // Step 0 accepts only "play"; any other string is rejected.
                switch (strEventInfo)
                {
                    case "play":
                        {
                            PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                        }
                        break;
                    default:
                        success = false;
                        break;
                }
                break;

            case 1:
            case 4:
            case 5:
            case 8:
                // Steps 1, 4, 5 and 8 accept only "talk", and they forward an empty string rather
                // than the received "talk".
                switch (strEventInfo)
                {
                    case "talk":
                        {
                            PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                        }
                        break;
                    default:
                        success = false;
                        break;
                }
                break;

            case 9:
                // Step 9 is the only step with two valid strings, and it forwards "talk" or
                // "finish" unchanged.
                switch ( strEventInfo )
                {
                    case "talk":
                        {
                            PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
                        }
                        break;
                    case "finish":
                        {
                            PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
                        }
                        break;
                    default:
                        success = false;
                        break;
                }
                break;

            // Any other talk number, such as 2, 3, 6 or 7, is not handled and returns false.
            default:
                success = false;
                break;
        }

        return success;
    }
    #endregion Event

    #region Scenario Main Script
    // 시나리오 시작
    protected override void StartEvent()
    {
        // Only the "play" event prepares the scene; any other value goes straight to the base
        // start.
        switch (scEventInfo)
        {
            case "play":
                // 배경 정보 입력
                ReadyBg("StageBg2_1_Maker");

                // 단체 사진 준비 (이름, 캐릭터ID, 위치번호, 방향)
                ReadySpineAdd(1, 4, 1);
                ReadySpineAdd(2, 5, 2);
                ReadySpineAdd(3, 2104, 3);
                ReadySpineAdd(4, 1303, 1);
                ReadySpineAdd(5, 2208, 2);
                ReadySpineAdd(6, 902, 3);
                // Character 7 is registered but not moved here. It stays hidden until
                // Event2GiantSummon sets its position and alpha.
                ReadySpineAdd(7, 901, 3);

                // 캐릭터 이동 실시
                SetTargetPosition(GetCharacterData(1), new Vector3(-300, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2), new Vector3(-400, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(3), new Vector3(-500, -150, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(4), new Vector3(-500, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(5), new Vector3(250, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(6), new Vector3(400, 0, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
                // Characters 6 and 7 are scaled 1.3 times; the negative x scale on character 7
                // mirrors it horizontally.
                GetCharacterData(6).commonCached.cachedTransform.localScale = new Vector3(1.3f, 1.3f, 1);
                GetCharacterData(7).commonCached.cachedTransform.localScale = new Vector3(-1.3f, 1.3f, 1);

                // Zero alpha keeps 6 and 7 invisible from the start. Step 4 restores character 6,
                // and the "actFinish" Spine event restores character 7.
                GetCharacterData(6).spineSkeleton.SpineColor = new Color(1, 1, 1, 0);
                GetCharacterData(7).spineSkeleton.SpineColor = new Color(1, 1, 1, 0);

                // Character 5 starts in the "dead" animation and keeps it until step 4 plays
                // "scenario_1".
                GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
                break;
        }

        // The base start runs only after the background and characters are prepared.
        base.StartEvent();
    }

    /// <summary>
    /// Plays one talk step as a coroutine. Each handled branch ends in CheckScenarioRator,
    /// SetClickNext or SetScenarioFinish, except step 8, which leaves its completion to the Spine
    /// event handler.
    /// </summary>
    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;

            case 1:
                // Step 1 holds for 2 seconds before asking the manager to continue.
                yield return new WaitForSeconds(2);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;

            case 4:
                // Step 4 calls SetScenarioViewControl(false, false) here, and step 5 calls it with
                // true at its end, so steps 4 and 5 run as one block.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                GetCharacterData(5).SetAnimation("scenario_1", 1, "idle_battle", true);
                yield return new WaitForSeconds(1.5f);

                GameObject effect = null;
                string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                effect = Resources.Load(eyeEffect) as GameObject;
                // The particle is parented to character 5's GameObject, so its local position
                // (-20, 145) is relative to that character.
                effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
                ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
                eyeParticle.cachedTransform.localScale = new Vector3(1, 1, 1);
                eyeParticle.cachedTransform.localPosition = new Vector3(-20, 145, 0);
                // A sorting order one above character 5's renderer draws the effect in front of
                // that character.
                eyeParticle.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

                // 배경화면 이펙트
                ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas", "white");
                // A white sprite is tinted red, doubled in scale and faded from alpha 0 up to 1,
                // washing the background red.
                targetBg.ThisSprite.alpha = 0;
                targetBg.ThisSprite.color = Color.red;
                targetBg.cachedTransform.localScale *= 2;
                targetBg.cachedTransform.localPosition = new Vector3(0, 0);
                targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut,
                    targetBg.ThisWiget, 0.6f, 0, 1);

                // 스파인 이동
                GetCharacterData(6).commonCached.cachedTransform.localPosition = new Vector3(550, -200, 0);
                // Character 6 is moved to (550, -200) and starts "start_motion". It becomes
                // visible 0.2 seconds later, when its alpha is set back to 1.
                GetCharacterData(6).SetAnimation("start_motion", 1, "idle_battle", true);
                yield return new WaitForSeconds(0.2f);
                GetCharacterData(6).spineSkeleton.SpineColor = new Color(1, 1, 1, 1);

                // The camera zooms in and moves toward (600, 100), near character 6, then shakes.
                SetViewZoom(ScenarioEaseType.easeIn, 1.3f, 0.3f);
                SetViewMoveTo(new Vector3(600, 100, 0), 0.5f, ScenarioEaseType.easeIn);
                yield return new WaitForSeconds(1);

                SetShake(2, 20, true);

                yield return new WaitForSeconds(1.5f);

                // The zoom goes back to 1 while the view moves back to the origin.
                SetViewZoom(ScenarioEaseType.easeIn, 1f, 1.3f);
                SetViewMoveTo(new Vector3(0, 0, 0), 1.3f, ScenarioEaseType.easeIn);

                yield return new WaitForSeconds(2);

                // The caption text comes from the last executed maker's textComment, so it depends
                // on the data of the current talk step.
                string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center);
                labelObj.ThisLabel.color = Giant2Color;
                labelObj.ThisWiget.width = 1000;
                labelObj.ThisWiget.height = 300;
                // Alpha starts at 0 so that the ActionAlpha call below fades the caption in.
                labelObj.ThisWiget.alpha = 0.0f;
                labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                labelObj.ThisLabel.effectColor = Color.black;
                labelObj.cachedTransform.localPosition = new Vector3(0, 80);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1, 0, 0.5f);

                // The caption holds for 2 seconds before fading out. From the start of step 4 to
                // SetClickNext is 1.5 + 0.2 + 1 + 1.5 + 2 + 2 = 8.2 seconds.
                yield return new WaitForSeconds(2);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0, 0, 2.5f);
                // Called right after the fade-out starts, without waiting for it to finish.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
                break;

            case 5:
                // Step 5 centers its caption at (0, 0), unlike the (0, 80) captions of steps 4 and
                // 9.
                string content = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                ScenarioEffectObj labelObj_3 = GetAbleLabel(content, NGUIText.Alignment.Center);
                labelObj_3.ThisLabel.color = Giant2Color;
                labelObj_3.ThisWiget.width = 1000;
                labelObj_3.ThisWiget.height = 300;
                labelObj_3.ThisWiget.alpha = 0.0f;
                labelObj_3.ThisLabel.effectStyle = UILabel.Effect.Outline;
                labelObj_3.ThisLabel.effectColor = Color.black;
                labelObj_3.cachedTransform.localPosition = new Vector3(0, 0);
                labelObj_3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj_3.ThisWiget, 1, 0, 0.5f);

                yield return new WaitForSeconds(3);
                labelObj_3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj_3.ThisWiget, 0, 0, 2.5f);
                
                // After 3 seconds of display plus 1 more, SetClickNext and the view-control call
                // with true run 4 seconds into the step, closing the block opened in step 4.
                yield return new WaitForSeconds(1);
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;

            case 8:
                // Step 8 disables view control again. Unlike the other branches, it neither waits
                // nor calls SetClickNext itself.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                string spineAniBody = "SpineAni/SkeletonBody";
                // The Spine body is parented to this event object rather than to a character.
                GameObject giantSummonObj = NGUITools.AddChild(this.cachedGameObject, Resources.Load(spineAniBody) as GameObject);

                SkeletonAnimation giantSummonSkeleton = giantSummonObj.GetComponent<SkeletonAnimation>();

                // Formats index 1 into the effect name, giving "GiantSummonEffect_GiantFace_1".
                string strGiantEffect = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", 1).ToString();

                SingleInstance<SpineManager>.Instance.ChangeSpine(giantSummonSkeleton, strGiantEffect,
                    "GiantSummonSkeletonData", "play");

                giantSummonSkeleton.state.SetAnimation(0, "play", false);
                giantSummonSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1);

                giantSummonSkeleton.cachedTransform.localPosition = new Vector3(0, 0);
                // Sorting 100 above the popup manager's current depth places the summon over the
                // popup's contents.
                giantSummonSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
                giantSummonSkeleton.timeScaleRate = 0.6f;
                // From here on, Event2GiantSummon runs for each Spine event this animation fires.
                // Only "actFinish" is acted on, and it drives the rest of step 8.
                giantSummonSkeleton.state.Event += Event2GiantSummon;

                SpineSoundEvent spineSound = giantSummonObj.AddComponent<SpineSoundEvent>();

                spineSound.SetSpineSoundEvent(giantSummonSkeleton, "Sound_GamePlay_GiantSummonFace_1");

                // 배경화면 이펙트
                ScenarioEffectObj targetBg_2 = GetAbleSprite("ColorBg1Atlas", "white", true, -1, 1);
                // A fully opaque black sprite, sorted one below the summon skeleton, darkens
                // everything behind the summon.
                targetBg_2.ThisSprite.alpha = 1;
                targetBg_2.thisPanel.sortingOrder = giantSummonSkeleton.cachedRenderer.sortingOrder - 1;
                targetBg_2.ThisSprite.color = Color.black;
                targetBg_2.cachedTransform.localScale *= 2;
                targetBg_2.cachedTransform.localPosition = new Vector3(0, 0);
                break;

            case 9:
                switch (strEventInfo)
                {
                    case "talk":
                        // The "talk" event recenters the view over 1 second before showing the
                        // caption, which holds 2 seconds before fading.
                        SetViewMoveTo(new Vector3(0, 0, 0), 1, ScenarioEaseType.easeIn);
                        yield return new WaitForSeconds(1);

                        string strComment_2 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                        ScenarioEffectObj labelObj_2 = GetAbleLabel(strComment_2, NGUIText.Alignment.Center);
                        labelObj_2.ThisLabel.color = Giant2Color;
                        labelObj_2.ThisWiget.width = 1000;
                        labelObj_2.ThisWiget.height = 300;
                        labelObj_2.ThisWiget.alpha = 0.0f;
                        labelObj_2.ThisLabel.effectStyle = UILabel.Effect.Outline;
                        labelObj_2.ThisLabel.effectColor = Color.black;
                        labelObj_2.cachedTransform.localPosition = new Vector3(0, 80);
                        labelObj_2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj_2.ThisWiget, 1, 0, 0.5f);

                        yield return new WaitForSeconds(2);
                        labelObj_2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj_2.ThisWiget, 0, 0, 2.5f);
                        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
                        break;
                    case "finish":
                        // The "finish" event waits 2.5 seconds, then ends the scenario.
                        yield return new WaitForSeconds(2.5f);
                        SetScenarioFinish();
                        break;
                }
                break;
        }

        // Runs after every talk step, including numbers this switch does not handle.
        SetOrderInfos();

        yield return null;
    }

    /// <summary>
    /// Receives Spine events from the summon skeleton created in step 8, matching the event's
    /// ToString() value against "actFinish".
    /// </summary>
    public void Event2GiantSummon(Spine.AnimationState state,int trackIndex,Spine.Event e)
    {
        string trackEntryAniName = state.GetCurrent(trackIndex).animation.name;
        string trackEevntName = e.ToString();

        switch (trackEevntName)
        {
            // On "actFinish", the camera zooms toward (-600, -100) and character 7 appears at
            // (-700, -250) with full alpha. The screen then shakes, the object under tag 1 fades
            // to 0, and a coroutine continues the sequence.
            case "actFinish":
                SetViewZoom(ScenarioEaseType.easeIn, 1.5f, 0.5f);
                SetViewMoveTo(new Vector3(-600, -100, 0), 0.5f, ScenarioEaseType.easeIn);
                GetCharacterData(7).SetAnimation("start_motion", 1, "idle_battle", true);
                GetCharacterData(7).spineSkeleton.cachedTransform.localPosition = new Vector3(-700, -250, 0);
                GetCharacterData(7).spineSkeleton.SpineColor = new Color(1, 1, 1, 1);

                SetShake(3, 20, true);
                GetUsedObjectTag(1).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObjectTag(1).ThisWiget, 0, 0, 1);
                // StartCoroutine with a string looks the method up by name. Renaming
                // Event32GiantSummonRator without updating this string stops the sequence from
                // running.
                StartCoroutine("Event32GiantSummonRator");
                break;
        }
    }

    /// <summary>
    /// Finishes step 8 after the "actFinish" event: character 7 plays "skill", "action1" and
    /// "action2", a white flash fills the screen, and a caption appears. SetClickNext runs 1 + 3 +
    /// 2 + 1 + 1 + 1.5 + 0.5 + 2 + 2 = 14 seconds after the event.
    /// </summary>
    IEnumerator Event32GiantSummonRator()
    {
        yield return new WaitForSeconds(1);

        SetViewZoom(ScenarioEaseType.easeIn, 1f, 1f);
        SetViewMoveTo(new Vector3(-300, 0, 0), 1f, ScenarioEaseType.easeIn);
        GetCharacterData(7).SetAnimation("skill", 1, "idle_battle", true);

        yield return new WaitForSeconds(3);

        SetViewMoveTo(new Vector3(-100, 0, 0), 1f, ScenarioEaseType.easeIn);
        GetCharacterData(7).SetAnimation("action1", 1, "idle_battle", true);

        yield return new WaitForSeconds(2);

        GetCharacterData(7).SetAnimation("action2", 1, "idle_battle", true);

        yield return new WaitForSeconds(1);

        // Halving the custom time scale slows character 7's "action2" animation.
        GetCharacterData(7).spineSkeleton.customTimeScale = 0.5f;

        yield return new WaitForSeconds(1);

        // 배경화면 이펙트
        ScenarioEffectObj targetBg_1 = GetAbleSprite("ColorBg1Atlas", "white", true, 10, 1);
        // A white sprite fades from 0 to 1 during the wait that follows, whiting out the screen.
        targetBg_1.ThisSprite.color = Color.white;
        targetBg_1.ThisSprite.alpha = 0f;
        targetBg_1.cachedTransform.localScale *= 2;
        targetBg_1.cachedTransform.localPosition = new Vector3(0, 0);
        targetBg_1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, targetBg_1.ThisWiget, 1, 0, 1.5f);

        yield return new WaitForSeconds(1.5f);

        // A 0.1 second move recenters the view while the screen is white.
        SetViewMoveTo(new Vector3(0, 0, 0), 0.1f, ScenarioEaseType.easeIn);
        
        yield return new WaitForSeconds(0.5f);

        // The caption reads textComment from whichever maker is the last executed one when the
        // coroutine reaches this line.
        string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
        ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center);
        labelObj.ThisLabel.color = Giant2Color;
        labelObj.ThisWiget.width = 1000;
        labelObj.ThisWiget.height = 300;
        labelObj.ThisWiget.alpha = 0.0f;
        labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
        labelObj.ThisLabel.effectColor = Color.black;
        labelObj.cachedTransform.localPosition = new Vector3(0, 80);
        labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1, 0, 0.5f);

        yield return new WaitForSeconds(2);
        labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0, 0, 2.5f);

        yield return new WaitForSeconds(2);
        // Only here does step 8 call SetClickNext, 2 seconds after the caption fade-out starts.
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
    }

    #endregion Scenario Main Script
}
