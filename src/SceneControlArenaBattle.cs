/*
 * Runs an automatic PvP battle against another user's arena team. InitInterface prepares the PvP
 * title. The ready step forces auto mode and hides healing and drop boxes. The start-title
 * coroutine plays a name, ready and fight sequence before the usual start info. Enemy creatures
 * come from the opponent's ARENA_BATTLE team rather than from stage stats. The finish always sends
 * the PvP result, and its callback opens the arena result popup with the player's battle history.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 아레나 전투 : 상대 유저의 아레나 팀과 자동 전투. 결과를 서버에 보내고 아레나 결과를 연다
/// </summary>
public class SceneControlArenaBattle : SceneControl
{
	protected override void InitInterface()
	{
		base.InitInterface();
		ReadyPvpTitle();
	}

	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		// Auto play is forced on before the battle starts, since the player does not control this
		// fight.
		SingleInstance<GameManager>.Instance.IsAutoStatus = true;
		readyPvpFightSpine();
		HealButton.cachedGameObject.SetActive(false);
		DropBoxArea.cachedGameObject.SetActive(false);
		battleTimer.setTime(3, 0);
	}

	protected override IEnumerator StageStartTitleRator(float delay)
	{
		yield return base.StageStartTitleRator(delay);
		pvpTitleArea.cachedGameObject.SetActive(true);
		pvpTitleArea.StartPvpName(true);
		pvpTitleArea.StartPvpReady(true);
		// Order of the title: name and ready show together, the fight spine plays 1.2 seconds
		// later, and the title area hides 1 second after that, before the start info coroutine
		// runs.
		yield return new WaitForSeconds(1.2f);
		playPvpFightSpine();
		yield return new WaitForSeconds(1f);
		pvpTitleArea.cachedGameObject.SetActive(false);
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
		fastButton.UpdateFastStatus();
		// Re-applies auto control as on, matching the forced auto status set in
		// SceneReadyBattleMode.
		StageAuto.AutoControl(true, false, true);
	}

	/// <summary>
	/// 상대 유저의 아레나 팀에서 몬스터 태그에 맞는 크리처
	/// </summary>
	public override Ability CreateStageMonsterData(MonsterInfo monInfo)
	{
		User pvpUser = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
		List<Ability> enemyList = pvpUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
		// Matches by CharTag against the monster tag; if no creature in the opponent's team has
		// that tag, Find returns null.
		return enemyList.Find(target => target.CharTag == monInfo.monTag);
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
		// Unlike adventure, the result is sent for every status, win or loss.
		SingleInstance<BattleStageManager>.Instance.RequestPvpResultNetwork(responseModeFinishNetwork);
	}

	protected void responseModeFinishNetwork()
	{
		StartCoroutine("setUiOut");
		// Show returns the popup instance, so the battle history is set on the same popup just
		// opened.
		PopupInstance<Popup_ArenaBattleResult>.Show().setBattleHistory(MonoSingleInstance<AccountManager>.Instance.Player.ArenaBattleHistory);
	}
}
