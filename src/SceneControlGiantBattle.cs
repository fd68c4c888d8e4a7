/*
 * Runs the giant battle, in which the player's teams take turns against one giant. Setup, monster
 * activation, auto control and enemy deaths use the shared basic helpers. Allied deaths are
 * handled here: when every creature in the current interface area is dead, the interface tries to
 * switch to another team. If no team is left, the all-dead request follows. The finish always
 * sends the giant battle result and opens its popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 대마수 배틀 : 세 팀이 차례로 대마수와 싸운다. 나선 팀이 모두 죽으면 살아 있는 다음 팀으로 바꾸고,
/// 바꿀 팀이 없으면 패배. 대마수를 쓰러뜨리면 승리
/// </summary>
public class SceneControlGiantBattle : SceneControl
{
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

	/// <summary>
	/// 나선 팀이 모두 죽으면 다음 팀으로, 남은 팀이 없으면 패배
	/// </summary>
	public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
	{
		base.SetSceneAlianceCreatureDead(deadCreature);
		InterFace player = InterfacePlayer;
		// NowMainInterfaceArea is 1-based: area 2 reads interfaceAreaList[1].
		int nowArea = player.NowMainInterfaceArea;
		// If any creature in the current team still lives, nothing more happens on this death.
		if (!player.interfaceAreaList[nowArea - 1].IsAllDeadAreaCreatures(false))
			return;
		// A return of 0 from the team switch is taken to mean no team could step in, which ends
		// the battle as an allied wipe.
		if (player.AutoChangeInterfaceStatus() == 0)
			requestAlianceAllDead();
	}

	public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
	{
		base.SetSceneEnemyCreatureDead(deadCreature);
		NoneCustomEnemyDeadStatus(deadCreature);
	}

	protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork(mode, status);
		// Sent for every status, not only for success.
		SingleInstance<BattleStageManager>.Instance.RequestGiantBattleFinishNetwork(responseModeFinishNetwork);
	}

	protected void responseModeFinishNetwork()
	{
		StartCoroutine("setUiOut");
		PopupInstance<Popup_GiantBattleResult>.Show();
	}
}
