using SimpleJSON;

//	스테이지별 스코어 점수 정보 제어 클래스

public class StageHistory
{
	// 격파했을 경우
	private int		_StageClearCount;
	// 최초 보상을 받은 횟수
	private int		_StageRewardCount;
    // 별보상을 받은 횟수
	private int		_StageGradeCount;

    /// <summary>
    /// 스테이지 클리어 여부
    /// </summary>
    /// <value>The stage.</value>
	public int StageClearCount
    { 
        get 
        {
            return _StageClearCount;
        }
    }

	public int StageRewardCount
    {
        get
        {
            return _StageRewardCount;
        }
    }

	public int StageGradeCount
    {
        get
        {
            return _StageGradeCount; 
        }
    }

    /// <summary>
    /// 최초 보상 주었는지
    /// </summary>
    /// <value>The reward.</value>
    public bool IsRepeatReward
    {
        get
        {
            return StageRewardCount != 0;
        }
    }

    /// <summary>
    /// 별 보상 주었는지
    /// </summary>
    /// <value>The star reward.</value>
	public bool IsAllStarClear
	{
		get
		{
			return StageGradeCount >= 3;
		}
	}

    #region 서버 동기화 별로 안 중요

    public void setData(JSONNode Data)
    {
		_StageClearCount = (Data[1].AsInt);
		_StageRewardCount = (Data[2].AsInt);
		_StageGradeCount = (Data[3].AsInt);
    }

    #endregion
}
