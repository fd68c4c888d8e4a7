/*
 * Runs scenario event 2-21, where seven characters walk in from both sides and electric effects
 * appear on the right-hand illustration. The static EventFunc is the entry point: it maps a talk
 * step (talkCount plus an info string) onto the shared ScenarioCharacterBasic popup and reports
 * whether this event handles that step. StartEvent lays out the background and characters before
 * base.StartEvent, and the ScenarioEventExecute coroutine then animates each handled step. Most
 * timed branches call ScenarioManager.CheckScenarioRator once their wait ends.
 * Effect_2_21_Delegate starts a second coroutine that swaps the right-side group and gives view
 * control back.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;


/// <summary>
/// ◆ EV_2_21, 2_21
/// </summary>
public class ScenarioCharacterEvent_2_21 : ScenarioCharacterEvent
{
    // talkCount 0
    static Dictionary<string, int> S_0_0__CLANG_;
    // talkCount 0
    static Dictionary<string, int> S_0_1__CLANG_;
	// talkCount 8
	static Dictionary<string, int> S_8_0__CLANG_;
	// talkCount 13
	static Dictionary<string, int> S_13_0__CLANG_;
    
    static ScenarioCharacterEvent_2_21()
    {
        // A static constructor runs once, before EventFunc is first called, so the prefab path is
        // set before Show or Popup needs it; because _PopupName is a single static on the generic
        // PopupInstance, another event class that assigns it later replaces this value and it is
        // not set again here.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_21";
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
    /// Returns true only for step 0 (any info), step 8 (any info) and step 13 with "talk" or
    /// "finish"; for example, step 13 with "play" or step 5 returns false.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = 2;
        int subNo = 21;
        // Starts true and is cleared only by the two default branches.
        bool bFase = true;

        switch (talkCount)
        {
            case 0:
                // Step 0 is the only one that uses Show and passes the caller's info string
                // through; steps 8 and 13 go through Popup.
                PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                break;
			case 8:
				{
					// Step 8 ignores the incoming info and passes string.Empty.
					PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
				}
				break;
            case 13:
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
    
	protected override void StartEvent()
	{
		// Only the "play" info sets up the scene; for any other value nothing is prepared here,
		// but base.StartEvent still runs.
		switch (scEventInfo)
		{
			case "play":
				{
					ReadyBg("StageBg2_2_Maker");

					// Registers the seven characters under slots 1-7, the numbers that
					// GetCharacterData looks up in the steps below.
					ReadySpineAdd(1, 4, 1);
					ReadySpineAdd(2, 5, 3);
					ReadySpineAdd(3, 1303, 2);
					ReadySpineAdd(4, 2104, 2);
					ReadySpineAdd(5, 2004, 3);
					ReadySpineAdd(6, 2101, 2);
                    ReadySpineAdd(7, 2903, 1);

					// Slots 1-4 go to negative x facing right and slots 5-7 go to positive x
					// facing left, so the two groups begin on opposite sides before walking toward
					// the centre.
					SetTargetPosition(GetCharacterData(1), new UnityEngine.Vector3(-1300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(2), new UnityEngine.Vector3(-1350, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(3), new UnityEngine.Vector3(-1400, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(4), new UnityEngine.Vector3(-1300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(5), new UnityEngine.Vector3(1390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
					SetTargetPosition(GetCharacterData(6), new UnityEngine.Vector3(1350, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
					SetTargetPosition(GetCharacterData(7), new UnityEngine.Vector3(1400, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
				}
				break;
		}

		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		// ===========================
		// param info check
		// ===========================
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        // Each step that is not handled, and step 0 without "play", skips the switch and reaches
        // only SetOrderInfos.
        switch (talkCount)
        {
            case 0:
                {
                    switch (strEventInfo)
                    {
                        case "play":
                            {
                                // Each character keeps its current y and walks to a new x; the
                                // durations of 1.8 to 2 s stagger the arrivals.
                                SetMoveTo(GetCharacterData(1), new Vector3(-300, GetCharacterData(1).spineTransform.localPosition.y, 0), 2f);
                                SetMoveTo(GetCharacterData(2), new Vector3(-350, GetCharacterData(2).spineTransform.localPosition.y, 0), 1.8f);
                                SetMoveTo(GetCharacterData(3), new Vector3(-400, GetCharacterData(3).spineTransform.localPosition.y, 0), 1.9f);
                                SetMoveTo(GetCharacterData(4), new Vector3(-300, GetCharacterData(4).spineTransform.localPosition.y, 0), 1.9f);
								SetViewMoveTo(new UnityEngine.Vector3(-500f, 0, 0), 1.5f, ScenarioEaseType.easeOut);

								// CheckScenarioRator fires after 1 s, while the 1.5 s view pan is
								// still running.
								yield return new WaitForSeconds(1f);
								MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
							}
							break;
                    }
                }
                break;
			case 8:
				{
					// The view pans to x 100 over 1 s while slots 5-7 walk in over 1.8 to 2 s.
					SetViewMoveTo(new UnityEngine.Vector3(100f, 0, 0), 1.0f, ScenarioEaseType.easeOut);

                    SetMoveTo(GetCharacterData(5), new Vector3(390, GetCharacterData(5).spineTransform.localPosition.y, 0), 2f);
                    SetMoveTo(GetCharacterData(6), new Vector3(350, GetCharacterData(6).spineTransform.localPosition.y, 0), 1.8f);
                    SetMoveTo(GetCharacterData(7), new Vector3(380, GetCharacterData(7).spineTransform.localPosition.y, 0), 1.9f);
                        
					// The 2 s wait matches the longest walk (slot 5), so all three have arrived
					// before the scenario is advanced.
					yield return new WaitForSeconds(2.0f);
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

					// The effects appear 0.5 s after the advance, on the illustration of the
					// executor ScenarioManager ran last.
					yield return new WaitForSeconds(0.5f);
					{

						GameObject effect = null;
						{
							string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
							effect = Resources.Load(eyeEffect) as GameObject;
						}

						// AddChild places the loaded prefab under illustRight, so the effect uses
						// that illustration's local space.
						effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect);
						{
							ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
							eyeParticle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							eyeParticle.cachedTransform.localPosition = new Vector3(290.0f, 595.0f, 0.0f);
							// A sorting order of the current popup depth plus 10 draws the effect
							// in front of the popup.
							eyeParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
						}
					}

					{

						// Second copy of the same effect, 70 units to the right of the first (x
						// 360 against 290) at the same height.
						GameObject effect = null;
						{
							string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
							effect = Resources.Load(eyeEffect) as GameObject;
						}

						effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect);
						{
							ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
							eyeParticle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							eyeParticle.cachedTransform.localPosition = new Vector3(360.0f, 595.0f, 0.0f);
							eyeParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
						}
					}


				}
				break;
			case 13:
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
								// "finish" waits 1 s before SetScenarioFinish; "talk" advances at
								// once.
								yield return new WaitForSeconds(1.0f);
								SetScenarioFinish();
							}
							break;
                    }
                }
                break;
        }

        // Runs after every branch, including steps this class does not handle.
        SetOrderInfos();
        yield return null;
    }

    void Effect_2_21_Delegate(UnityEngine.GameObject targetObj)
    {
        StartCoroutine(Effect_2_21_DelegateRator());
    }

    IEnumerator Effect_2_21_DelegateRator()
    {
        // Tagged object 4 fades its alpha to 0 over 0.5 s.
        ScenarioEffectObj targetBg = GetUsedObjectTag(4);
        targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0, 0, 0.5f, null, false);

        // Slots 5-7 are set to move by +1000 x, placing the first right-side group beyond the
        // right edge.
        SetTargetPosition(GetCharacterData(5), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(6), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(7), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

        // Tagged objects 1-3 are hidden at once, with no fade.
        GetUsedObjectTag(1).cachedGameObject.SetActive(false);
        GetUsedObjectTag(2).cachedGameObject.SetActive(false);
        GetUsedObjectTag(3).cachedGameObject.SetActive(false);

        // Slots 8-13 walk in over 2.1 to 2.5 s; the 2.5 s wait below matches the slowest of them
        // (slot 12).
        SetMoveTo(GetCharacterData(8), new Vector3(370, GetCharacterData(8).spineTransform.localPosition.y, 0), 2.2f);
        SetMoveTo(GetCharacterData(9), new Vector3(400, GetCharacterData(9).spineTransform.localPosition.y, 0), 2.3f);
        SetMoveTo(GetCharacterData(10), new Vector3(330, GetCharacterData(10).spineTransform.localPosition.y, 0), 2.1f);
        SetMoveTo(GetCharacterData(11), new Vector3(520, GetCharacterData(11).spineTransform.localPosition.y, 0), 2.4f);
        SetMoveTo(GetCharacterData(12), new Vector3(500, GetCharacterData(12).spineTransform.localPosition.y, 0), 2.5f);
        SetMoveTo(GetCharacterData(13), new Vector3(460, GetCharacterData(13).spineTransform.localPosition.y, 0), 2.4f);

        yield return new WaitForSeconds(2.5f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
        // Passing true returns view control to the executor once the new group has arrived.
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
    }
}
