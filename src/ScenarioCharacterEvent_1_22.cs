/*
 * Runs the staging for character scenario 1-22. The static EventFunc takes a talk index and an
 * event tag and decides whether this scenario reacts. If it does, it opens the shared character
 * popup. ScenarioEventExecute is the coroutine that plays the staging for that step. Only talk 0
 * with "play" and talks 9 and 10 with "talk" are accepted, and every run of the coroutine ends
 * with SetOrderInfos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioCharacterEvent_1_22 : ScenarioCharacterEvent {

    public ScenarioCharacterEvent_1_22() { }

    /// <summary>
    /// The static constructor stores this event's prefab path in the shared _PopupName field once,
    /// before the type is first used.
    /// </summary>
    static ScenarioCharacterEvent_1_22 () 
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_22";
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
    /// Returns true only for the pairs it handles. For example, (9, "talk") opens the popup through
    /// Popup() with an empty info string and returns true. Pairs such as (9, "play") or (3, "talk")
    /// return false without touching any popup. Talk 0 is the only case that uses Show() and a play
    /// event.
    /// </summary>
    new public static bool EventFunc(int talkCount, string strEventInfo)
    {
		int mainNo = 1;
		int subNo = 22;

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
            case 9:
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
            case 10:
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

    #region - start events

    protected override void StartEvent()
    {
        base.StartEvent();
    }

    #endregion

    #region - execute event

	/// <summary>
	/// The talk numbers here mirror those accepted by EventFunc. An unlisted talk skips the switch
	/// and goes straight to SetOrderInfos.
	/// </summary>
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
		case 9:
			// Talk 9 calls CheckScenarioRator first, then waits one second before the shake and
			// the sound start.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			yield return new WaitForSeconds(1f);
			UISprite shakeSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite;
			// The sprite is reset to its local origin before shaking, so each shake starts from
			// the centre.
			shakeSprite.cachedTransform.localPosition = new Vector3(0,0,0);
			// AddMissingComponent reuses a ShakeScript already on the sprite rather than stacking
			// a second one when talk 9 runs again.
			ShakeScript shakeScript = NGUITools.AddMissingComponent<ShakeScript>(shakeSprite.cachedGameObject);
			shakeScript.setShake(10000f, 7f, true, false, 0f);
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_10", "1_10_1", true, 1f);
			break;
		case 10:
			// Unlike talk 9, talk 10 waits before calling CheckScenarioRator rather than after it.
			// It then plays the same sound effect as talk 9.
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_10", "1_10_1", true, 1f);
			break;
		}
		SetOrderInfos();
		yield return null;
	}
    #endregion
}
