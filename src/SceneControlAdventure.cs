/*
 * Runs the adventure stage battle by overriding the SceneControl hooks. Most overrides call the
 * base first and then the shared basic helper for monster activation, auto control, DB status and
 * death handling. Each monster is built fresh from its MonsterInfo stats. At the finish, only a
 * success status sends the stage-clear request. Either way, control ends in
 * responseModeFinishNetwork, which hides the battle UI and opens the stage result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 모험(스테이지) 전투 : 웨이브 몬스터를 모두 잡으면 승리, 아군이 모두 죽으면 패배
/// 승리하면 서버에 클리어를 보내고 결과 팝업을 연다
/// </summary>
public class SceneControlAdventure : SceneControl
{
	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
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
		// A new Ability per call, so every spawned monster gets its own stats object filled from
		// its MonsterInfo row.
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
		// A failed or other non-success status skips the server entirely and calls the response
		// directly, so the result popup still opens.
		if (status == BattleStageStatus.Success)
			SingleInstance<BattleStageManager>.Instance.RequestStageFinishNetwork(responseModeFinishNetwork);
		else
			responseModeFinishNetwork();
	}

	protected void responseModeFinishNetwork()
	{
		// setUiOut is started by its string name, so renaming that coroutine would make this call
		// do nothing.
		StartCoroutine("setUiOut");
		PopupInstance<Popup_StageResult>.Show();
	}
}
