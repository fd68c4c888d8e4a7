/*
 * Drives scenario 29 of maker 1. EventFunc accepts talk 0 with "play", talks 1 and 2 with "talk",
 * and talk 4 with "talk" or "finish". StartEvent stages the background, five Spine entries and an
 * item sprite. ScenarioEventExecute stages each talk before calling
 * ScenarioManager.Instance.CheckScenarioRator or SetScenarioFinish. Talk 2 shows the maker's
 * textComment as a fading caption and switches the maker's talk info. Talk 4 "talk" tints the
 * screen red and attaches three fire particles under used object tag 1, and talk 4 "finish" walks
 * characters 1 and 2 in as the scenario ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_29 : ScenarioCharacterEvent
{
	/// <summary>
	/// Runs once before the first access to this type's statics, so _PopupName is set before
	/// EventFunc calls Show() or Popup().
	/// </summary>
	static ScenarioCharacterEvent_1_29()
	{
		_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_29";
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
	/// Anything but the listed pairs returns false, for example (3, "talk") or (1, "finish"). Talks
	/// 1 and 2 forward an empty string, and talk 4 forwards the event string itself.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int viewMakerID = 1;
		int viewScenarioIndex = 29;
		bool isExistEvent = true;
		switch (talkCount)
		{
		case 0:
			switch (strEventInfo)
			{
			case "play" : Show().SetScenarioPlayEvent(viewMakerID, viewScenarioIndex, talkCount, strEventInfo, false); break; //시나리오 시작 
			default : isExistEvent = false; break;
			}
			break; //play(0)
		case 1:
		case 2:
			switch (strEventInfo)
			{
			case "talk" : Popup().SetScenarioTalkEvent(viewMakerID, viewScenarioIndex, talkCount, ""); break; //시나리오 talk start event
			default : isExistEvent = false; break;
			}
			break;//일반대사
		case 4 :
			switch (strEventInfo)
			{
			case "talk" : Popup().SetScenarioTalkEvent(viewMakerID, viewScenarioIndex, talkCount, "talk"); break; //대사 talk event
			case "finish" : Popup().SetScenarioTalkEvent(viewMakerID, viewScenarioIndex, talkCount, "finish"); break; //대사 finish event
			default : isExistEvent = false; break;
			}
			break; //일반대사(with button)
		default : isExistEvent = false; break;
		}
		
		return isExistEvent;
	}
	
	//시작스크립트
	override protected void StartEvent()
	{
		// Only "play" stages the scene, and base.StartEvent follows for any event value.
		switch (scEventInfo)
		{
		case "play" : //시나리오 시작 (초기값)
			
			//초기데이터 -----------------------
			
			//배경 연결 - ScenarioManager가 가진 Maker중 하나를 셋팅한다.
			bool isResultValue1 = ReadyBg("StageBg1_1_Maker"); //첫번째배경 갯수에따라 숫자를 셋팅 다중배경일경우 끌어옴 [StageColor1 or StageColor1,StageColor2]
			
			//캐릭터 데이터 만들기
			ReadySpineAdd(1, 4, 1, 0); //스파인 추가(캐릭터3)
			ReadySpineAdd(2, 1303, 2, 0); //스파인 추가(첼로미너)
			ReadySpineAdd(3, 1204, 1, 0); //스파인 추가(미르)
			ReadySpineAdd(4, 1403, 2, 0); //스파인 추가(보스)
			ReadySpineAdd(5, 1208, 3, 0); //이펙트
			
			//캐릭터 초기화 연출
			SetTargetPosition(GetCharacterData(1), new Vector3(-2000, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			// Characters 1 and 2 wait offscreen at x -2000, and talk 4 "finish" walks them in.
			SetTargetPosition(GetCharacterData(2), new Vector3(-2000, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-400, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-300, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(150, -180, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			// Entry 5 is held in "dead" from the start, and no talk in this file changes it.
			GetCharacterData(5).SetAnimation("dead", 1, "", false);
			
			ScenarioEffectObj itemObj = GetAbleSprite("EventItem2Atlas", "item", false, 0, 1);
			// The item sprite sits at (400, 0) and keeps its size from GetAbleSprite.
			itemObj.cachedTransform.localPosition = new Vector3(400, 0, 0);
			break;
		}
		
		base.StartEvent();
	}
	
	//시나리오 시작처리
	override protected IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		//기본처리
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		
		//대사별 전처리
		switch (talkCount)
		{
		case 0 :
			switch (strEventInfo)
			{
			// Play needs no staging here, so it advances at once.
			case "play" :
				//다음 스크립트
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			}
			break;
		case 1:
			//[습한 걸 봐서는 장마 이후인건가?]
			yield return new WaitForSeconds(2.0f);
			
			// Talk 1 only waits 2 s before advancing.
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			break;
		case 2:
			//[약초 보러가기 전에]
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			
			yield return new WaitForSeconds(1.0f);
			
			// The caption text is read from the last executed maker's info rather than written
			// here.
			string com1 = ScenarioManager.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj label1 = GetAbleLabel(com1, NGUIText.Alignment.Center, 1000);
			label1.ThisLabel.color = Giant2Color;
			label1.ThisWiget.width = 1000;
			label1.ThisWiget.height = 300;
			// The label starts fully transparent so the ActionAlpha call below can fade it in.
			label1.ThisWiget.alpha = 0.0f;
			
			label1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, label1.ThisWiget, 1.0f, 0, 0.5f, null, false);
			
			// The caption stays up about 2 s from the start of the fade-in. The fade-out then gets
			// 1 s before the talk info changes.
			yield return new WaitForSeconds(2.0f);
			
			label1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, label1.ThisWiget, 0.0f, 0, 0.5f, null, false);
			
			yield return new WaitForSeconds(1.0f);
			
			// The talk info is switched before CheckScenarioRator is called, so progression
			// continues from the changed info.
			ScenarioManager.Instance.lastExecuteMaker.NextTalkInfoMaker(); //상황 변경
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			
			// View control is unlocked only after the advance, as in the other staged talks.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 4:
			switch (strEventInfo)
			{
			case "talk" : //[아닌데?]
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
		
				// Character 3 plays "skill" and then returns to "idle", and the red overlay
				// appears 2 s later.
				GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
				
				yield return new WaitForSeconds(2.0f);

				ScenarioEffectObj targetBg = GetAbleSprite("ColorBg2Atlas", "red", true, -1, 0);
				// The red sprite starts at alpha 0 and doubled scale. The fade below raises it to
				// 0.8, not full opacity.
				targetBg.ThisSprite.alpha = 0.0f;
				targetBg.cachedTransform.localScale *= 2.0f;
		
				targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0.8f, 0.0f, 0.5f, null, false);
				
				yield return new WaitForSeconds(1.0f);
				
				GameObject fireObj1 = null;
				{
					string strFireParticle = "Prefabs/Particle/ScenarioFireEffect";
					fireObj1 = Resources.Load(strFireParticle) as GameObject;
				}
				// NGUITools.AddChild instantiates the loaded prefab under used object tag 1, and
				// the variable now holds the new child instead of the prefab.
				fireObj1 = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, fireObj1);
				{
					ParticleControl bossParticleControl = fireObj1.GetComponent<ParticleControl>();
					bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
					bossParticleControl.cachedTransform.localPosition = new Vector3(0, 100, 0);
					// Sorting one above the parent panel draws each fire in front of it. The three
					// fires differ only in local position: (0, 100), (-150, -50) and (100, -70).
					bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				}
				
				GameObject fireObj2 = null;
				{
					string strFireParticle = "Prefabs/Particle/ScenarioFireEffect";
					fireObj2 = Resources.Load(strFireParticle) as GameObject;
				}
				fireObj2 = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, fireObj2);
				{
					ParticleControl bossParticleControl = fireObj2.GetComponent<ParticleControl>();
					bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
					bossParticleControl.cachedTransform.localPosition = new Vector3(-150, -50, 0);
					bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				}
				
				GameObject fireObj3 = null;
				{
					string strFireParticle = "Prefabs/Particle/ScenarioFireEffect";
					fireObj3 = Resources.Load(strFireParticle) as GameObject;
				}
				fireObj3 = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, fireObj3);
				{
					ParticleControl bossParticleControl = fireObj3.GetComponent<ParticleControl>();
					bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
					bossParticleControl.cachedTransform.localPosition = new Vector3(100, -70, 0);
					bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				}
				
				// The advance follows straight after the fires are attached, with no wait.
				ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
				break;
			case "finish" :
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
				
				SetViewMoveTo(new Vector3(-300, 0, 0), 1.0f, ScenarioEaseType.easeInOut);
				// The pan to x -300 and the 1.3 zoom start together with the walk below.
				SetViewZoom(ScenarioEaseType.easeInOut, 1.3f, 1);
				
				SetTargetPosition(GetCharacterData(1), new Vector3(-2000, -300, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
				SetTargetPosition(GetCharacterData(2), new Vector3(-2000, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
				
				SetMoveTo(GetCharacterData(1), new Vector3(400, GetCharacterData(1).spineTransform.localPosition.y, 0), 2.5f, ScenarioEaseType.linear, true);
				SetMoveTo(GetCharacterData(2), new Vector3(370, GetCharacterData(2).spineTransform.localPosition.y, 0), 2.5f, ScenarioEaseType.linear, true);
				
				// The characters run for 2.5 s but SetScenarioFinish is called after 1.3 s, so the
				// scenario ends while they are still moving.
				yield return new WaitForSeconds(1.3f);
				
				SetScenarioFinish(); //시나리오 끝 
				break; //@ENCODE_2
			}
			break;
		}
		
		//대사정보 및 순서정보 셋팅
		SetOrderInfos();
		
		yield return null;
	}
}
