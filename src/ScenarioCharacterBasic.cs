using UnityEngine;

/// <summary>
/// 시나리오 대사 중에 캐릭터 연출을 보여 주는 팝업. 시나리오 단계별 연출(ScenarioCharacterEvent_x_y)이 프리팹 경로를 정하고 Show 한다.
/// 연출이 없는 대사는 바로 시나리오를 이어 간다.
/// </summary>
public class ScenarioCharacterBasic : PopupInstance<ScenarioCharacterBasic>
{
	static ScenarioCharacterBasic()
	{
		_IsPreventTouch = false;
		_IsBg = false;
		_IsBgExit = false;
	}

	/// <summary>
	/// 시나리오 시작 연출 (대사 0). IsEffectOnly 이면 무대(배경, 캐릭터) 없이 대사 화면에 효과만 붙인다
	/// </summary>
	public virtual void SetScenarioPlayEvent(int mainNo, int subNo, int talkCount, string strEventInfo, bool IsEffectOnly = false)
	{
		SetScenarioTalkEvent(mainNo, subNo, talkCount, strEventInfo);
	}

	/// <summary>
	/// 대사 연출
	/// </summary>
	public virtual void SetScenarioTalkEvent(int mainNo, int subNo, int talkCount, string strEventInfo = "")
	{
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
	}
}
