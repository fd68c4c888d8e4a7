/*
 * Plays the timed scenario scene for main number 2, sub number 14. The static EventFunc passes
 * each talk step to a ScenarioCharacterBasic popup. The popup's prefab path is stored by the
 * static constructor in a field shared through PopupInstance<ScenarioCharacterBasic>. For the
 * "play" info, StartEvent places the background and five spine characters. ScenarioEventExecute
 * then runs each step as a coroutine and, when a sequence is done, calls
 * ScenarioManager.Instance.CheckScenarioRator or SetScenarioFinish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_2_14 : ScenarioCharacterEvent {
	public ScenarioCharacterEvent_2_14(){
	}

	/// <summary>
	/// Runs once, before EventFunc is first called or an instance is first built, so the path is
	/// already set when Show or Popup is reached.
	/// </summary>
	static ScenarioCharacterEvent_2_14() {
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_14";
	}

	protected override void onInit() {
		base.onInit ();
	}
	
	public override void OnStart() {
		base.OnStart();
	}
	
	/// <summary>
	/// Returns true only for the steps this scene handles: talkCount 0 with any info, or 13 with
	/// "talk" or "finish". For example, (13, "skip") and (5, "talk") both return false and touch no
	/// popup.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo){
		int mainNo = 2;
		int subNo = 14;
		
		bool isString = true;
		
		switch(talkCount)
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>.Show()
				.SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
			break;
		case 13:
			switch(strEventInfo){
			case "talk" :
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
				break;
			case "finish" :
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
				break;
			default:
				isString = false;
				break;
			}
			break;
		default:
			isString = false;
			break;
		}
		
		return isString;
	}

	/// <summary>
	/// Only scEventInfo "play" places anything here; base.StartEvent is called after the placing in
	/// every case.
	/// </summary>
	protected override void StartEvent ()
	{
		switch(scEventInfo){
		case "play" :
			ReadyBg("StageBg2_2_Maker");

			// The slot numbers 1 to 5 given here are the numbers later passed to GetCharacterData.
			ReadySpineAdd(1, 4);
			ReadySpineAdd(2, 5,3);
			ReadySpineAdd(3, 1303,2);
			ReadySpineAdd(4, 2104,2);
			ReadySpineAdd(5, 2002,2);

			// These are moveBy offsets: characters 1 to 4 start left of their base and face right,
			// while character 5 starts 390 to the right, faces them and plays "dead" with no
			// follow-up animation.
			SetTargetPosition(GetCharacterData(1), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-350, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-400, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

			GetCharacterData(5).SetAnimation("dead", 1, string.Empty);
			break;
		}
		
		base.StartEvent ();
	}

	/// <summary>
	/// SetOrderInfos and a one-frame yield follow every path, including talk steps and infos that
	/// no case matches.
	/// </summary>
	protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute (mainNo, subNo, talkCount, strEventInfo);
		
		switch(talkCount)
		{
		case 0:
			switch(strEventInfo){
			case "play" :
				// Timeline: the view pan and character 3's walk start together, the skill plays at
				// 1.5 s, and six heal particles spawn from 2.5 s at 0.2 s intervals. Character 5
				// plays scenario_1 at 5.7 s, character 4 walks to x 200 at 6.2 s, and
				// CheckScenarioRator is called at 7.7 s.
				SetViewMoveBy(new Vector3(150, 0, 0), 1.0f, ScenarioEaseType.linear);
				SetMoveTo(GetCharacterData(3), new Vector3(0, GetCharacterData(4).spineTransform.localPosition.y, 0), 1.0f, ScenarioEaseType.linear);
				
				yield return new WaitForSeconds(1.5f);
				GetCharacterData(3).SetAnimation("skill", 1, "idle");
				yield return new WaitForSeconds(1.0f);
				for(int i=0; i<6; i++){
					string targetParticle = string.Empty;
					ParticleControl healParticle = null;
					targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
					GameObject effect = Resources.Load (targetParticle) as GameObject;
					// Each particle is parented to character 5's object, so it stays placed
					// relative to that character.
					effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
					healParticle = effect.GetComponent<ParticleControl>();
					// Integer Random.Range excludes its maximum, so x lands in 50 to 249 and y in
					// 0 to 149.
					healParticle.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100)+150
					                                                         , UnityEngine.Random.Range(0, 150), 0);
					// A sorting order 10 above character 5's renderer draws the heal particles in
					// front of that character.
					healParticle.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder+10, 0
					                             , NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
					yield return new WaitForSeconds(0.2f);
				}
				
				yield return new WaitForSeconds(2.0f);
				GetCharacterData(5).SetAnimation("scenario_1", 1, "idle");
				
				yield return new WaitForSeconds(0.5f);
				SetMoveTo(GetCharacterData(4), new Vector3(200, GetCharacterData(4).spineTransform.localPosition.y, 0), 1.0f, ScenarioEaseType.linear);
				
				yield return new WaitForSeconds(1.5f);
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			}
			break;
		case 13:
			switch(strEventInfo){
			case "talk" :
				// "talk" only calls CheckScenarioRator; "finish" waits one second before
				// SetScenarioFinish.
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			case "finish" :
				yield return new WaitForSeconds(1.0f);
				SetScenarioFinish();
				break;
			}
			break;
		}
		
		SetOrderInfos();
		yield return null;
	}

	private void Effect_2_21_Delegate(GameObject targetObj){
		StartCoroutine(Effect_2_21_DelegateRator());
	}

	private IEnumerator Effect_2_21_DelegateRator(){
		ScenarioEffectObj targetBg = GetUsedObjectTag(4);
		targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0.0f, 0.0f, 0.5f);
		
		SetTargetPosition(GetCharacterData(5), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
		SetTargetPosition(GetCharacterData(6), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
		SetTargetPosition(GetCharacterData(7), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
		GetUsedObjectTag(1).cachedGameObject.SetActive(false);
		GetUsedObjectTag(2).cachedGameObject.SetActive(false);
		GetUsedObjectTag(3).cachedGameObject.SetActive(false);
		
		SetMoveTo(GetCharacterData(8), new Vector3(370, GetCharacterData(8).spineTransform.localPosition.y, 0)
		          , 2.2f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(9), new Vector3(400, GetCharacterData(9).spineTransform.localPosition.y, 0)
		          , 2.3f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(10), new Vector3(330, GetCharacterData(10).spineTransform.localPosition.y, 0)
		          , 2.1f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(11), new Vector3(520, GetCharacterData(11).spineTransform.localPosition.y, 0)
		          , 2.4f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(12), new Vector3(500, GetCharacterData(12).spineTransform.localPosition.y, 0)
		          , 2.5f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(13), new Vector3(460, GetCharacterData(13).spineTransform.localPosition.y, 0)
		          , 2.4f, ScenarioEaseType.linear);
		
		yield return new WaitForSeconds(2.5f);
		ScenarioManager.Instance.CheckScenarioRator();
		ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
	}
}
