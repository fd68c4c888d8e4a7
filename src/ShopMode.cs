/*
 * Describes the shop-side modes, one per ENUM_SHOP_MODE_TYPE value. Each mode's title, detail and
 * atlas name are derived from its enum ordinal, and ShopModeList builds and caches the instances
 * on first access.
 */
using System.Collections.Generic;

public class ShopMode : CommonMode
{
	public enum ENUM_SHOP_MODE_TYPE : int
	{
		SHOP,
		SUMMON_CREATURE,
		SUMMON_EQUIP
	}

	protected ShopMode()
	{
	}

	protected ShopMode(ENUM_SHOP_MODE_TYPE Type) : this()
	{
		_ModeType = Type;

		// The keys use the raw ordinal, e.g. SUMMON_CREATURE (1) reads ShopModeTitle1 and
		// ShopModeDetail1.
		_ModeTitle = SingleInstance<StringManager>.Instance.getString(
			CommonNew.StrBuilder.AppendFormat("ShopModeTitle{0}", (int)ModeType).ToString());

		_ModeDetail = SingleInstance<StringManager>.Instance.getString(
			CommonNew.StrBuilder.AppendFormat("ShopModeDetail{0}", (int)ModeType).ToString());

		// The atlas number is the ordinal plus one, so SHOP uses UI_ShopModePopup1_Atlas.
		_ModeAtlas = CommonNew.StrBuilder.AppendFormat("UI_ShopModePopup{0}_Atlas", (int)(ModeType+1)).ToString();
	}

	private string _ModeAtlas;

	private static List<ShopMode> _ShopModeList;
	public static List<ShopMode> ShopModeList
	{
		get
		{
			// Built once, in enum declaration order, and the same list is returned on every later
			// call.
			if(_ShopModeList == null)
			{
				_ShopModeList = new List<ShopMode>();

				var Values = System.Enum.GetValues(typeof(ENUM_SHOP_MODE_TYPE));
				for(int IDX = 0; IDX < Values.Length; IDX++)
				{
					ShopMode Data = new ShopMode((ENUM_SHOP_MODE_TYPE)Values.GetValue(IDX));
					_ShopModeList.Add(Data);
				}
			}

			return _ShopModeList;
		}
	}

	private ENUM_SHOP_MODE_TYPE _ModeType;
	public ENUM_SHOP_MODE_TYPE ModeType
	{
		get
		{
			return _ModeType;
		}
	}

	public override string ModeAtlas
	{
		get
		{
			return _ModeAtlas;
		}
	}

	private static string _ModeImageName = "box";
	/// <summary>
	/// Every shop mode shows the same "box" background, whatever its type.
	/// </summary>
	public override string ModeBgImageName
	{
		get
		{
			return _ModeImageName;
		}
	}
}
