/*
 * Describes the user-versus-user battle modes, one per ENUM_USER_BATTLE_MODE_TYPE value. Title and
 * detail strings are looked up by the enum ordinal, all modes share a single atlas name, and
 * UserBattleModeList creates and caches one instance per type on first access.
 */
using System.Collections.Generic;

public class UserBattleMode : CommonMode
{
	public enum ENUM_USER_BATTLE_MODE_TYPE : int
	{
		ARENA,
		ROYAL_RUMBLE,
	}

	protected UserBattleMode()
	{
	}

	protected UserBattleMode(ENUM_USER_BATTLE_MODE_TYPE Type)
	{
		_ModeType = Type;

		// ROYAL_RUMBLE (ordinal 1) reads UserBattleModeTitle1 and UserBattleModeDetail1 from the
		// string manager.
		_ModeTitle = SingleInstance<StringManager>.Instance.getString(
			CommonNew.StrBuilder.AppendFormat("UserBattleModeTitle{0}", (int)ModeType).ToString());

		_ModeDetail = SingleInstance<StringManager>.Instance.getString(
			CommonNew.StrBuilder.AppendFormat("UserBattleModeDetail{0}", (int)ModeType).ToString());

		// The background image name is just the ordinal as text: "0" for ARENA and "1" for
		// ROYAL_RUMBLE.
		_ModeBgImageName = ((int)ModeType).ToString();
	}

	private static List<UserBattleMode> _UserBattleModeList;
	public static List<UserBattleMode> UserBattleModeList
	{
		get
		{
			// Lazily filled once, in enum declaration order, and the cached list is returned on
			// every later call.
			if(_UserBattleModeList == null)
			{
				_UserBattleModeList = new List<UserBattleMode>();

				var Values = System.Enum.GetValues(typeof(ENUM_USER_BATTLE_MODE_TYPE));
				for(int IDX = 0; IDX < Values.Length; IDX++)
				{
					UserBattleMode Data = new UserBattleMode((ENUM_USER_BATTLE_MODE_TYPE)Values.GetValue(IDX));
					_UserBattleModeList.Add(Data);
				}
			}

			return _UserBattleModeList;
		}
	}

	private ENUM_USER_BATTLE_MODE_TYPE _ModeType;
	public ENUM_USER_BATTLE_MODE_TYPE ModeType
	{
		get
		{
			return _ModeType;
		}
	}

	private static string _ModeAtlas = "UI_UserBattleModePopup_Atlas";
	/// <summary>
	/// Unlike shop modes, the atlas name here is one fixed string, the same for every battle mode.
	/// </summary>
	public override string ModeAtlas
	{
		get
		{
			return _ModeAtlas;
		}
	}

	private static string UserBattleModeBgImageName = "box";
}
