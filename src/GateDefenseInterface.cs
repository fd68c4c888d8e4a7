using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게이트 디펜스 인터페이스 : 몰려오는 적(크리처/미니언) 목록과 남은 수
/// </summary>
public class GateDefenseInterface : Common_Cached
{
	public UILabel remainLabel;

	public List<CreatureBasic> gateDefenseCreatureList = new List<CreatureBasic>();
	public List<CreatureBasic> gateDefenseMinimiList = new List<CreatureBasic>();

	/// <summary>
	/// 게이트 배경 번호 (1~3) : 게이트 번호를 따라 돈다
	/// </summary>
	public static int GetGateBgNo()
	{
		int gateNo = MonoSingleInstance<AccountManager>.Instance.Player.GateNo;
		return (Mathf.Max(gateNo, 1) - 1) % 3 + 1;
	}

	public int RemainCount
	{
		get
		{
			return gateDefenseCreatureList.FindAll(target => !target.IsDead).Count + gateDefenseMinimiList.FindAll(target => !target.IsDead).Count;
		}
	}

	/// <summary>
	/// 카메라 이동이 끝나면 바로 전투를 시작한다 (몬스터 소개 없이)
	/// </summary>
	public void GateMonsterStartEvent()
	{
		UpdateRemainLabel();
		SingleInstance<BattleDataManager>.Instance.getSceneControl().StageStartBattle();
	}

	public void CheckMonsterDeadStatus(CreatureBasic deadCreature)
	{
		gateDefenseCreatureList.Remove(deadCreature);
		gateDefenseMinimiList.Remove(deadCreature);
		UpdateRemainLabel();
	}

	void UpdateRemainLabel()
	{
		if (remainLabel != null)
			remainLabel.text = RemainCount.ToString();
	}

	public void StopAllRator()
	{
		StopAllCoroutines();
	}
}
