/*
 * Stages one scripted character scene through the shared scenario popup, keyed by a talk counter
 * and an event string. The static EventFunc accepts or rejects a talk step and forwards it to the
 * popup. StartEvent lays out the opening scene, and ScenarioEventExecute plays the timed staging
 * for each accepted step before calling the scenario manager's CheckScenarioRator. Every staging
 * coroutine ends with that manager call, and most also switch view control off at the start and
 * back on at the end, so later talk steps follow on from it.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using System;


/// <summary>
/// ◆ EV_2_22, 2_22
/// </summary>
public class ScenarioCharacterEvent_2_22 : ScenarioCharacterEvent
{

    // talkCount 0
    static Dictionary<string, int> S_0_0__CLANG_;
    // talkCount 0
    static Dictionary<string, int> S_0_1__CLANG_;
    // talkCount 4
    static Dictionary<string, int> S_4_0__CLANG_;
    // talkCount 9
    static Dictionary<string, int> S_9_0__CLANG_;

    /// <summary>
    /// The static constructor runs before EventFunc's first call, so the prefab path is set before
    /// Show or Popup is used. The field belongs to PopupInstance&lt;ScenarioCharacterBasic&gt;,
    /// which is shared, so whichever event class initialises last decides which prefab it names.
    /// </summary>
    static ScenarioCharacterEvent_2_22()
    {
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_22";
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
    /// Returns true only for talk counts 0, 4, 9 and 12, and for 15 when the info is "talk" or
    /// "finish". Any other count, or any other string at 15, returns false and touches no popup.
    /// Only count 0 goes through Show and passes the caller's info on; counts 4, 9 and 12 pass an
    /// empty string through Popup.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = 2;
        int subNo = 22;
        bool bFase = true;

        switch (talkCount)
        {
            case 0:
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                break;
			case 4:
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
				break;
			case 9:
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
				break;
			case 12:
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
				break;
            case 15:
                // At step 15 the info string picks the branch and is passed on unchanged, so
                // ScenarioEventExecute gets "talk" or "finish".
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
	/// Only the "play" info builds the scene. For any other info, only the base StartEvent runs, so
	/// the background and characters are not set up here.
	/// </summary>
	protected override void StartEvent()
	{
		switch (scEventInfo)
		{
			case "play":
				{
					ReadyBg("StageBg2_2_Maker");

					// Registers character slots 1 to 7, which GetCharacterData looks up below and
					// in the coroutines.
					ReadySpineAdd(1, 4, 1); 
					ReadySpineAdd(2, 5, 3); 
					ReadySpineAdd(3, 1303, 2); 
					ReadySpineAdd(4, 2104, 2); 
					ReadySpineAdd(5, 2004, 2); 
					ReadySpineAdd(6, 2101, 1); 
					ReadySpineAdd(7, 2101, 1); 

					// Slots 1 to 4 shift left by 300 to 400 and face right, while slots 5 to 7
					// shift right and face left, so the two groups face each other. Slot 5 moves
					// by 390, and slots 6 and 7 move by 1390.
					SetTargetPosition(GetCharacterData(1), new UnityEngine.Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(2), new UnityEngine.Vector3(-350, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(3), new UnityEngine.Vector3(-400, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(4), new UnityEngine.Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(5), new UnityEngine.Vector3(390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
					SetTargetPosition(GetCharacterData(6), new UnityEngine.Vector3(1390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
					SetTargetPosition(GetCharacterData(7), new UnityEngine.Vector3(1390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

					// Slot 5 starts in its "dead" animation with no follow-up animation. Step 4
					// brings it back to life and step 9 returns it to "dead".
					GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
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

        // After any branch, or none, SetOrderInfos runs once the switch ends, including after
        // SetScenarioFinish at step 15.
        switch (talkCount)
        {
			case 0:
				{
					switch (strEventInfo)
					{
						case "play":
							{
                                // Waits 1.5 s after the scene is laid out before handing back to
                                // the manager.
                                yield return new WaitForSeconds(1.5f);
								MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
							}
							break;
					}
				}
				break;
            case 4:
                {
                    // Step 4 waits 1.5 + 1 + 1.2 (from the loop) + 2 + 0.5 + 1.5 = 7.7 s in total
                    // before view control is switched back on.
                    MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);

                    // Keeps the current y, so slot 3 only slides horizontally to x = 0 over 1 s.
                    // The 1.5 s wait that follows lets the move finish before the skill animation
                    // plays.
                    SetMoveTo(GetCharacterData(3), new Vector3(0, GetCharacterData(3).spineTransform.localPosition.y, 0), 1f);

                    yield return new WaitForSeconds(1.5f);
                    GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
                    yield return new WaitForSeconds(1f);

                    // Six heal particles are spawned 0.2 s apart, taking 1.2 s in all. Each one is
                    // a child of slot 5's object, so its position is local to that character.
                    for (int i = 0; i < 6; i ++)
                    {
                        ParticleControl healParticle = null;
                        string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
                        GameObject effect = Resources.Load(targetParticle) as GameObject;
                        effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
                        healParticle = effect.GetComponent<ParticleControl>();
                        // Unity's integer Random.Range excludes its maximum, so x falls in 50..249
                        // and y in 0..149.
                        healParticle.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100) + 150, UnityEngine.Random.Range(0, 150), 0);
                        // The offset of 10 above slot 5's renderer sorting order draws the
                        // particles in front of that character.
                        healParticle.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                        yield return new WaitForSeconds(0.2f);
                    }

                    yield return new WaitForSeconds(2.0f);
                    GetCharacterData(5).SetAnimation("scenario_1", 1, "idle", true);
                    yield return new WaitForSeconds(0.5f);
                    SetMoveTo(GetCharacterData(4), new Vector3(170, GetCharacterData(4).spineTransform.localPosition.y, 0), 1f);

                    yield return new WaitForSeconds(1.5f);
                    MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                    MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
                }
                break;
            case 9:
                {
                    MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
                    yield return new WaitForSeconds(1.0f);
                    // After 1 s, slot 5 plays "dead" again with no follow-up animation, and 1.5 s
                    // later the manager is called.
                    GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);

                    yield return new WaitForSeconds(1.5f);
                    MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                    MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
                }
                break;
            case 12:
                {
                    MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
                    // Slots 6 and 7 close in on slot 5, ending 100 units to its left and right at
                    // its height. Slot 5's position is read when each call starts, so if it sits
                    // at x = 390, they head to 290 and 490.
                    SetMoveTo(GetCharacterData(6), new Vector3(GetCharacterData(5).spineTransform.localPosition.x - 100, GetCharacterData(5).spineTransform.localPosition.y, 0), 2f);
                    SetMoveTo(GetCharacterData(7), new Vector3(GetCharacterData(5).spineTransform.localPosition.x + 100, GetCharacterData(5).spineTransform.localPosition.y, 0), 2f);
                    
                    yield return new WaitForSeconds(2.5f);

					// After the 2.5 s wait that covers the 2 s approach, all three move to x =
					// -1000 over 2.5 s. The 3 s wait lets the move finish before the manager is
					// called.
					SetMoveTo(GetCharacterData(5), new Vector3(-1000, GetCharacterData(5).spineTransform.localPosition.y, 0), 2.5f);
					SetMoveTo(GetCharacterData(6), new Vector3(-1000, GetCharacterData(6).spineTransform.localPosition.y, 0), 2.5f);
					SetMoveTo(GetCharacterData(7), new Vector3(-1000, GetCharacterData(7).spineTransform.localPosition.y, 0), 2.5f);

					yield return new WaitForSeconds(3.0f);

                    MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
                }
                break;
			case 15:
				{
					switch (strEventInfo)
					{
						case "talk":
							{
								// For "talk", step 15 has no staging and hands straight to the
								// manager. For "finish", it waits 1 s and then ends the scenario
								// instead.
								MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
							}
							break;
						case "finish":
							{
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



    /// <summary>
    /// The GameObject argument is ignored; the handler only starts the coroutine on this component.
    /// </summary>
    void Effect_2_21_Delegate(UnityEngine.GameObject targetObj)
    {
        StartCoroutine(Effect_2_21_DelegateRator());
    }

    IEnumerator Effect_2_21_DelegateRator()
    {
        // Tagged object 4 fades its alpha to 0 over 0.5 s, while tagged objects 1 to 3 are
        // switched off at once.
        ScenarioEffectObj targetBg = GetUsedObjectTag(4);
        targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0, 0, 0.5f, null, false);

        // Shifts slots 5 to 7 right by 1000, facing left. Slots 8 to 13, used next, are not
        // registered in StartEvent.
        SetTargetPosition(GetCharacterData(5), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(6), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(7), new UnityEngine.Vector3(1000f, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

        GetUsedObjectTag(1).cachedGameObject.SetActive(false);
        GetUsedObjectTag(2).cachedGameObject.SetActive(false);
        GetUsedObjectTag(3).cachedGameObject.SetActive(false);

        // Each of slots 8 to 13 slides to its own x at its current height, taking 2.1 to 2.5 s.
        // The 2.5 s wait matches the slowest move (slot 12), so every move ends before the manager
        // is called.
        SetMoveTo(GetCharacterData(8), new Vector3(370, GetCharacterData(8).spineTransform.localPosition.y, 0), 2.2f);
        SetMoveTo(GetCharacterData(9), new Vector3(400, GetCharacterData(9).spineTransform.localPosition.y, 0), 2.3f);
        SetMoveTo(GetCharacterData(10), new Vector3(330, GetCharacterData(10).spineTransform.localPosition.y, 0), 2.1f);
        SetMoveTo(GetCharacterData(11), new Vector3(520, GetCharacterData(11).spineTransform.localPosition.y, 0), 2.4f);
        SetMoveTo(GetCharacterData(12), new Vector3(500, GetCharacterData(12).spineTransform.localPosition.y, 0), 2.5f);
        SetMoveTo(GetCharacterData(13), new Vector3(460, GetCharacterData(13).spineTransform.localPosition.y, 0), 2.4f);

        yield return new WaitForSeconds(2.5f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
    }
}
