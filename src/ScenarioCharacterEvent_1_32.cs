/*
 * Runs the scripted scene for main number 1 and sub number 32. The static EventFunc checks a talk
 * count and event string and forwards accepted pairs to the shared ScenarioCharacterBasic popup.
 * It returns false for pairs it does not handle. On "play", StartEvent loads the background and
 * places six spine characters. The ScenarioEventExecute coroutine then plays one sequence per talk
 * count. Case 9 spawns a summon skeleton whose "actFinish" event drives Event32GiantSummon and
 * then Event32GiantSummonRator. Control goes back to the scenario manager through
 * CheckScenarioRator, SetClickNext or SetScenarioFinish, and character slots 1 to 6 are read
 * through GetCharacterData across all of these methods.
 */
using System.Collections.Generic;
using System.Collections;
using Spine;
using UnityEngine;

public class ScenarioCharacterEvent_1_32 : ScenarioCharacterEvent
{
    private static Dictionary<string, int> targetRef0000 = null;
    private static Dictionary<string, int> targetRef1111 = null;
    private static Dictionary<string, int> targetRef2222 = null;
    private static Dictionary<string, int> targetRef3333 = null;
    private static Dictionary<string, int> targetRef4444 = null;
    private static Dictionary<string, int> targetRef5555 = null;
    private static Dictionary<string, int> targetRef6666 = null;

    public ScenarioCharacterEvent_1_32() : base()
    {
    }

    #region Static Part

    /// <summary>
    /// Runs once, before the first use of this type (including a call to the static EventFunc), so
    /// the prefab resource path is assigned before any popup for this scene is shown.
    /// </summary>
    static ScenarioCharacterEvent_1_32()
    {
        ScenarioCharacterEvent_1_32._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_32";
    }

    protected override void onInit()
    {
        base.onInit();
    }
    public override void OnStart()
    {
        base.OnStart();
    }



