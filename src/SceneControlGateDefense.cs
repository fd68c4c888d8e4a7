using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 게이트 디펜스 : 몰려오는 적을 막는다. 몬스터 소개 없이 바로 시작하고,
/// 결과를 서버에 보내 게이트 결과 팝업을 연다
/// </summary>
public class SceneControlGateDefense : SceneControl
{
	protected override void InitInterface()
	{
		base.InitInterface();
		GameObject obj = Resources.Load("Prefabs/PlayGame/GateDefenseInterface") as GameObject;
		obj = NGUITools.AddChild(UIBottomCenterAnchor.cachedGameObject, obj);
		GateDefenseInterfaceInfo = obj.GetComponent<GateDefenseInterface>();
	}

	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		DropBoxArea.cachedGameObject.SetActive(false);
		battleTimer.setTime(3, 0);
	}

	protected override IEnumerator StageStartTitleRator(float delay)
	{
		yield return base.StageStartTitleRator(delay);
		StartCoroutine("StartOnceInfoRator", 0.5f);
	}

	protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn(waveNo, isAiStart);
		BasicStageMonsterActive(waveNo, isAiStart);
	}

	protected override void autoControlReActive(int targetTeamNo = 0)
	{
		base.autoControlReActive(targetTeamNo);
		autoControlReactiveBasic(targetTeamNo);
	}

	protected override void UpdateBattleDBStatus()
	{
		base.UpdateBattleDBStatus();
		UpdateBattleDBStatusBasic();
	}

	public override Ability CreateStageMonsterData(MonsterInfo monInfo)
	{
		Ability monster = new Ability();
		monster.setData(monInfo.monNo, monInfo.monTag, monInfo.monPower, monInfo.monAttPowerful, monInfo.monDefPowerful, monInfo.monHpPowerful, monInfo.monStartHp);
		return monster;
	}

	public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
	{
		base.SetSceneAlianceCreatureDead(deadCreature);
		NoneCustomAlianceDeadStatus(deadCreature);
	}

	public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
	{
		base.SetSceneEnemyCreatureDead(deadCreature);
		NoneCustomEnemyDeadStatus(deadCreature);
	}

	protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork(mode, status);
		SingleInstance<BattleStageManager>.Instance.RequestGateDefenseFinishNetwork(responseModeFinishNetwork);
	}

	protected void responseModeFinishNetwork()
	{
		StartCoroutine("setUiOut");
		PopupInstance<Popup_GateDefenseResult>.Show().setResultData(SingleInstance<PlayGameManager>.Instance.jsonNode);
	}
}
