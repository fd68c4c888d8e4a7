using SimpleJSON;

/// <summary>
/// 지역별 레어 몬스터 : 드랍 확률과 고정 / 랜덤 레어 크리쳐
/// </summary>
public class StageRareMonster
{
	/// <summary>드랍 확률 (1/100 %)</summary>
	public int DropValue { get; set; }
	public float DropPercent
	{
		get { return DropValue * 0.01f; }
	}
	public Ability AreaFixedRareCreature { get; private set; }
	public Ability AreaRandRareCreature { get; private set; }

	/// <summary>[고정 레어 크리쳐 번호, 랜덤 레어 크리쳐 번호]</summary>
	public void setRareJsonData(JSONNode data)
	{
		AreaFixedRareCreature = data[0].AsInt > 0 ? new Ability(data[0].AsInt) : null;
		AreaRandRareCreature = data[1].AsInt > 0 ? new Ability(data[1].AsInt) : null;
	}
}
