/*
 * Wraps one gate-defence table row. InfoGateDefence reads the gate number and parses the
 * gate_reward JSON array into Item rewards. GateDefence exposes these with fallbacks when no info
 * is set.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 관문 방어의 관문 하나 (INFO_GATE_DEFENCE)
/// </summary>
public class GateDefence
{
	public class InfoGateDefence
	{
		public int GateNo;
		/// <summary>마지막 관문</summary>
		public bool IsLast;
		public List<Item> RewardList = new List<Item>();
		public InfoGateDefence(DataRow row, bool IsLast)
		{
			GateNo = (int)row["gate_no"];
			this.IsLast = IsLast;
			JSONNode reward = JSON.Parse((string)row["gate_reward"]);
			// A failed parse or an empty array leaves the list empty, and any entry MakeObj does
			// not turn into an Item is skipped.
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

	private InfoGateDefence InfoData;

	public GateDefence(InfoGateDefence Info)
	{
		InfoData = Info;
	}

	public int GateNo { get { return InfoData != null ? InfoData.GateNo : 0; } }
	/// <summary>
	/// With no info, GateNo is 0, the gate counts as last, and RewardList is a fresh empty list.
	/// </summary>
	public bool IsLast { get { return InfoData == null || InfoData.IsLast; } }
	/// <summary>이 관문을 깨면 받는 보상</summary>
	public List<Item> RewardList { get { return InfoData != null ? InfoData.RewardList : new List<Item>(); } }
}
