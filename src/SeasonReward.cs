/*
 * Builds one season ranking reward from a data row: its number and type, the rank bounds parsed
 * from a JSON array, and the reward items made from another JSON array. Each rank entry becomes a
 * RankInfo that is either a plain place or a top percentage. Each reward entry is turned into an
 * object by GameManager and kept only if it is an Item.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 시즌 순위 보상 (INFO_SEASON_REWARD) : 순위 구간과 보상
/// </summary>
public class SeasonReward
{
	/// <summary>순위 구간 끝 (IsPercent : 상위 %)</summary>
	public struct RankInfo
	{
		public int Rank;
		public bool IsPercent;
	}

	public SeasonReward(DataRow row)
	{
		RewardNo = (int)row["reward_no"];
		RewardType = (string)row["reward_type"];
		JSONNode rank = JSON.Parse((string)row["reward_rank"]);
		// A null parse result gives an empty list instead of an error.
		for (int i = 0; rank != null && i < rank.Count; i++)
		{
			string value = rank[i].Value;
			RankInfo info = new RankInfo();
			// Example: "10%" gives IsPercent true and Rank 10; "3" gives IsPercent false and Rank
			// 3. A value that is not a whole number after trimming makes int.Parse throw.
			info.IsPercent = value.EndsWith("%");
			info.Rank = int.Parse(value.TrimEnd('%'));
			RankInfoList.Add(info);
		}
		JSONNode reward = JSON.Parse((string)row["reward_item"]);
		for (int i = 0; reward != null && i < reward.Count; i++)
		{
			Item item = SingleInstance<GameManager>.Instance.MakeObj(reward[i]) as Item;
			// Entries that MakeObj does not turn into an Item are dropped without notice.
			if (item != null)
			{
				RewardList.Add(item);
			}
		}
	}

	public int RewardNo { get; private set; }
	public string RewardType { get; private set; }
	public List<RankInfo> RankInfoList = new List<RankInfo>();
	public List<Item> RewardList = new List<Item>();
}
