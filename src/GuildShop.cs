using System;
using SimpleJSON;

/// <summary>
/// 길드 상점 상품 (INFO_GUILD_SHOP) : 길드 등급별 구매 가능 수
/// </summary>
public class GuildShop
{
	public enum ENUM_GUILD_SHOP_TAB
	{
		ITEM,
		CREATURE,
		EQUIP,
	}

	private JSONNode GradeCount;

	public GuildShop(DataRow row)
	{
		string tab = (string)row["guild_shop_tab"];
		GuildShopTab = Enum.IsDefined(typeof(ENUM_GUILD_SHOP_TAB), tab) ? (ENUM_GUILD_SHOP_TAB)Enum.Parse(typeof(ENUM_GUILD_SHOP_TAB), tab) : ENUM_GUILD_SHOP_TAB.ITEM;
		GuildShopItem = SingleInstance<GameManager>.Instance.makeItem((int)row["item_no"]);
		GradeCount = JSON.Parse((string)row["guild_grade_count"]);
	}

	public ENUM_GUILD_SHOP_TAB GuildShopTab { get; private set; }
	public Item GuildShopItem { get; private set; }

	/// <summary>길드 등급 Grade 에서 살 수 있는 수 (guild_grade_count : 등급 1 부터의 배열)</summary>
	public int getGuildGradeCount(int Grade)
	{
		if (GradeCount == null || GradeCount.Count == 0 || Grade < 1)
		{
			return 0;
		}
		return GradeCount[Math.Min(Grade, GradeCount.Count) - 1].AsInt;
	}

	/// <summary>살 수 없는 이유 (살 수 있으면 null)</summary>
	public string IsEnableBuy(User Player)
	{
		int count = getGuildGradeCount((int)Player.GuildData.Grade);
		if (count <= 0)
		{
			return SingleInstance<StringManager>.Instance.getString("GuildShopGradeLock");
		}
		if (Player.getGuildShopBuyCount(GuildShopItem.ItemNo) >= count)
		{
			return SingleInstance<StringManager>.Instance.getString("GuildShopBuyMax");
		}
		return null;
	}
}
