using SimpleJSON;

/// <summary>
/// 챔피언 난이도 스테이지의 최고 기록
/// </summary>
public class StageChampion
{
	public int StageMainNo { get; private set; }
	public int StageSubNo { get; private set; }
	/// <summary>클리어 시간 (표시 문자열)</summary>
	public string ClearTime { get; private set; }
	/// <summary>기록한 유저 (팀 크리쳐 포함)</summary>
	public User RecordUser { get; private set; }

	/// <summary>[지역, 스테이지, 클리어 시간, 유저 정보]</summary>
	public void UpdateRecord(JSONNode data)
	{
		StageMainNo = data[0].AsInt;
		StageSubNo = data[1].AsInt;
		ClearTime = data[2].Value;
		if (RecordUser == null)
		{
			RecordUser = new User();
		}
		if (data[3] != null)
		{
			RecordUser.setJsonData(data[3]);
		}
	}
}
