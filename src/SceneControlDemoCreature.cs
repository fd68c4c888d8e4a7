/*
 * Runs a trial battle for one chosen creature against stat-built monsters. At ready time it hides
 * healing and drop boxes and, when PlayGameManager holds a demo ability, shows that creature's
 * name and one star per rarity level. Speed is locked to normal and auto is turned off. At the
 * finish no server request is made: the UI is hidden and the game exits back through
 * PlayGameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 크리처 체험 전투 : 고른 크리처 하나가 체험용 몬스터와 싸운다. 크리처 이름과 등급을 보여주고,
/// 끝나면 서버 요청 없이 이전 화면으로 돌아간다
/// </summary>
public class SceneControlDemoCreature : SceneControl
{
	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		HealButton.cachedGameObject.SetActive(false);
		DropBoxArea.cachedGameObject.SetActive(false);

		Ability demo = SingleInstance<PlayGameManager>.Instance.demoAbility;
		// With no demo ability, the info panel stays hidden, but the heal button and drop box are
		// already turned off above.
		if (demo == null)
			return;
		demoCreatureInfo.SetActive(true);
		demoCreatureInfoLabel.text = demo.mInfo.CharName;
		// Example: 5 star objects and CharRarity 3 turn on stars 0 to 2 and turn off stars 3 and
		// 4.
		for (int i = 0; i < demoCreatureInfoStar.Length; i++)
			demoCreatureInfoStar[i].SetActive(i < demo.CharRarity);
		// Lays the grid out again after star visibility changes, so the shown stars are placed to
		// match.
		demoCreatureInfoGrid.Reposition();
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
		// Speed is forced to X1 and auto control to off on each status update, so saved settings
		// from other modes do not carry into the trial.
		fastButton.FastControl(BattleSpeedKind.X1, false, true);
		StageAuto.AutoControl(false, false, true);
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
		// The only finish path: no network call, no result popup, just hide the UI and leave play.
		StartCoroutine("setUiOut");
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}
}
