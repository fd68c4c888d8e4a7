/*
 * Runs story event 1-17, which has two steps: the opening "play" at talk count 0 and a "talk" step
 * at talk count 5. EventFunc opens the ScenarioCharacterBasic popup only for those two pairs and
 * returns false otherwise. StartEvent adds no stage setup of its own. The ScenarioEventExecute
 * coroutine either hands off to ScenarioManager at once or first scatters heal particles over this
 * object.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// 1 - 17 스토리 이벤트
/// </summary>
public class ScenarioCharacterEvent_1_17 : ScenarioCharacterEvent
{
    /// <summary>
    /// Sets the inherited _PopupName to this event's prefab path before any static member of this
    /// class, such as EventFunc, is first used.
    /// </summary>
    static ScenarioCharacterEvent_1_17()
    {
        ScenarioCharacterEvent_1_17._PopupName = @"Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_17";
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
        int subNo = 17;
        // For example, EventFunc(5, "talk") opens a popup and returns true, while EventFunc(5,
        // "play") or EventFunc(3, "talk") opens nothing and returns false.
        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        ScenarioCharacterBasic event_1_17 = PopupInstance<ScenarioCharacterBasic>.Show();
                        event_1_17.SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);
                        break;
                    default:
                        bIsFunc = false;
                        break;
                }
                break;
            case 5:
                switch (strEventInfo)
                {
                    case "talk":
                        ScenarioCharacterBasic event_1_17 = PopupInstance<ScenarioCharacterBasic>.Popup();
                        event_1_17.SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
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
            case 5:
                // Eight rounds, each spawning Heal_1, waiting 0.2 seconds and then spawning
                // Heal_2, give sixteen particles over 1.6 seconds. The step then waits one more
                // second and hands off at 2.6 seconds.
                for (int i = 0; i < 8; i++)
                {
                    GameObject effect = null;
                    string targetParticle = @"Prefabs/Particle/Heal_1";
                    effect = Resources.Load(targetParticle) as GameObject;
                    // Each particle becomes a child of this event object and is sorted one above
                    // PopupManager's current PopupNowDepth.
                    effect = NGUITools.AddChild(cachedGameObject, effect);
                    ParticleControl healParticle = effect.GetComponent<ParticleControl>();
                    healParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                    // Positions use the integer Random.Range, so x falls in -200 to -1 and y in
                    // -100 to 149.
                    healParticle.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-200, 0), UnityEngine.Random.Range(-100, 150), 0);
                    yield return new WaitForSeconds(0.2f);
                    GameObject effect1 = null;
                    string targetParticle1 = @"Prefabs/Particle/Heal_2";
                    effect1 = Resources.Load(targetParticle1) as GameObject;
                    effect1 = NGUITools.AddChild(cachedGameObject, effect1);
                    ParticleControl healParticle1 = effect1.GetComponent<ParticleControl>();
                    healParticle1.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                    // No wait follows Heal_2, so it and the next round's Heal_1 appear in the same
                    // frame.
                    healParticle1.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-200, 0), UnityEngine.Random.Range(-100, 150), 0);
                }
                yield return new WaitForSeconds(1f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
        }
        // Runs after every step, including talk counts with no case.
        SetOrderInfos();
        yield return null;
    }
    #endregion
}
