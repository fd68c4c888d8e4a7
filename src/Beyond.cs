/// <summary>
/// Holds one beyond slot's state: a target Ability, a BeyondTime deadline and rate/price settings.
/// BeyondType is not stored but worked out from TargetCreature and BeyondTime on every read, and
/// clearing the target resets the deadline.
/// </summary>
public class Beyond
{
    public enum ENUM_BEYOND_TYPE
    {
        WAITING, // 비활성화

        BEYOND_START, // 비욘드 가능
        BEYOND_IMMEDIATE, // 비욘드 즉시
        BEYOND_END, // 비욘드 완료
    }

    /// <summary>
    /// With no target the result is WAITING. A BeyondTime of 0 gives BEYOND_START, a time still
    /// ahead of GameManager.NowTime gives BEYOND_IMMEDIATE, and anything else gives BEYOND_END. For
    /// example, BeyondTime 500 reads IMMEDIATE at NowTime 400 and END at NowTime 600.
    /// </summary>
    public ENUM_BEYOND_TYPE BeyondType
    {
        get
        {
            if(TargetCreature != null)
            {
                if(BeyondTime == 0)
                {
                    return ENUM_BEYOND_TYPE.BEYOND_START;
                }
                else
                {
                    if(BeyondTime > SingleInstance<GameManager>.Instance.NowTime)
                    {
                        return ENUM_BEYOND_TYPE.BEYOND_IMMEDIATE;
                    }
                    else
                    {
                        return ENUM_BEYOND_TYPE.BEYOND_END;
                    }
                }
            }

            return ENUM_BEYOND_TYPE.WAITING;
        }
    }

    Ability _TargetCreature;
    public Ability TargetCreature
    {
        get
        {
            return _TargetCreature;
        }
        // Assigning null also zeroes BeyondTime, so a later target starts from BEYOND_START.
        // Assigning a non-null target keeps the current time.
        set
        {
            _TargetCreature = value;
            if(TargetCreature != null)
            {
                return;
            }

            BeyondTime = 0;
        }
    }
    public int BeyondingTime { get; set; }
    double _BeyondTime;
    public double BeyondTime
    {
        get
        {
            return _BeyondTime;
        }
        set
        {
            _BeyondTime = value;
        }
    }
    public int BeyondingSuccessRate { get; set; }


    
    public struct BeyondInfoData
	{
		public int BeyondNo; // 비욘드 번호
		public int BeyondRate; // 비욘드 확룰외
		public int BeyondPrice; // 비욘드 가격
		public int BeyondAddRate; // 비욘드 가격증가폭
        public int BeyondTime; // 비욘드 시간 시
	}




}
