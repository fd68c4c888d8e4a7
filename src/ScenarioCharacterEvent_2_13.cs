/*
 * Runs the short scripted scene for main number 2 and sub number 13. EventFunc accepts talk counts
 * 0, 2 and 5 and forwards them to the shared ScenarioCharacterBasic popup. StartEvent adds no
 * setup of its own. ScenarioEventExecute hands control back for counts 0 and 2, attaches an
 * electric particle effect to the right-hand illustration on count 2, and closes the scene on
 * count 5 "finish".
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ScenarioCharacterEvent_2_13 : ScenarioCharacterEvent
{
    private static Dictionary<string, int> targetRef0 = null;
    private static Dictionary<string, int> targetRef1 = null;
    public ScenarioCharacterEvent_2_13() : base()
    {
    }

    #region Static Part

    static ScenarioCharacterEvent_2_13()
    {
        // Runs before the first use of this type, so the prefab path is set before EventFunc shows
        // the popup.
        ScenarioCharacterEvent_2_13._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_13";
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
    /// Counts 0 and 2 return true for any event string. Only count 5 checks it. For example,
    /// (2,"x") returns true, (5,"x") returns false and (3,"talk") returns false.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = 2;
        int subNo = 13;
        bool result = true;
        switch (talkCount)
        {
            case 0:
                // The opening step is shown with true as the last argument, while later steps go
                // through Popup.
                PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, true);
                break;
            case 2:
                PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount);
                break;
            case 5:
                switch (strEventInfo)
                {
                    case "talk":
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

    protected override void StartEvent()
    {
        base.StartEvent();
    }
    protected override System.Collections.IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
            case 0:
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
            
            case 2:
                // Control goes back to the manager first. The effect is spawned 0.5 seconds later,
                // without holding up the next step.
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                yield return new WaitForSeconds(0.5f);
                GameObject effect = null;
                string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                effect = Resources.Load(eyeEffect) as GameObject;
                // The particle is parented under the right illustration's game object, so
                // (430,565) is a position relative to that illustration.
                effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect);
                ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
                eyeParticle.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                eyeParticle.cachedTransform.localPosition = new Vector3(430, 565, 0);
                // The effect is sorted 10 above the current popup depth.
                eyeParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                break;
          
            case 5:
                switch (strEventInfo)
                {
                    case "talk":
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                    case "finish":
                        // Waits 1 second and then closes the scene.
                        yield return new WaitForSeconds(1f);
                        this.SetScenarioFinish();
                        break;
                }
                break;
        }


        // Runs after every talk count, including ones with no case.
        this.SetOrderInfos();

        yield return null;
    }
}
