/*
 * Holds one cumulative gate-defence reward: the number of gates needed and the parsed reward
 * items. IsEnableReward compares that number with the player's gates cleared this week.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 관문 방어 누적 보상 (INFO_GATE_DEFENCE_REWARD) : 관문을 이만큼 깨면 받는다
/// </summary>
public class GateDefenceReward
{
	public class InfoGateDefenceReward
	{
		public int RewardCount;
		public List<Item> RewardList = new List<Item>();
		public InfoGateDefenceReward(DataRow row)
		{
			RewardCount = (int)row["gate_reward_count"];
			JSONNode reward = JSON.Parse((string)row["gate_reward"]);
			// A failed parse or an empty array gives no rewards, and any entry that is not an Item
			// is dropped.
			for (int i = 0; reward != null && i < reward.Count; i++)
			{
				Item item = SingleInstance<GameManager>.Instance.MakeObj(reward[i]) as Item;
				if (item != null)
				{
					RewardList.Add(item);
				}
			}
		}
	}

	private InfoGateDefenceReward InfoData;

	public GateDefenceReward(InfoGateDefenceReward Info)
	{
		InfoData = Info;
	}

	/// <summary>
	/// There is no null fallback here, so InfoData must be set or these getters throw.
	/// </summary>
	public int RewardCount { get { return InfoData.RewardCount; } }
	public List<Item> RewardList { get { return InfoData.RewardList; } }
	/// <summary>이번 주에 깬 관문 수로 받을 수 있는지</summary>
	public bool IsEnableReward
	{
		// For example, RewardCount 5 and GateWeekCount 5 make the reward available.
		get { return MonoSingleInstance<AccountManager>.Instance.Player.GateWeekCount >= RewardCount; }
	}
}
