using SimpleJSON;

/// <summary>
/// 자이언트 토벌전 : 지금 나와 있는 거인과 남은 체력, 시간, 보상
/// </summary>
public class BattleGiant
{
	private double GiantEndTime;

	/// <summary>{giant_no, giant_now_hp, giant_max_hp, giant_time, giant_garnet_reward, giant_piece_reward, giant_is_new}</summary>
	public void setBattleGiantData(JSONNode data)
	{
		int giantNo = data["giant_no"].AsInt;
		if (TargetGiant == null || TargetGiant.GiantNo != giantNo)
		{
			TargetGiant = giantNo > 0 ? new Giant(giantNo) : null;
		}
		GiantNowHp = data["giant_now_hp"].AsInt;
		GiantMaxHp = data["giant_max_hp"].AsInt;
		GiantEndTime = data["giant_time"].AsDouble;
		GiantGarnetRewardCount = data["giant_garnet_reward"].AsInt;
		GiantPieceRewardCount = data["giant_piece_reward"].AsInt;
		IsNewGiant = data["giant_is_new"].AsBool;
	}

	public Giant TargetGiant { get; private set; }
	public int GiantNowHp { get; set; }
	public int GiantMaxHp { get; private set; }
	public int GiantGarnetRewardCount { get; private set; }
	public int GiantPieceRewardCount { get; private set; }
	/// <summary>새 거인이 나타나 아직 싸우지 않았다</summary>
	public bool IsNewGiant { get; set; }
	/// <summary>거인이 떠나기까지 남은 초 (음수 : 떠남)</summary>
	public double GiantRemainTime
	{
		get { return GiantEndTime - SingleInstance<GameManager>.Instance.NowTime; }
	}
}
