/*
 * Shows the mark when the given giant, or the player's selected giant if none is given, is owned
 * and at least one research type can be raised. IsResult compares that type's level with
 * GiantSkillMaxUpgrade, and the player's GiantPoint with the price for the current level.
 * Assigning UserGiant refreshes the mark at once.
 */
using UnityEngine;

/// <summary>
/// 자이언트 스킬을 올릴 수 있을 때 표시 (대상 자이언트가 없으면 선택된 자이언트)
/// </summary>
public class GiantNewIcon : NewIcon
{
	private Giant _UserGiant;

	public Giant UserGiant
	{
		get { return _UserGiant; }
		set
		{
			_UserGiant = value;
			updatePopup();
		}
	}

	protected override void UpdateNewIcon()
	{
		Giant giant = UserGiant ?? MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant;
		IsNew = giant != null && giant.IsEnableGiant && IsAnyResult(giant);
	}

	/// <summary>
	/// 스킬 하나라도 올릴 수 있는지
	/// </summary>
	public static bool IsAnyResult(Giant TargetGiant)
	{
		// Checks every enum value in turn and stops at the first one that can be raised.
		foreach (Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE type in System.Enum.GetValues(typeof(Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE)))
		{
			if (IsResult(TargetGiant, type))
				return true;
		}
		return false;
	}

	/// <summary>
	/// 그 스킬이 최대 레벨 전이고 자이언트 조각이 충분한지
	/// </summary>
	public static bool IsResult(Giant TargetGiant, Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE Type)
	{
		int level = 0;
		switch (Type)
		{
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE: level = TargetGiant.GiantPassiveLevel; break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL: level = TargetGiant.GiantSkillLevel; break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME: level = TargetGiant.UserGiantSummonTimeLevel; break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE: level = TargetGiant.UserGiantGaugeLevel; break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT: level = TargetGiant.UserGiantBattlePointLevel; break;
		}

		int maxLevel;
		// If the max value does not parse as an int, no level cap applies.
		if (int.TryParse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillMaxUpgrade"), out maxLevel) && level >= maxLevel)
			return false;
		// The price is for the current level, so a level-2 type costs price index 2.
		return MonoSingleInstance<AccountManager>.Instance.Player.GiantPoint.Value >= Giant.getSkillPrice(level);
	}
}
