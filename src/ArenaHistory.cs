using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 아레나 전투 기록 한 줄 : [상대 유저 번호, 승리(1), 라운드, 시간]
/// </summary>
public class ArenaHistory
{
	public ArenaHistory(JSONNode data, List<User> UserList)
	{
		int userNo = data[0].AsInt;
		TargetUser = UserList != null ? UserList.Find(target => target.No == userNo) : null;
		IsWin = data[1].AsInt == 1;
		Round = data[2].AsInt;
		HistoryTime = data[3].AsDouble;
	}

	public User TargetUser { get; private set; }
	public bool IsWin { get; private set; }
	public int Round { get; private set; }
	public double HistoryTime { get; private set; }
}
