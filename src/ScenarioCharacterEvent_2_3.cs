/*
 * Drives the cutscene for chapter 2, stage 3. EventFunc accepts talk steps 0, 21, 22 and 25 and
 * passes them to the ScenarioCharacterBasic popup, StartEvent places five characters for "play",
 * and ScenarioEventExecute animates each step as a coroutine. Step 21 creates an atlas sprite over
 * the maker's left illustration and stores it in effectSteinSprite. Step 22 fades that sprite out
 * and step 25 "talk" shows it again, so both depend on step 21 having run first.
 * Effect_2_21_Delegate starts a coroutine that clears tagged objects and moves characters 5 to 13
 * before continuing the scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 시나리오 이벤트 프로세서
/// </summary>
public class ScenarioCharacterEvent_2_3 : ScenarioCharacterEvent
{
    /// <summary>
    /// Stays null until step 21 creates it, so steps 22 and 25 "talk" require step 21 to have run
    /// on this instance.
    /// </summary>
    private UISprite effectSteinSprite;

    #region Event
    static ScenarioCharacterEvent_2_3()
    {
        // Runs once before this class's first static use, writing the same static _PopupName that
        // other event classes also write.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_3";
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
    public static bool EventFunc( int talkCount , string strEventInfo )
    {
        // 챕터, 스테이지 정보
        const int mainNo = 2;
        const int subNo = 3;

        bool success = true;
        switch ( talkCount )
        {
            // 시나리오 플레이 알림
            case 0:
                // Step 0 forwards whatever event string arrives, without checking it.
                PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                break;

            // Steps 21 and 22 forward an empty string regardless of the event string received.
            case 21:
            case 22:
                PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                break;

            // Step 25 accepts "talk" or "finish"; any other string returns false.
            case 25:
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

            // Every other talk number returns false and opens nothing.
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
        // Only "play" prepares the scene; other values go straight to the base start.
        switch (scEventInfo)
        {
            case "play":
                // 배경 정보 입력
                ReadyBg("StageBg2_1_Maker");

                // 단체 사진 준비 (이름, 캐릭터ID, 위치번호, 방향)
                ReadySpineAdd(1, 4, 1);
                ReadySpineAdd(2, 5, 3);
                ReadySpineAdd(3, 1303, 2);
                ReadySpineAdd(4, 2104, 2);
                ReadySpineAdd(5, 2003, 2);                

                // 캐릭터 이동 실시
                SetTargetPosition(GetCharacterData(1), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy);
                SetTargetPosition(GetCharacterData(2), new Vector3(-350, 0, 0), ScenarioMoveType.moveBy);
                SetTargetPosition(GetCharacterData(3), new Vector3(-400, 0, 0), ScenarioMoveType.moveBy);
                SetTargetPosition(GetCharacterData(4), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy);
                // These moves use moveBy, so each vector is an offset. Character 5 shifts right
                // and faces left toward the others, which shift left.
                SetTargetPosition(GetCharacterData(5), new Vector3(390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

                // Character 5 starts in "dead"; step 0 heals it and then plays "scenario_1".
                GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
                break;
        }

        base.StartEvent();
    }

    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // The view pans 150 to the right while character 3 walks to x = 0 at
                        // character 4's height, both over 1 second.
                        SetViewMoveBy(new Vector3(150, 0, 0), 1, ScenarioEaseType.linear);
                        SetMoveTo(GetCharacterData(3), new Vector3(0, GetCharacterData(4).spineTransform.localPosition.y, 0), 1, ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.5f);
                        GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
                        yield return new WaitForSeconds(1);
                        // Spawns six heal particles 0.2 seconds apart, 1.2 seconds in total, on
                        // character 5. The integer Random.Range excludes its upper bound, so each
                        // x is 50 to 249 and each y is 0 to 149 in character 5's local space.
                        for (int i = 0; i < 6; i++)
                        {
                            ParticleControl healParticle = null;
                            string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
                            GameObject effect = Resources.Load(targetParticle) as GameObject;
                            effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
                            healParticle = effect.GetComponent<ParticleControl>();
                            healParticle.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100) + 150, UnityEngine.Random.Range(0, 150), 0);
                            // Ten above character 5's sorting order keeps the particles in front
                            // of it.
                            healParticle.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            yield return new WaitForSeconds(0.2f);
                        }
                        yield return new WaitForSeconds(2);
                        GetCharacterData(5).SetAnimation("scenario_1", 1, "idle", true);
                        yield return new WaitForSeconds(0.5f);
                        // Character 4 then walks to x = 200 at its own height, before the manager
                        // is asked to continue.
                        SetMoveTo(GetCharacterData(4), new Vector3(200, GetCharacterData(4).spineTransform.localPosition.y, 0), 1, ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.5f);
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;

            case 21:
                // Character 4 walks to 100 units right of character 1's current position. For
                // example, character 1 at (-300, -50) gives a target of (-200, -50).
                Vector3 toPos = GetCharacterData(1).commonCached.cachedTransform.localPosition;
                // View control is disabled here and restored with true after the 4 seconds of
                // waits below.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
                SetMoveTo(GetCharacterData(4), new Vector3(toPos.x + 100, toPos.y, 0), 1.5f, ScenarioEaseType.linear);
                SetViewZoom(ScenarioEaseType.easeOut, 1.3f, 1f);
                SetViewMoveTo(new Vector3(-420, -100, 0), 1f);

                yield return new WaitForSeconds(2f);
                GetCharacterData(4).SetAnimation("scenario_1", 1, "idle", true);

                yield return new WaitForSeconds(2);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);

                string FocusAtlasName = "Scenario_Character_4";
                var atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(FocusAtlasName, FocusAtlasName);
                // The sprite is parented to the maker's left illustration at one depth above it,
                // so it draws over that illustration and moves with it.
                effectSteinSprite = NGUITools.AddSprite(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft.cachedGameObject, atlas, "setain_flushing"
                    , MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft.depth + 1);

                effectSteinSprite.cachedTransform.localPosition = new Vector3(237, 510, 0);
                effectSteinSprite.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 1);

                break;

            case 22:
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                // Adds a new Common_Action component each time step 22 runs, then fades the sprite
                // to alpha 0.
                Common_Action targetAction = effectSteinSprite.cachedGameObject.AddComponent<Common_Action>();
                targetAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, effectSteinSprite, 0, 0, 0.5f);
                break;

            case 25:
                switch (strEventInfo)
                {
                    case "talk":
                        // Alpha is set straight back to 1, with no fade, undoing step 22.
                        effectSteinSprite.alpha = 1;
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                    case "finish":
                        // The "finish" event waits 1 second before ending the scenario.
                        yield return new WaitForSeconds(1);
                        SetScenarioFinish();
                        break;
                }
                break;
        }

        // Runs after every talk step, including numbers this switch does not handle.
        SetOrderInfos();

        yield return null;
    }

    void Effect_2_21_Delegate(GameObject targetObj)
    {
        // targetObj is ignored; the method only starts the coroutine below.
        StartCoroutine(Effect_2_21_DelegateRator());        
    }

    IEnumerator Effect_2_21_DelegateRator()
    {
        // Fades the object under tag 4 out and sends characters 5, 6 and 7 1000 units to the
        // right, facing left.
        ScenarioEffectObj targetBg = GetUsedObjectTag(4);
        targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0, 0, 0.5f);
        SetTargetPosition(GetCharacterData(5), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(6), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(7), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        // Tagged objects 1 to 3 are hidden at once rather than faded.
        GetUsedObjectTag(1).cachedGameObject.SetActive(false);
        GetUsedObjectTag(2).cachedGameObject.SetActive(false);
        GetUsedObjectTag(3).cachedGameObject.SetActive(false);
        // Characters 8 to 13 walk to x values between 330 and 520 at their own heights, over 2.1
        // to 2.5 seconds each.
        SetMoveTo(GetCharacterData(8), new Vector3(370, GetCharacterData(8).spineTransform.localPosition.y, 0), 2.2f, ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(9), new Vector3(400, GetCharacterData(9).spineTransform.localPosition.y, 0), 2.3f, ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(10), new Vector3(330, GetCharacterData(10).spineTransform.localPosition.y, 0), 2.1f, ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(11), new Vector3(520, GetCharacterData(11).spineTransform.localPosition.y, 0), 2.4f, ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(12), new Vector3(500, GetCharacterData(12).spineTransform.localPosition.y, 0), 2.5f, ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(13), new Vector3(460, GetCharacterData(13).spineTransform.localPosition.y, 0), 2.4f, ScenarioEaseType.linear);
        // The 2.5 second wait matches the slowest walk, character 12's, before the manager
        // continues and view control is restored.
        yield return new WaitForSeconds(2.5f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
    }

    #endregion Scenario Main Script
}
