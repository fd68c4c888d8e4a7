/*
 * Drives one scripted character scene, identified by main number 1 and sub number 12. The static
 * EventFunc maps a talk count and event string to a play event on the Show() instance or a talk
 * event on the Popup() instance, and returns false for any pair it does not handle. On the play
 * event, StartEvent stages a background and sixteen Spine characters: four in the middle and two
 * groups of six on either side. ScenarioEventExecute then runs one coroutine step per talk count
 * that animates those characters and moves the view. It ends most steps by calling
 * ScenarioManager.Instance.CheckScenarioRator, and a looping sound coroutine runs from step 6
 * until step 7 stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_12 : ScenarioCharacterEvent
{
	/// <summary>
	/// This runs once, before EventFunc or any instance first executes, so the popup prefab path is
	/// set before the scene can be opened.
	/// </summary>
	static ScenarioCharacterEvent_1_12()
	{
		ScenarioCharacterEvent_1_12._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_12";
	}
	
	protected override void onInit() { base.onInit(); }
	
	public override void OnStart() { base.OnStart(); }
	
	/// <summary>
	/// Only talk count 0 with "play" and talk counts 4, 5, 6, 7, 8, 10 and 12 with "talk" return
	/// true. For example, (4, "talk") opens a talk event and returns true, (4, "play") returns
	/// false, and (9, "talk") hits the outer default and returns false.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo) // static, 이벤트 찾는 곳
	{
		int mainNo = 1;
		int subNo = 12;
		bool ret = true;
		
		switch (talkCount)
		{
		case 0: // Event1
			switch (strEventInfo)
		{
		case "play":
			ScenarioCharacterBasic.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
			break;
		default:
			ret = false;
			break;
		}
			break;
		
		case 4: // Event2
			switch (strEventInfo)
		{
		case "talk":
			// The talk branches pass string.Empty rather than strEventInfo, so the receiver gets
			// the talk count but not the "talk" string.
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
		case 5: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
		case 6: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
		case 7: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
		case 8: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
			
		case 10: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
		case 12: // Event2
			switch (strEventInfo)
		{
		case "talk":
			ScenarioCharacterBasic.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			ret = false;
			break;
		}
			break;
			
		default:
			ret = false;
			break;
		}
		
		return ret;
	}
	
	#region 함수 오버라이딩
	/// <summary>
	/// Only "play" stages characters; for any other scEventInfo the switch does nothing and
	/// base.StartEvent still runs.
	/// </summary>
	protected override void StartEvent()
	{
		switch (scEventInfo)
		{
		case "play":
			ReadyBg("StageBg1_2_Maker");
			
			// Each call takes a slot number first, and later code reaches the character through
			// that slot with GetCharacterData. Slots 1 to 4 are the middle group, 5 to 10 the left
			// group and 11 to 16 the right group.
			ReadySpineAdd(1, 4, 1);
			ReadySpineAdd(2, 5, 2);
			ReadySpineAdd(3, 1003, 3);
			ReadySpineAdd(4, 1303, 3);
			ReadySpineAdd(5, 1206, 1);
			ReadySpineAdd(6, 1103, 2);
			ReadySpineAdd(7, 1201, 3);
			ReadySpineAdd(8, 1201, 3);
			ReadySpineAdd(9, 1206, 2);
			ReadySpineAdd(10, 1206, 2);
			ReadySpineAdd(11, 1103, 1);
			ReadySpineAdd(12, 1103, 2);
			ReadySpineAdd(13, 1201, 3);
			ReadySpineAdd(14, 1201, 3);
			ReadySpineAdd(15, 1206, 2);
			ReadySpineAdd(16, 1206, 1);
			
			// The four middle characters step 100 units toward each other: slots 1 and 3 move
			// right, and slots 2 and 4 move left.
			SetTargetPosition(GetCharacterData(1), new Vector3(100, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-100, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(3), new Vector3(100, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-100, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			
			// Each flanking character gets its own integer offset between these two bounds. The
			// crowd therefore ends up unevenly spaced, at a different spread on each run.
			int basetoRand = 450;
			int outtoRand = 550;
			
			// Slots 5 to 10 move left by roughly 450 to 550 units and face right, toward the
			// middle group.
			SetTargetPosition(GetCharacterData(5), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(6), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(7), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(10), new Vector3(Random.Range(-basetoRand, -outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			
			// Slots 11 to 16 move right by 450 to 549 units, since the integer Random.Range
			// excludes its upper bound, and face left.
			SetTargetPosition(GetCharacterData(11), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(12), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(13), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(14), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(15), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(16), new Vector3(Random.Range(basetoRand, outtoRand), 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			
			break;
		}
		
		base.StartEvent();
	}
	#endregion
	
	#region 직접 구현 함수
	/// <summary>
	/// Each talk count runs its own timed sequence. All cases then fall through to SetOrderInfos,
	/// including case 0 when strEventInfo is not "play".
	/// </summary>
	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		
		switch (talkCount)
		{
		case 0: // Event1
			switch (strEventInfo)
			{
			case "play":
				yield return new WaitForSeconds(1f);
				
				ScenarioManager.Instance.CheckScenarioRator();
				
				break;
			}
			break;
			
		case 4: // Event2
			
			// View control stays off for the whole step and is turned back on only after
			// CheckScenarioRator.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			
			SkeletonAnimation targetSkeleton = GetCharacterData(5).spineSkeleton;
			// This scale is read before the scale action starts, so the target is 1.5 times the
			// starting size; for example, (1, 1, 1) grows to (1.5, 1.5, 1.5).
			Vector3 basicScale = targetSkeleton.cachedTransform.localScale;
			
			Common_Action targetAction = NGUITools.AddMissingComponent<Common_Action>(targetSkeleton.cachedGameObject);
			targetAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(5).spineSkeleton, basicScale * 1.5f, 0f, 1f, null, true);
			
			GameObject effect = null;
			string bossparticle = "Prefabs/Particle/BossEffect_3";
			
			effect = Resources.Load(bossparticle) as GameObject;
			// The particle is parented to the slot 5 skeleton, so it follows that character and
			// sits 100 units above its origin.
			effect = NGUITools.AddChild(targetSkeleton.cachedGameObject, effect);
			ParticleControl bossParticleControl = effect.GetComponent<ParticleControl>();
			
			bossParticleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			bossParticleControl.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			
			// One below the skeleton's sorting order draws the particle behind that character.
			bossParticleControl.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder - 1);
			bossParticleControl.ignoreTimeScale = true;
			
			// The camera pans and zooms over 0.5 seconds, and the 2-second wait below lets both
			// finish.
			SetViewMoveTo(new Vector3(-250, -100, 0), 0.5f, ScenarioEaseType.easeInOut);
			SetViewZoom(ScenarioEaseType.easeInOut, 1.3f, 0.5f);
			
			yield return new WaitForSeconds(2f);
			
			ScenarioManager.Instance.CheckScenarioRator();
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			
			break;
			
		case 5: // Event2
			yield return new WaitForSeconds(1f);

			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false);

			yield return new WaitForSeconds(1f);

			GetCharacterData(5).SetAnimation("win", 1, "idle", true);

			yield return new WaitForSeconds(1f);

			ScenarioManager.Instance.CheckScenarioRator();

			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			
			break;
			
		case 6: // Event2
			yield return new WaitForSeconds(1f);
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			
			// This resets the pan and zoom set in step 4 back to the origin at zoom 1.
			SetViewMoveTo(new Vector3(0, 0, 0), 1f, ScenarioEaseType.easeInOut);
			SetViewZoom(ScenarioEaseType.easeInOut, 1f, 1f);
			
			yield return new WaitForSeconds(1f);
			
			GetCharacterData(5).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(6).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(7).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(8).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(9).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(10).SetAnimation("skill", 0, "idle", true);
			
			GetCharacterData(11).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(12).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(13).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(14).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(15).SetAnimation("skill", 0, "idle", true);
			GetCharacterData(16).SetAnimation("skill", 0, "idle", true);
			
			yield return new WaitForSeconds(1.5f);
			
			SetShake(1f, 20f);
			
			// Random.Range(8, 11) yields 8, 9 or 10, so each middle character plays at 0.8, 0.9 or
			// 1.0 speed. Their damage animations therefore fall out of step.
			GetCharacterData(1).spineSkeleton.timeScaleRate = Random.Range(8, 11) * 0.1f;
			GetCharacterData(2).spineSkeleton.timeScaleRate = Random.Range(8, 11) * 0.1f;
			GetCharacterData(3).spineSkeleton.timeScaleRate = Random.Range(8, 11) * 0.1f;
			GetCharacterData(4).spineSkeleton.timeScaleRate = Random.Range(8, 11) * 0.1f;
			
			// The coroutine is started by name because Unity's StopCoroutine with a string, used
			// in step 7, only stops coroutines started by that same string.
			StartCoroutine("DamageSoundLoopRator");
			
			GetCharacterData(1).SetAnimation("damage", 0, "idle", true);
			GetCharacterData(2).SetAnimation("damage", 0, "idle", true);
			GetCharacterData(3).SetAnimation("damage", 0, "idle", true);
			GetCharacterData(4).SetAnimation("damage", 0, "idle", true);
			
			yield return new WaitForSeconds(1.5f);
			
			SetShake(1f, 30f);
			
			yield return new WaitForSeconds(1.5f);
			
			ScenarioManager.Instance.CheckScenarioRator();
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			
			break;
			
		case 7: // Event2
			yield return new WaitForSeconds(1f);
			
			// Only the talk view is switched off here, and this case does not switch it back on.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			StopCoroutine("DamageSoundLoopRator");
			
			// An empty follow-up animation leaves the four middle characters on their "dead" pose
			// instead of returning to idle.
			GetCharacterData(1).SetAnimation("dead", 1, string.Empty, true);
			GetCharacterData(2).SetAnimation("dead", 1, string.Empty, true);
			GetCharacterData(3).SetAnimation("dead", 1, string.Empty, true);
			GetCharacterData(4).SetAnimation("dead", 1, string.Empty, true);
			
			yield return new WaitForSeconds(1.5f);
			
			// CheckScenarioRator runs before the crowd is reset to idle, so the reset happens
			// alongside whatever the manager does next.
			ScenarioManager.Instance.CheckScenarioRator();
			
			GetCharacterData(5).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(6).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(7).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(8).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(9).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(10).SetAnimation("idle", 0, "idle", true);
			
			GetCharacterData(11).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(12).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(13).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(14).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(15).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(16).SetAnimation("idle", 0, "idle", true);
			
			break;
		case 8: // Event2
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			
			yield return new WaitForSeconds(1f);
			
			// The label text comes from the current maker's comment rather than from this class.
			string strComment = ScenarioManager.Instance.lastExecuteMaker.makerInfo.textComment;
			
			{
				ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				labelObj.ThisWiget.width = 1000;
				labelObj.ThisWiget.height = 300;
				labelObj.ThisWiget.alpha = 0f;
				
				// The label fades in over 0.5 seconds from alpha 0. The 2-second wait holds it,
				// and then it fades out over another 0.5 seconds.
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f);
				
				yield return new WaitForSeconds(2f);
				
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f);
			}
			
			yield return new WaitForSeconds(1f);
			
			// The maker is advanced to its next talk info before CheckScenarioRator runs, so the
			// manager sees the entry after the caption that was just shown.
			ScenarioManager.Instance.lastExecuteMaker.NextTalkInfoMaker();
			
			ScenarioManager.Instance.CheckScenarioRator();
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);
			
			break;
			
		// Same caption sequence as step 8, but it reads the maker's comment after that step's
		// NextTalkInfoMaker call.
		case 10: // Event2
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			
			yield return new WaitForSeconds(1f);
			
			string set2String = ScenarioManager.Instance.lastExecuteMaker.makerInfo.textComment;
			
			{
				ScenarioEffectObj labelObj = GetAbleLabel(set2String, NGUIText.Alignment.Center, 1000);
				labelObj.ThisWiget.width = 1000;
				labelObj.ThisWiget.height = 300;
				labelObj.ThisWiget.alpha = 0f;
				
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f);
				
				yield return new WaitForSeconds(2f);
				
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f);
			}
			
			yield return new WaitForSeconds(1f);
			
			ScenarioManager.Instance.lastExecuteMaker.NextTalkInfoMaker();
			
			ScenarioManager.Instance.CheckScenarioRator();
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);
			
			break;
		case 12: // Event2
			
			// This restores the talk view that steps 7, 8 and 10 switch off.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);

			yield return new WaitForSeconds(1f);
			
			ScenarioManager.Instance.CheckScenarioRator();
			
			break;
		}
		
		SetOrderInfos();
		
		yield return null;
	}
	
	/// <summary>
	/// The loop never exits by itself: it runs until StopCoroutine in step 7 or until Unity stops
	/// the object's coroutines. Each pause is Random.Range(3, 12) times 0.1, which gives 0.3 to 1.1
	/// seconds between damage sounds.
	/// </summary>
	IEnumerator DamageSoundLoopRator()
	{
		while (true)
		{
			SingleInstance<SoundManager>.Instance.playEffectOne("Sound_GamePlay_Character_Common", "damage_2");
			yield return new WaitForSeconds(Random.Range(3, 12) * 0.1f);
		}
	}
	#endregion
}
