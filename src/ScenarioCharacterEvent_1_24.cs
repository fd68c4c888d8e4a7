/*
 * Runs the staging for character scenario 1-24. EventFunc accepts talk 0 with "play" and talk 8
 * with "talk", opens the shared character popup and returns true. Every other pair returns false.
 * ScenarioEventExecute is the coroutine that stages each accepted step. For talk 8 it spawns
 * sixteen heal particles of two kinds before calling CheckScenarioRator, and every run ends with
 * SetOrderInfos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioCharacterEvent_1_24 : ScenarioCharacterEvent {

	public ScenarioCharacterEvent_1_24 () 
	{
    }
    static ScenarioCharacterEvent_1_24 () 
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_24";
    }    

    protected override void onInit()
    {
        base.onInit();
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    #region - event function

    /// <summary>
    /// For example, (8, "talk") calls SetScenarioTalkEvent with an empty info string and returns
    /// true, while (8, "finish") returns false.
    /// </summary>
    new public static bool EventFunc(int talkCount, string strEventInfo)
    {
		int mainNo = 1;
		int subNo = 24;

        bool execute = true;

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, 
                            strEventInfo, false);
                        break;
                    default:
                        execute = false;
                        break;
                }
                break;
            case 8:
                switch (strEventInfo)
                {
                    case "talk":
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, 
							string.Empty);
                        break;
                    default:
                        execute = false;
                        break;
                }
                break;
            default:
                execute = false;
                break;
        }

        return execute;
    }

    #endregion

    #region - start events

    protected override void StartEvent()
    {
        base.StartEvent();
    }

    #endregion

    #region - execute event
	protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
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
		case 8:

			// Each of the eight passes adds one Heal_1 and one Heal_2 particle with a 0.2 second
			// wait between them. There is no wait after Heal_2, so the burst takes eight waits,
			// about 1.6 seconds in all.
			for(int i = 0;i < 8;i++)
			{
				GameObject effect = null;
				{
					string targetParticle = "Prefabs/Particle/Heal_1";
					effect = Resources.Load(targetParticle) as GameObject;
				}
				// The loaded prefab is instantiated as a child of this event's object, and the
				// variable is then reused to hold that instance.
				effect = NGUITools.AddChild(cachedGameObject, effect);
				{
					ParticleControl healParticle = effect.GetComponent<ParticleControl>();
					// Sorting one above PopupNowDepth keeps each particle in front of the popup
					// currently shown.
					healParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
					// Random.Range with int arguments excludes the upper bound, so x falls in
					// -150..149 and y in -100..149 local units.
					healParticle.cachedTransform.localPosition = new Vector3 (Random.Range (-150, 150), Random.Range (-100, 150), 0);
				}
				yield return new WaitForSeconds (0.2f);
				GameObject effect2 = null;
				{
					string targetParticle = "Prefabs/Particle/Heal_2";
					effect2 = Resources.Load(targetParticle) as GameObject;
				}
				effect2 = NGUITools.AddChild(cachedGameObject, effect2);
				{
					ParticleControl healParticle = effect2.GetComponent<ParticleControl>();
					healParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
					healParticle.cachedTransform.localPosition = new Vector3 (Random.Range (-150, 150), Random.Range (-100, 150), 0);
				}
			}
			// This runs only after all sixteen particles exist, so the scenario does not advance
			// until the burst has been laid out.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		}
		SetOrderInfos();
		yield return null;
	}
    #endregion
}
