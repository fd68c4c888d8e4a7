/*
 * Tracks the current fixed-summon creature and when its offer ends, both read from a JSON array
 * and compared against GameManager.NowTime.
 */
using System;
using SimpleJSON;

/// <summary>
/// 확정 소환 : 정해진 시간 동안 소환하면 나오는 크리쳐
/// </summary>
public class SummonFixed
{
	private double EndTime;
	private Ability _NowFixedCreature;

	/// <summary>[크리쳐 번호, 끝나는 시간]</summary>
	public void setJsonData(JSONNode data)
	{
		int creatureNo = data[0].AsInt;
		// Keeps the existing Ability when the number is unchanged; zero or less clears it.
		if (_NowFixedCreature == null || _NowFixedCreature.mInfo.CharNo != creatureNo)
		{
			_NowFixedCreature = creatureNo > 0 ? new Ability(creatureNo) : null;
		}
		EndTime = data[1].AsDouble;
	}

	public Ability NowFixedCreature
	{
		get { return _NowFixedCreature; }
	}

	public bool IsEnableFixed
	{
		get { return _NowFixedCreature != null && EndTime > SingleInstance<GameManager>.Instance.NowTime; }
	}

	public TimeSpan ReaminTime
	{
		// Clamps to zero once NowTime passes EndTime.
		get { return TimeSpan.FromSeconds(Math.Max(0, EndTime - SingleInstance<GameManager>.Instance.NowTime)); }
	}

	/// <summary>보던 확정 크리쳐가 지금도 같은지 (바뀌었으면 알린다)</summary>
	public bool CompareFixedCreature(Ability FixedCreature)
	{
		if (FixedCreature == null)
		{
			return true;
		}
		// A null argument counts as unchanged; otherwise the offer must still be active with the
		// same creature number, or a message popup is shown and false is returned.
		if (IsEnableFixed && NowFixedCreature.mInfo.CharNo == FixedCreature.mInfo.CharNo)
		{
			return true;
		}
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FixedSummonChangeError"));
		return false;
	}
}
