/*
 * Runs story event 1-19: an opening "play" step at talk count 0 and a "talk" step at talk count 6.
 * EventFunc opens the ScenarioCharacterBasic popup only for those two pairs and returns false
 * otherwise. StartEvent runs the base setup with no extra stage work. The ScenarioEventExecute
 * coroutine shows an image and a particle over the box item sprite of ScenarioManager's
 * lastExecuteMaker before handing off with CheckScenarioRator.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// 1 - 19 스토리 이벤트
/// </summary>
public class ScenarioCharacterEvent_1_19 : ScenarioCharacterEvent
{
    /// <summary>
    /// Sets the inherited _PopupName to this event's prefab path before any static member of this
    /// class, such as EventFunc, is first used.
    /// </summary>
    static ScenarioCharacterEvent_1_19()
    {
        ScenarioCharacterEvent_1_19._PopupName = @"Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_19";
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
        bool bIsFunc = true;

        int mainNo = 1;
        int subNo = 19;
        // For example, EventFunc(6, "talk") opens a popup and returns true, while EventFunc(6,
        // "play") or EventFunc(5, "talk") opens nothing and returns false.
        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        ScenarioCharacterBasic event_1_19 = PopupInstance<ScenarioCharacterBasic>.Show();
                        event_1_19.SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 6:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_19 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_19.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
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
        base.StartEvent();

        // The "play" case is empty, so this behaves like base.StartEvent alone. Base runs first
        // here, unlike event 1-13, which builds its stage before calling it.
        switch (scEventInfo)
        {
            case "play":
                break;
        }
    }

    #endregion

    #region Excute Event Code

    /// <summary>
    /// 이벤트를 실행 합니다.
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
                        // The opening step hands off immediately, with no wait.
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;
            case 6:
                // Places a BoxItem12Atlas image at the center of the box item sprite, one sorting
                // order above the box panel and sized to the sprite.
                ScenarioEffectObj targetImage = GetAbleSprite("BoxItem12Atlas", "image");
                targetImage.thisPanel.sortingOrder = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 1;
                targetImage.cachedTransform.parent = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedTransform;
                targetImage.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                // Alpha is forced to 0 first, so the ActionAlpha below, given the value 1, starts
                // from fully transparent.
                targetImage.ThisWiget.alpha = 0f;
                targetImage.ThisWiget.width = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.width;
                targetImage.ThisWiget.height = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.height;
                targetImage.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetImage.ThisWiget, 1f, 1.5f, 2f, null, false);
                // The particle appears 1.5 seconds into the step, sorted 100 above the box panel
                // and so above the image. It uses the same Scenario_1_13_1 prefab as event 1-13.
                yield return new WaitForSeconds(1.5f);
                GameObject effect = null;
                string bossparticle = @"Prefabs/Particle/Scenario_1_13_1";
                effect = Resources.Load(bossparticle) as GameObject;
                effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedGameObject, effect);
                ParticleControl bossParticleControl = effect.GetComponent<ParticleControl>();
                bossParticleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                bossParticleControl.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                bossParticleControl.SetSortingOrder(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                bossParticleControl.ignoreTimeScale = true;
                // Unlike event 1-13, the hand-off comes only after the image and particle are in
                // place, 2.5 seconds into the step.
                yield return new WaitForSeconds(1f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
        }
        // Runs after every step, including talk counts with no case, before the coroutine yields
        // one last frame.
        SetOrderInfos();
        yield return null;
    }
    #endregion
}
