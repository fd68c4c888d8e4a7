/*
 * Builds one BattleMode per ENUM_BATTLE_MODE_TYPE value, in enum order, the first time
 * BattleModeList is read, and keeps that list in a static field. Each mode looks up its title,
 * detail and comment strings by keys built from the type's number, and names its atlas from that
 * number plus one.
 */
using System.Collections.Generic;

/// <summary>
/// 전투 모드 (자이언트 전투, 관문 방어) 선택 목록
/// </summary>
public class BattleMode : CommonMode
{
	public enum ENUM_BATTLE_MODE_TYPE : int
	{
		GIANT,
		GATE_DEFENCE,
	}

	protected BattleMode(ENUM_BATTLE_MODE_TYPE Type)
	{
		// Set first because the keys below read ModeType; set later, every key would be built from
		// GIANT (0).
		_ModeType = Type;
		_ModeTitle = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("BattleModeTitle{0}", (int)ModeType).ToString());
		_ModeDetail = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("BattleModeDetail{0}", (int)ModeType).ToString());
		_ModeComment = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("BattleModeComment{0}", (int)ModeType).ToString());
		// The atlas number is one-based while the string keys are zero-based: GATE_DEFENCE (1)
		// reads BattleModeTitle1 but uses UI_BattleModePopup2_Atlas.
		_BattleModeAtlas = CommonNew.StrBuilder.AppendFormat("UI_BattleModePopup{0}_Atlas", (int)ModeType + 1).ToString();
	}

	private static List<BattleMode> _BattleModeList;
	public static List<BattleMode> BattleModeList
	{
		get
		{
			// Built only once, so later reads return the same instances.
			if (_BattleModeList == null)
			{
				_BattleModeList = new List<BattleMode>();
				foreach (ENUM_BATTLE_MODE_TYPE type in System.Enum.GetValues(typeof(ENUM_BATTLE_MODE_TYPE)))
				{
					_BattleModeList.Add(new BattleMode(type));
				}
			}
			return _BattleModeList;
		}
	}

	private ENUM_BATTLE_MODE_TYPE _ModeType;
	public ENUM_BATTLE_MODE_TYPE ModeType
	{
		get { return _ModeType; }
	}

	private string _BattleModeAtlas;
	public override string ModeAtlas
	{
		get { return _BattleModeAtlas; }
	}
}
