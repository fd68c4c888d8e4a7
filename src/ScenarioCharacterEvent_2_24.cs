/*
 * Runs scenario event 2-24, which advances the scenario at its steps and, at step 10, places a
 * single electric effect on the right-hand illustration. EventFunc maps talk steps 0, 10 and 14
 * onto the shared ScenarioCharacterBasic popup and returns false for any other step. The
 * ScenarioEventExecute coroutine then plays each step, and SetOrderInfos runs after every step.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;


/// <summary>
/// ◆ EV_2_24, 2_24
/// </summary>
public class ScenarioCharacterEvent_2_24 : ScenarioCharacterEvent
{
	// talkCount 0
	static Dictionary<string, int> S_0_0__CLANG_;
	// talkCount 0
	static Dictionary<string, int> S_0_1__CLANG_;

	static ScenarioCharacterEvent_2_24()
	{
		// The prefab path goes into the same static _PopupName that other event classes also
		// assign.
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_24";
	}

	protected override void onInit()
	{
		base.onInit();
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int mainNo = 2;
		int subNo = 24;
		bool bFase = true;

		switch (talkCount)
		{
			case 0:
				// Unlike steps 10 and 14, step 0 uses Show and passes an extra true.
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, true);
				break;
			case 10:
				// Step 10 accepts any info string and forwards string.Empty.
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
				break;
			case 14:
				// Step 14 is handled only for "talk" and "finish"; any other info returns false.
				switch (strEventInfo)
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
						{
							bFase = false;
						}
						break;
				}
				break;
			default:
				{
					bFase = false;
				}
				break;
		}

		return bFase;
	}



	/// <summary>
	/// There is no scene setup for this event; the base behaviour alone prepares it.
	/// </summary>
	protected override void StartEvent()
	{
		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		// ===========================
		// param info check
		// ===========================
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

		switch (talkCount)
		{
			case 0:
				{
					// Step 0 advances the scenario immediately, with no animation.
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				}
				break;
			case 10:
				{
					// The advance comes first, and the effect appears 0.5 s later.
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					yield return new WaitForSeconds(0.5f);
					{
						GameObject effect = null;
						{
							string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
							effect = Resources.Load(eyeEffect) as GameObject;
						}

						// The effect becomes a child of the last executor's right-hand
						// illustration, at local position (453, 565), and is drawn at the popup
						// depth plus 10.
						effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect);
						{
							ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
							eyeParticle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							eyeParticle.cachedTransform.localPosition = new Vector3(453.0f, 565.0f, 0.0f);
							eyeParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
						}
					}
				}
				break;
			case 14:
				{
					switch (strEventInfo)
					{
						case "talk":
							{
								MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
							}
							break;
						case "finish":
							{
								// "finish" waits 1 s before SetScenarioFinish, while "talk"
								// advances without waiting.
								yield return new WaitForSeconds(1.0f);
								SetScenarioFinish();
							}
							break;
					}
				}
				break;
		}

		SetOrderInfos();
		yield return null;
	}
}
