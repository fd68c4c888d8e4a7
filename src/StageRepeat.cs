using System.Collections.Generic;

/// <summary>
/// 스테이지 반복 전투 : 멈추는 조건들 (켜짐 / 꺼짐)
/// </summary>
public class StageRepeat
{
	public enum ENUM_REPEAT_GOAL_TYPE
	{
		STAGE_REPEAT_COUNT_MAX,
		STAGE_REPEAT_REWARD,
		STAGE_FAIL,
		INVENTORY_FULL,
		CREATURE_MAX_LEVEL,
		BUFF_POTION_LEAK,
	}

	public Dictionary<ENUM_REPEAT_GOAL_TYPE, bool> TypeList = new Dictionary<ENUM_REPEAT_GOAL_TYPE, bool>();

	public void PushGoal(ENUM_REPEAT_GOAL_TYPE Type, bool IsEnable)
	{
		TypeList[Type] = IsEnable;
	}
}
