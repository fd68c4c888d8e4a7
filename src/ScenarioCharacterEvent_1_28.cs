using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_28 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_1_28()
	{
		_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_28";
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
		int viewMakerID = 1;
		int viewScenarioIndex = 28;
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
		switch (scEventInfo)
		{
		case "play" : //시나리오 시작 (초기값)
			
			//초기데이터 -----------------------
			
			//배경 연결 - ScenarioManager가 가진 Maker중 하나를 셋팅한다.
			bool isResultValue1 = ReadyBg("StageBg1_1_Maker"); //첫번째배경 갯수에따라 숫자를 셋팅 다중배경일경우 끌어옴 [StageColor1 or StageColor1,StageColor2]
			
			//캐릭터 데이터 만들기
			ReadySpineAdd(1, 4, 1, 0); //스파인 추가(캐릭터3)
			ReadySpineAdd(2, 5, 2, 0); //스파인 추가(캐릭터9)
			ReadySpineAdd(3, 1003, 3, 0); //스파인 추가(샬레)
			ReadySpineAdd(4, 1303, 2, 0); //스파인 추가(첼로미너)
			ReadySpineAdd(5, 1403, 2, 0); //스파인 추가(보스)
			
			//캐릭터 초기화 연출
			SetTargetPosition(GetCharacterData(1), new Vector3(-400, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-500, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-600, -150, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-600, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(100, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
			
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
			case "play" :
				//다음 스크립트
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			}
			break;
		case 1 :
			switch (strEventInfo)
			{
			case "talk" : //[여기서 말이야. 사라진 파란 나뭇잎은]
				yield return new WaitForSeconds(1.5f);
				ScenarioManager.Instance.CheckScenarioRator(); //다음 진행
				break;
			case "finish" :
				SetMoveBy(GetCharacterData(5), new Vector3(1000f, 0, 0), 2.5f, ScenarioEaseType.linear, true);
				
				yield return new WaitForSeconds(1.0f);
				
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