    /// <summary>
    /// Returns true only for pairs this scene handles, and passes the fixed numbers 1 and 32 along
    /// with each. For example, (0,"play") and (4,"talk") return true, (0,"talk") returns false,
    /// (5,"talk") returns false because 5 has no case, and (10,"end") returns false.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = 1;
        int subNo = 32;
        bool result = true;
        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // The opening step is the only one that goes through Show and passes false
                        // as the last argument; every later step goes through Popup.
                        PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);
                        break;
                    default:
                        result = false;
                        break;
                }
                break;
            // Talk counts 2, 3 and 5 are not listed, so they reach the outer default and return
            // false.
            case 1:
            case 4:
            case 6:
            case 7:
            case 8:
            case 9:
                switch (strEventInfo)
                {
                    case "talk":
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount);
                        break;
                    default:
                        result = false;
                        break;
                }
                break;
            case 10:
                switch (strEventInfo)
                {
                    case "talk":
                        // Only count 10 forwards the event string, so ScenarioEventExecute can
                        // tell "talk" from "finish".
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
                        break;
                    case "finish":
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
                        break;
                    default:
                        result = false;
                        break;
                }
                break;
            default:
                result = false;
                break;
        }
        return result;
    }
    #endregion

    /// <summary>
    /// Scene setup happens only for "play". base.StartEvent runs for every event info, after that
    /// setup.
    /// </summary>
    protected override void StartEvent()
    {
        switch (this.scEventInfo)
        {
            case "play":
                this.ReadyBg("StageBg1_1_Maker");
                // The first arguments 1 to 6 are the same numbers that GetCharacterData is given
                // below and in the later coroutines.
                this.ReadySpineAdd(1, 4, 1, 0);
                this.ReadySpineAdd(2, 5, 2, 0);
                this.ReadySpineAdd(3, 1003, 3, 0);
                this.ReadySpineAdd(4, 1303, 1, 0);
                this.ReadySpineAdd(5, 1208, 2, 0);
                this.ReadySpineAdd(6, 901, 1, 0);
                // Characters 1 to 4 stand on the left facing right, and character 5 stands at x
                // 250 facing left. Character 6 is parked at x -3000 until Event32GiantSummon moves
                // it to x -900.
                this.SetTargetPosition(GetCharacterData(1), new Vector3(-300, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                this.SetTargetPosition(GetCharacterData(2), new Vector3(-400, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                this.SetTargetPosition(GetCharacterData(3), new Vector3(-500, -150, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                this.SetTargetPosition(GetCharacterData(4), new Vector3(-500, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                this.SetTargetPosition(GetCharacterData(5), new Vector3(250, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
                this.SetTargetPosition(GetCharacterData(6), new Vector3(-3000, -300, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
                // Character 5 starts in its "dead" pose at 1.5 scale in x and y. Case 4 later sets
                // it to other animations.
                GetCharacterData(5).SetAnimation("dead");
                GetCharacterData(5).commonCached.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1f);
                break;
        }
        base.StartEvent();
    }

    protected override System.Collections.IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        // Every case falls through to SetOrderInfos after the switch. Talk count 0 with any string
        // other than "play", and counts with no case, do only that.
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
                // The string is ignored for count 1, and control returns after 2 seconds.
                yield return new WaitForSeconds(2f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;            
            case 4:

                // View control is switched off with false here and switched back on with true
                // after the sequence, so the sequence plays out before it is restored.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                // Character 5 plays "scenario_2" and then "skill", with "idle_battle" passed as
                // the follow-up. The waits add up to 3 + 1.5 + 1.5 = 6 seconds before control
                // returns, and characters 1 to 4 switch to "dead" 4.5 seconds in.
                GetCharacterData(5).SetAnimation("scenario_2", 1, "idle_battle");
                yield return new WaitForSeconds(3f);
                GetCharacterData(5).SetAnimation("skill", 1, "idle_battle");
                yield return new WaitForSeconds(1.5f);
                GetCharacterData(1).SetAnimation("dead");
                GetCharacterData(2).SetAnimation("dead");
                GetCharacterData(3).SetAnimation("dead");
                GetCharacterData(4).SetAnimation("dead");
                yield return new WaitForSeconds(1.5f);
                
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;
            case 6:
                
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                // timeScaleRate slows only character 5's skeleton to 0.3. The move keeps its
                // current y and changes only x, to -100.
                GetCharacterData(5).spineSkeleton.timeScaleRate = 0.3f;

                SetMoveTo(GetCharacterData(5), new Vector3(-100, GetCharacterData(5).spineTransform.localPosition.y, 0), 4f, ScenarioEaseType.linear);

                yield return new WaitForSeconds(1.5f);

                // Time.timeScale is global, so every WaitForSeconds until the reset below runs
                // 1/0.3 times longer in real time. For example, the 0.5 wait takes about 1.67 real
                // seconds. The fade loops use unscaled time, so each of them still takes 0.3 real
                // seconds.
                Time.timeScale = 0.3f;
                {
                    // One red-tinted white sprite at double scale is reused for all four flashes.
                    // It starts at alpha 0 so that nothing shows until the first loop.
                    ScenarioEffectObj targetBg = this.GetAbleSprite("ColorBg1Atlas", "white", true);
                    targetBg.ThisSprite.alpha = 0f;
                    targetBg.ThisSprite.color = Color.red;
                    targetBg.cachedTransform.localScale *= 2f;
                    {
                        // This timer is shared by all eight fade loops and is reset to 0 before
                        // each one.
                        float timer = 0f;
                        {
                            float duration = 0.3f;
                            // The zoom-in starts together with the fade-in, and the zoom back to 1
                            // starts with the fade-out, so each flash pairs with a punch-in.
                            SetViewZoom(ScenarioEaseType.easeInOut, 1.4f, 0.2f);

                            // Each loop adds real frame time and clamps it to the duration, so the
                            // last frame sets the exact end value. With 0.125 s frames, alpha goes
                            // 0.417, then 0.833, then clamps at 0.375 to 0.3 and gives 1 before
                            // the loop breaks.
                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(0f, 1f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }

                            SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);
                            timer = 0f;
                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(1f, 0f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }
                        }

                        // This runs under timeScale 0.3, so the pause lasts about 1.67 real
                        // seconds.
                        yield return new WaitForSeconds(.5f);

                        timer = 0f;
                        {
                            float duration = 0.3f;
                            // Each flash zooms 0.1 further than the last (1.4, 1.5, 1.6, 1.7) and
                            // moves the view further left (-120, -250, -350). The zoom returns to
                            // 1 after each flash, but the view move is not undone.
                            SetViewZoom(ScenarioEaseType.easeInOut, 1.5f, 0.2f);
                            SetViewMoveTo(new Vector3 (-120, 0, 0), 0.2f, ScenarioEaseType.easeInOut);

                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(0f, 1f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }

                            SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);
                            timer = 0f;
                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(1f, 0f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }
                        }

                        // About 1.33 real seconds at timeScale 0.3.
                        yield return new WaitForSeconds(.4f);

                        timer = 0f;
                        {
                            float duration = 0.3f;
                            SetViewZoom(ScenarioEaseType.easeInOut, 1.6f, 0.2f);
                            SetViewMoveTo(new Vector3(-250, 0, 0), 0.2f, ScenarioEaseType.easeInOut);

                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(0f, 1f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }

                            SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);
                            timer = 0f;
                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(1f, 0f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }
                        }

                        // About 1 real second at timeScale 0.3.
                        yield return new WaitForSeconds(.3f);

                        timer = 0f;
                        {
                            float duration = 0.3f;
                            SetViewZoom(ScenarioEaseType.easeInOut, 1.7f, 0.2f);
                            // The view ends at x -350, which is the x position case 7 uses for its
                            // sprites and labels.
                            SetViewMoveTo(new Vector3(-350, 0, 0), 0.2f, ScenarioEaseType.easeInOut);

                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(0f, 1f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }

                            SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);
                            timer = 0f;
                            while (true)
                            {
                                bool isFinish = false;
                                timer += Time.unscaledDeltaTime;
                                if (timer > duration)
                                {
                                    timer = duration;
                                    isFinish = true;
                                }
                                float perc = timer / duration;

                                float toValue = Mathf.Lerp(1f, 0f, perc);

                                targetBg.ThisSprite.alpha = toValue;

                                if (isFinish)
                                    break;

                                yield return null;
                            }
                        }
                    }
                }

                // The global scale is restored before the next waits, so from here on they last
                // their stated seconds.
                Time.timeScale = 1f;

                yield return new WaitForSeconds(1f);
                GetCharacterData(5).SetAnimation("skill", 1, "idle_battle");
                yield return new WaitForSeconds(1f);
                {
                    // Over 1 real second, character 5's customTimeScale is lerped from 1 to 0,
                    // which freezes its "skill" animation. Event32GiantSummonRator sets it back to
                    // 1 before the "damage" animation.
                    float timer = 0f;
                    {
                        float duration = 1f;
                        while (true)
                        {
                            bool isFinish = false;
                            timer += Time.unscaledDeltaTime;
                            if (timer > duration)
                            {
                                timer = duration;
                                isFinish = true;
                            }
                            float perc = timer / duration;

                            float toValue = Mathf.Lerp(1f, 0f, perc);

                            GetCharacterData(5).spineSkeleton.customTimeScale = toValue;

                            if (isFinish)
                                break;

                            yield return null;
                        }
                    }
                }
                // Control goes back to the manager before view control is switched on again, in
                // the same order as case 4.
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;
            case 7:
                
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                {
                    // The white sprite fades in over 0.5. The illustration follows 1 second later
                    // over 1.5. Both are at x -350, where case 6 left the view.
                    ScenarioEffectObj targetBg = this.GetAbleSprite("ColorBg1Atlas", "white", true, 10);
                    targetBg.ThisSprite.alpha = 0f;
                    targetBg.cachedTransform.localPosition = new Vector3(-350, 0, 0);
                    targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 1f, 0f, 0.5f);
                }
                
                yield return new WaitForSeconds(1f);
                {
                    ScenarioEffectObj targetBg = this.GetAbleSprite("ScenarioIllust3Atlas", "illust", true, 11);
                    targetBg.ThisSprite.alpha = 0f;
                    targetBg.cachedTransform.localPosition = new Vector3(-350, 0, 0);
                    targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 1f, 0f, 1.5f);
                }

                yield return new WaitForSeconds(2f);

                // The text shown comes from the scenario data of the last executed maker, not from
                // this class.
                string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;

                {
                    // Cases 7, 8 and 9 build the same 1000 by 300 outlined label. Its y steps 200,
                    // 80, -40, so each of the three lines sits 120 units below the previous one.
                    ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
                    labelObj.ThisLabel.color = Giant1Color;
                    labelObj.ThisWiget.width = 1000;
                    labelObj.ThisWiget.height = 300;
                    labelObj.ThisWiget.alpha = 0f;
                    labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                    labelObj.ThisLabel.effectColor = Color.black;

                    labelObj.cachedTransform.localPosition = new Vector3(-350, 200, 0);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f);
                    // The fade-out over 2.5 is only started here and not waited for, so
                    // SetClickNext enables the next step while the label is still fading.
                    yield return new WaitForSeconds(2f);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 2.5f);
                }
                
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();

                break;
            case 8:
                string strComment8 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;

                {
                    ScenarioEffectObj labelObj = GetAbleLabel(strComment8, NGUIText.Alignment.Center, 1000);
                    labelObj.ThisLabel.color = Giant1Color;
                    labelObj.ThisWiget.width = 1000;
                    labelObj.ThisWiget.height = 300;
                    labelObj.ThisWiget.alpha = 0f;
                    labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                    labelObj.ThisLabel.effectColor = Color.black;

                    labelObj.cachedTransform.localPosition = new Vector3(-350, 80, 0);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f);
                    yield return new WaitForSeconds(2f);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 2.5f);
                }

                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
                break;
            case 9:
                string strComment9 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;

                {
                    ScenarioEffectObj labelObj = GetAbleLabel(strComment9, NGUIText.Alignment.Center, 1000);
                    labelObj.ThisLabel.color = Giant1Color;
                    labelObj.ThisWiget.width = 1000;
                    labelObj.ThisWiget.height = 300;
                    labelObj.ThisWiget.alpha = 0f;
                    labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                    labelObj.ThisLabel.effectColor = Color.black;

                    labelObj.cachedTransform.localPosition = new Vector3(-350, -40, 0);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f);
                    yield return new WaitForSeconds(2f);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 2.5f);
                }

                // The third label gets its 2 seconds plus this 3-second wait before the summon
                // starts.
                yield return new WaitForSeconds(3f);

                string spineAniBody = "SpineAni/SkeletonBody";

                // The skeleton is parented under this event's own game object, and its spine data
                // is then swapped by name.
                GameObject giantSummonObj = NGUITools.AddChild(this.cachedGameObject, Resources.Load(spineAniBody) as GameObject);
                SkeletonAnimation giantSummonSkeleton = giantSummonObj.GetComponent<SkeletonAnimation>();

                // The effect name becomes "GiantSummonEffect_GiantFace_1".
                string strGiantEffect = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", 1).ToString();

                SingleInstance<SpineManager>.Instance.ChangeSpine(giantSummonSkeleton, strGiantEffect, "GiantSummonSkeletonData", "play");

                // Track 0 plays "play" once, without looping.
                giantSummonSkeleton.state.SetAnimation(0, "play", false);
                giantSummonSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                giantSummonSkeleton.cachedTransform.localPosition = new Vector3(0, 0, 0);
                // The skeleton draws 100 above the current popup depth, and the black backdrop
                // below is set one under it. For example, depth 40 gives 140 for the skeleton and
                // 139 for the backdrop.
                giantSummonSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
                giantSummonSkeleton.timeScaleRate = 0.6f;
                // Case 9 never calls SetClickNext itself. The scene moves on only when this
                // skeleton raises "actFinish", which starts Event32GiantSummonRator, and that
                // coroutine makes the call.
                giantSummonSkeleton.state.Event += new Spine.AnimationState.EventDelegate(Event32GiantSummon);

                SpineSoundEvent spineSound = giantSummonObj.AddComponent<SpineSoundEvent>();

                // The attached component is given this skeleton, a sound name and the number 1.
                spineSound.SetSpineSoundEvent(giantSummonSkeleton, "Sound_GamePlay_GiantSummonFace_1", 1);

                {
                    // The black backdrop at double scale and full alpha sits at x -350. Its
                    // trailing 1 matches the tag that Event32GiantSummon later passes to
                    // GetUsedObjectTag to fade it out.
                    ScenarioEffectObj targetBg = this.GetAbleSprite("ColorBg1Atlas", "white", true, -1, 1);
                    targetBg.ThisSprite.alpha = 1f;
                    targetBg.thisPanel.sortingOrder = giantSummonSkeleton.cachedRenderer.sortingOrder - 1;

                    targetBg.ThisSprite.color = Color.black;
                    targetBg.cachedTransform.localScale *= 2f;

                    targetBg.cachedTransform.localPosition = new Vector3(-350, 0, 0);
                }
                // Used objects 0, 1 and 2 fade to 0 over 1 with ease-in while the black backdrop
                // stays opaque.
                GetUsedObject(0).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObject(0).ThisWiget, 0f, 0f, 1f);
                GetUsedObject(1).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObject(1).ThisWiget, 0f, 0f, 1f);
                GetUsedObject(2).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObject(2).ThisWiget, 0f, 0f, 1f);

                break;
            case 10:
                switch (strEventInfo)
                {
                    case "talk":
                        // "talk" hands control back and switches view control on. "finish" waits 1
                        // second and then closes the scene.
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                        break;
                    case "finish":
                        yield return new WaitForSeconds(1f);
                        this.SetScenarioFinish();
                        break;
                }
                break;
        }

        // This runs after every talk count, including ones with no case, and is followed by a
        // one-frame yield.
        this.SetOrderInfos();
        yield return null;
    }


    /// <summary>
    /// Handles every spine event of the summon skeleton, but acts only when the event's string form
    /// is "actFinish". All other events are ignored.
    /// </summary>
    public void Event32GiantSummon(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string event2Name = state.GetCurrent(trackIndex).animation.name;
        string event1Event = e.ToString();

        switch (event1Event)
        {
            case "actFinish":
                // The zoom to 1.5 and the move to (-800,-100) take 0.5 each. Character 6 jumps
                // from its parked x -3000 to (-900,-250) and plays "start_motion".
                SetViewZoom(ScenarioEaseType.easeIn, 1.5f, 0.5f);
                SetViewMoveTo(new Vector3(-800, -100, 0), 0.5f, ScenarioEaseType.easeIn);
                GetCharacterData(6).SetAnimation("start_motion", 1, "idle_battle");
                GetCharacterData(6).spineSkeleton.cachedTransform.localPosition = new Vector3(-900f, -250f, 0f);

                SetShake(3f, 20f, true);
                // This fades out the tagged black backdrop from case 9 over 1, which shows the
                // scene again behind the summon.
                GetUsedObjectTag(1).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObjectTag(1).ThisWiget, 0f, 0f, 1f);
                // The coroutine is started by its name string, so renaming Event32GiantSummonRator
                // without changing this string stops it from being found.
                StartCoroutine("Event32GiantSummonRator");
                break;
        }
    }


    /// <summary>
    /// Plays the rest of the summon after "actFinish" on a fixed timeline of 1 + 2 + 2 + 2 = 7
    /// seconds at normal time scale. It ends with the SetClickNext that releases talk count 9.
    /// </summary>
    private IEnumerator Event32GiantSummonRator()
    {
        yield return new WaitForSeconds(1f);

        // The zoom and view ease back to 1 and x -600 over 1, after the 1.5 and (-800,-100) set by
        // the event handler.
        SetViewZoom(ScenarioEaseType.easeIn, 1f, 1f);
        SetViewMoveTo(new Vector3(-600, 0, 0), 1f, ScenarioEaseType.easeIn);

        yield return new WaitForSeconds(2f);

        // Character 6's queued spine events are cleared before it switches from "start_motion" to
        // "action1".
        GetCharacterData(6).spineSkeleton.state.events.Clear(true);
        GetCharacterData(6).SetAnimation("action1", 0, "idle");

        yield return new WaitForSeconds(2f);

        // customTimeScale is restored to 1 here. Case 6 left it at 0, and "damage" would not play
        // while character 5's skeleton is frozen.
        GetCharacterData(5).spineSkeleton.customTimeScale = 1f;
        GetCharacterData(5).SetAnimation("damage");
        GetCharacterData(6).SetAnimation("action2", 1, "idle_battle");

        yield return new WaitForSeconds(2f);

        // Character 5 ends in "dead" 2 seconds after "damage", and then the next click is allowed.
        GetCharacterData(5).SetAnimation("dead");

        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
    }

}
