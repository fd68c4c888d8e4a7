/*
 * Drives scenario 27 of maker 1. The static EventFunc decides which talk counts and event strings
 * this scenario answers. StartEvent stages the background, five Spine characters and an item
 * sprite. The ScenarioEventExecute coroutine stages each talk and then hands control back through
 * ScenarioManager.Instance.CheckScenarioRator. Talk 17 does not advance by itself: it passes
 * Event27_16_Done to a shine effect, and that path freezes time, restages the scene and only then
 * advances. Talk 19 starts Event27_19_Rator, which keeps re-triggering electric particles on
 * characters 1 and 2. Talks 6, 17, 19 and 23 lock view control while they stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_27 : ScenarioCharacterEvent
{
	/// <summary>
	/// Runs once before the first access to this type's statics, such as the first EventFunc call,
	/// so _PopupName holds this scenario's prefab path before Show() or Popup() run.
	/// </summary>
	static ScenarioCharacterEvent_1_27()
	{
		_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_27";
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
	/// Returns true only for these pairs: talk 0 with "play", talks 1, 3, 6, 17, 19 and 23 with
	/// "talk", and talk 26 with "talk" or "finish". Any other count or string returns false and
	/// opens nothing. For example, (3, "talk") forwards an empty string to Popup(), while (26,
	/// "finish") forwards "finish".
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int viewMakerID = 1;
		int viewScenarioIndex = 27;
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
		case 1 :
		case 3 :
		case 6 :
		case 23 :
		case 17 :
		case 19 :
			switch (strEventInfo)
			{
			case "talk" : Popup().SetScenarioTalkEvent(viewMakerID, viewScenarioIndex, talkCount, ""); break; //시나리오 talk start event
			default : isExistEvent = false; break;
			}
			break;//일반대사
		case 26 :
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
		// Only the "play" event stages the scene, and base.StartEvent still runs after the switch
		// for every event value.
		switch (scEventInfo)
		{
		case "play" : //시나리오 시작 (초기값)
			
			//초기데이터 -----------------------
			
			//배경 연결 - ScenarioManager가 가진 Maker중 하나를 셋팅한다.
			bool isResultValue1 = ReadyBg("StageBg1_1_Maker"); //첫번째배경 갯수에따라 숫자를 셋팅 다중배경일경우 끌어옴 [StageColor1 or StageColor1,StageColor2]
			
			//캐릭터 데이터 만들기
			ReadySpineAdd(1, 5, 1, 0); //스파인 추가(와키린)
			ReadySpineAdd(2, 1003, 2, 0); //스파인 추가(샬레)
			ReadySpineAdd(3, 1403, 2, 0); //스파인 추가(보스1)
			ReadySpineAdd(4, 4, 1, 0); //스파인 추가(키란)
			ReadySpineAdd(5, 1303, 2, 0); //스파인 추가(첼로미너)
			
			//캐릭터 초기화 연출
			SetTargetPosition(GetCharacterData(1), new Vector3(-1000, -300, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-1000, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			// Character 3 is the only one placed facing left. Characters 1 and 2 start at x -1000
			// and characters 4 and 5 at x -2000, and later talks walk them in.
			SetTargetPosition(GetCharacterData(3), new Vector3(400, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(4), new Vector3(-2000, -150, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(-2000, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			
			// The item sprite is placed at x 1000, and its width and height are doubled from
			// whatever size GetAbleSprite gave it.
			ScenarioEffectObj itemObj = GetAbleSprite("EventItem1Atlas", "item", false, 0, 0);
			itemObj.cachedTransform.localPosition = new Vector3(1000, 100, 0);
			itemObj.ThisSprite.width *= 2;
			itemObj.ThisSprite.height *= 2;
			
			// Character 3 starts in "dead" with no follow-up animation, and talk 6 later switches
			// it to "scenario_1" and then "idle".
			GetCharacterData(3).SetAnimation("dead", 1, "", false);
			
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
			//[음산하다 잘그럴수도있지]
			SetViewMoveTo(new Vector3(-400, -100, 0), 1.0f, ScenarioEaseType.easeInOut);
			// The walk lasts 1.8 s but the advance comes after 1.5 s, so the next line starts
			// while characters 1 and 2 are still moving. Each keeps its current y.
			SetMoveTo(GetCharacterData(1), new Vector3(-500, GetCharacterData(1).spineTransform.localPosition.y, 0), 1.8f, ScenarioEaseType.linear, true);
			SetMoveTo(GetCharacterData(2), new Vector3(-450, GetCharacterData(2).spineTransform.localPosition.y, 0), 1.8f, ScenarioEaseType.linear, true);
			
			yield return new WaitForSeconds(1.5f);
			
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			
			break;
		case 3:
			//[아니!! 부모도 와보는게]
			SetViewMoveTo(new Vector3(500, 0, 0), 2.0f, ScenarioEaseType.easeInOut);
			
			// The wait matches the 2 s camera pan, so the advance lands as the pan ends.
			yield return new WaitForSeconds(2.0f);
			
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			break;
		
		case 6: //[약초 보러가기 전에]
			// View control stays locked through the walk and character 3's animation, and it is
			// unlocked only after the advance below.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			
			SetMoveTo(GetCharacterData(1), new Vector3(100, GetCharacterData(1).spineTransform.localPosition.y, 0), 1.2f, ScenarioEaseType.linear, true);
			SetMoveTo(GetCharacterData(2), new Vector3(50, GetCharacterData(2).spineTransform.localPosition.y, 0), 1.2f, ScenarioEaseType.linear, true);
			
			// The 2 s wait outlasts the 1.2 s walk. The animation then gets 1 s before the
			// advance.
			yield return new WaitForSeconds(2.0f);
			
			GetCharacterData(3).SetAnimation("scenario_1", 1, "idle", true);
			
			yield return new WaitForSeconds(1.0f);
			
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 17: //[장식품 만들러]
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			
			SetMoveTo(GetCharacterData(1), new Vector3(800, GetCharacterData(1).spineTransform.localPosition.y-100, 0), 3.0f, ScenarioEaseType.linear, true);
			SetMoveTo(GetCharacterData(2), new Vector3(800, GetCharacterData(2).spineTransform.localPosition.y-100, 0), 3.0f, ScenarioEaseType.linear, true);
			
			yield return new WaitForSeconds(1.0f);
			
			// Character 3 starts its own 3 s walk 1 s after characters 1 and 2, trailing them
			// toward x 800 and 100 below its current y.
			SetMoveTo(GetCharacterData(3), new Vector3(800, GetCharacterData(3).spineTransform.localPosition.y-100, 0), 3.0f, ScenarioEaseType.linear, true);
			// There is no advance in this branch, because Event27_16_Done, passed as the shine's
			// callback, leads to Event27_16_DoneRator, which advances and unlocks view control.
			// SetOrderInfos below runs right after the shine starts, before that callback.
			ShineEffect.Show().SetShineEffect(0.0f, 3.0f, Event27_16_Done, null, Color.black);
			break;
		case 19: //[보석을 사랑하는 보스]
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			
			GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
			
			yield return new WaitForSeconds(1.0f);
			
			// Event27_19_Rator has no exit of its own, so its particles keep flashing after this
			// talk advances.
			StartCoroutine("Event27_19_Rator");
		
			yield return new WaitForSeconds(0.5f);
			
			// Characters 1 and 2 switch to "dead" 0.5 s after the particle coroutine starts.
			GetCharacterData(1).SetAnimation("dead", 1, "", false);
			GetCharacterData(2).SetAnimation("dead", 1, "", false);
			
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 23: //[자원을 훔치다]
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			
			SetViewMoveTo(new Vector3(150, 0, 0), 1.0f, ScenarioEaseType.easeInOut);
			
			SetTargetPosition(GetCharacterData(4), new Vector3(-500, -300, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(-500, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			
			// Characters 4 and 5 are snapped to x -500 and walked in over 2 s. Their target y is
			// read from characters 1 and 2, not from themselves.
			SetMoveTo(GetCharacterData(4), new Vector3(-300, GetCharacterData(1).spineTransform.localPosition.y, 0), 2.0f, ScenarioEaseType.linear, true);
			SetMoveTo(GetCharacterData(5), new Vector3(-200, GetCharacterData(2).spineTransform.localPosition.y, 0), 2.0f, ScenarioEaseType.linear, true);
			
			yield return new WaitForSeconds(2.0f);
			
			ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 26: //[이제 계곡 쪽에 있는 재료들을 가지러 갈 꺼에요!
			switch (strEventInfo)
			{
			case "talk" :
				//[아이템 먹는 염장]
				
				//다음 스크립트
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			case "finish" :
				// Finish waits 1 s before SetScenarioFinish, while "talk" only advances.
				yield return new WaitForSeconds(1.0f);
				
				SetScenarioFinish(); //시나리오 끝 
				break; //@ENCODE_2
			}
			break;
		
		// Talk 18 has no staging and only reaches SetOrderInfos.
		case 18: //난이도가 어려우니
			break;
		}
		
		//대사정보 및 순서정보 셋팅
		SetOrderInfos();
		
		yield return null;
	}
	
	/// <summary>
	/// Setting Time.timeScale to 0 halts scaled waits such as WaitForSeconds. The coroutine started
	/// next measures time unscaled and restores the time scale.
	/// </summary>
	private void Event27_16_Done()
	{
		Time.timeScale = 0.0f;
		
		StartCoroutine("Event27_16_DoneRator");
	}
	
	private IEnumerator Event27_16_DoneRator()
	{
		float timer = 0.0f;
		while(true)
		{
			// Unscaled delta is summed because a scaled wait would never finish at timeScale 0,
			// and the loop exits on the first frame past 1.5 s.
			timer += Time.unscaledDeltaTime;
			
			if(timer > 1.5f)
			{
				break;
			}
			
			yield return null;
		}
		 
		// Time is restored before restaging, so the walks and the 2 s wait below run at normal
		// speed.
		Time.timeScale = 1.0f;
		
		GetUsedObject(0).ThisSprite.alpha = 0.0f; //@OFFSET
		
		ScenarioEffectObj targetBg = GetAbleSprite("ColorBg3Atlas", "black", true, 0, 0);
		// The black sprite is shifted 500 right of where GetAbleSprite placed it and scaled 2x.
		targetBg.cachedTransform.localPosition += new Vector3(500,0,0); //@OFFSET
		targetBg.cachedTransform.localScale *= 2.0f;
		
		SetTargetPosition(GetCharacterData(1), new Vector3(-900, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
		SetTargetPosition(GetCharacterData(2), new Vector3(-900, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
		SetTargetPosition(GetCharacterData(3), new Vector3(-500, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
		
		SetMoveTo(GetCharacterData(1), new Vector3(400, GetCharacterData(1).spineTransform.localPosition.y, 0), 2.0f, ScenarioEaseType.linear, true);
		SetMoveTo(GetCharacterData(2), new Vector3(300, GetCharacterData(2).spineTransform.localPosition.y, 0), 2.0f, ScenarioEaseType.linear, true);
		// Character 3's target y comes from character 2, and it walks for 1.5 s while the others
		// take 2 s.
		SetMoveTo(GetCharacterData(3), new Vector3(700, GetCharacterData(2).spineTransform.localPosition.y, 0), 1.5f, ScenarioEaseType.linear, true);
		
		yield return new WaitForSeconds(2.0f);
		
		// Re-targeting character 3 to its own current position flips it to face left without
		// moving it.
		SetTargetPosition(GetCharacterData(3), GetCharacterData(3).commonCached.cachedTransform.localPosition, ScenarioMoveType.moveTo, ScenarioFace.left);
		
		// This is where talk 17 finally unlocks view control and advances.
		ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
		ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
	}
	
	private IEnumerator Event27_19_Rator()
	{
		// Both particles come from this one prefab path, and NGUITools.AddChild instantiates each
		// loaded prefab under a character's skeleton.
		string parString = "Prefabs/Particle/Electric_Scenario_27_1";
		ParticleControl bossParticleControl1 = null;
		
		{
			GameObject targetParticle = null; 
			
			targetParticle = Resources.Load(parString) as GameObject;
			targetParticle = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, targetParticle);
			bossParticleControl1 = targetParticle.GetComponent<ParticleControl>();
		}
		
		bossParticleControl1.cachedTransform.localScale = new Vector3(1, 1, 1);
		bossParticleControl1.cachedTransform.localPosition = new Vector3(100, 50, 0);
		// Sorting one above the skeleton's renderer draws the particle in front of the character.
		bossParticleControl1.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		// With ignoreTimeScale set, the particle keeps running even if Time.timeScale changes.
		bossParticleControl1.ignoreTimeScale = true;
		
		ParticleControl bossParticleControl2 = null;
		
		{
			GameObject targetParticle = null; 
			
			targetParticle = Resources.Load(parString) as GameObject;
			targetParticle = NGUITools.AddChild(GetCharacterData(2).spineSkeleton.cachedGameObject, targetParticle);
			bossParticleControl2 = targetParticle.GetComponent<ParticleControl>();
		}
		
		bossParticleControl2.cachedTransform.localScale = new Vector3(1, 1, 1);
		bossParticleControl2.cachedTransform.localPosition = new Vector3(100, 50, 0);
		bossParticleControl2.SetSortingOrder(GetCharacterData(2).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		bossParticleControl2.ignoreTimeScale = true;
		
		// The loop has no exit. Every 0.2 s it deactivates and reactivates one particle object in
		// the same frame, alternating between the two, so each one is re-enabled every 0.4 s.
		while(true) 
		{
			yield return new WaitForSeconds(0.2f);
			bossParticleControl1.cachedGameObject.SetActive(false);
			bossParticleControl1.cachedGameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.2f);
			bossParticleControl2.cachedGameObject.SetActive(false);
			bossParticleControl2.cachedGameObject.SetActive(true);
		}
	}
}
