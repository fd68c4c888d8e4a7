using System.Collections.Generic;

/// <summary>
/// 월드맵의 지역 하나 : 고른 난이도의 스테이지 목록
/// </summary>
public class Dungeon
{
	public Dungeon(int DungeonNo)
	{
		this.DungeonNo = DungeonNo;
	}

	public int DungeonNo { get; private set; }

	public string DungeonName
	{
		get { return SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder2.AppendFormat("WorldMapArea{0}", DungeonNo).ToString()); }
	}

	private int _SelectLevel;
	/// <summary>고른 난이도 (바뀌면 IsLevelChange)</summary>
	public int SelectLevel
	{
		get { return _SelectLevel; }
		set
		{
			IsLevelChange = _SelectLevel != value;
			_SelectLevel = value;
		}
	}
	public bool IsLevelChange { get; private set; }

	/// <summary>고른 난이도의 스테이지들 (스테이지 번호 순)</summary>
	public List<Stage> StageList
	{
		get
		{
			Dictionary<int, List<Stage>> data = SingleInstance<ClientDataManager>.Instance.getStageData(DungeonNo);
			List<Stage> list;
			if (data != null && data.TryGetValue(SelectLevel, out list))
			{
				return list;
			}
			return new List<Stage>();
		}
	}

	/// <summary>스테이지 데이터가 있는 (열린) 지역인지 (0 : 로비, 항상 열림)</summary>
	public bool IsOpen
	{
		get { return DungeonNo == 0 || SingleInstance<ClientDataManager>.Instance.getStageData(DungeonNo) != null; }
	}

	/// <summary>가장 높은 난이도</summary>
	public static int StageMaxLevel
	{
		get
		{
			int max = 0;
			foreach (Dictionary<int, List<Stage>> area in SingleInstance<ClientDataManager>.Instance.getDungeonData().Values)
			{
				foreach (int level in area.Keys)
				{
					if (level > max)
					{
						max = level;
					}
				}
			}
			return max;
		}
	}
}
