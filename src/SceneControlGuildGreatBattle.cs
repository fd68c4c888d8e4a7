/*
 * Runs an automatic guild battle against another guild member's defense team. Ready time forces
 * auto and hides the player interface, heal button, drop box and auto toggle. The PvP title
 * sequence plays before the start info. Monster activation and auto control are done here over all
 * creatures rather than per wave. The finish always sends the result. Its callback hands the win
 * flag, the player's battle squad, the opponent and the reply to the guild ready popup, then shows
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 길드 난투전 : 상대 길드원의 방어 팀과 자동 전투. 결과를 서버에 보내고 대기 화면에서 결과를 보여준다
/// </summary>
public class SceneControlGuildGreatBattle : SceneControl
{
	protected override void InitInterface()
	{
		base.InitInterface();
		ReadyPvpTitle();
	}

	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		SingleInstance<GameManager>.Instance.IsAutoStatus = true;
		readyPvpFightSpine();
		// More is hidden here than in the arena mode: the player interface and the auto toggle go
		// too, so the player has nothing to operate.
		InterfacePlayer.cachedGameObject.SetActive(false);
		HealButton.cachedGameObject.SetActive(false);
		DropBoxArea.cachedGameObject.SetActive(false);
		StageAuto.cachedGameObject.SetActive(false);
		battleTimer.setTime(3, 0);
	}

	protected override IEnumerator StageStartTitleRator(float delay)
	{
		yield return base.StageStartTitleRator(delay);
		pvpTitleArea.cachedGameObject.SetActive(true);
		pvpTitleArea.StartPvpName(true);
		pvpTitleArea.StartPvpReady(true);
		yield return new WaitForSeconds(1.2f);
		playPvpFightSpine();
		yield return new WaitForSeconds(1f);
		pvpTitleArea.cachedGameObject.SetActive(false);
		StartCoroutine("StartOnceInfoRator", 0.5f);
	}

	protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn(waveNo, isAiStart);
		// Walks the whole monster list from getListMonster(0) instead of using the basic per-wave
		// helper; inactive monsters are skipped.
		List<CreatureBasic> monsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
		for (int i = 0; i < monsters.Count; i++)
		{
			CreatureBasic target = monsters[i];
			if (!target.cachedGameObject.activeSelf)
				continue;
			// With AI start each active monster is switched on; without it the monster is only
			// placed at its basic spawn position.
			if (isAiStart)
				target.setCreatureOn(true);
			else
				monsterSpawnBasicPosition(target);
		}
	}

	protected override void autoControlReActive(int targetTeamNo = 0)
	{
		base.autoControlReActive(targetTeamNo);
		List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
		for (int i = 0; i < creatures.Count; i++)
		{
			// Only active characters get auto control; the targetTeamNo passed in is not used in
			// this loop.
			if (creatures[i].cachedGameObject.activeSelf)
				creatures[i].AutoControl(true);
		}
	}

	protected override void UpdateBattleDBStatus()
	{
		base.UpdateBattleDBStatus();
		fastButton.UpdateFastStatus();
		StageAuto.AutoControl(true, false, true);
	}

	/// <summary>
	/// 상대 길드원의 방어 팀에서 몬스터 태그에 맞는 크리처
	/// </summary>
	public override Ability CreateStageMonsterData(MonsterInfo monInfo)
	{
		User pvpUser = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
		// Creatures come from the opponent's GUILD_NANTOO_DEFENDER team; a tag with no match gives
		// null.
		List<Ability> enemyList = pvpUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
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
		SingleInstance<BattleStageManager>.Instance.RequestGuildGreatBattleFinishNetwork(responseModeFinishNetwork);
	}

	/// <summary>
	/// The result on the ready screen (Popup_GuildGreatBattleReady.setResult): its OK button goes back to the guild lobby
	/// </summary>
	protected void responseModeFinishNetwork()
	{
		StartCoroutine("setUiOut");
		// The player's own GUILD_NANTOO_BATTLE team, passed so the result can show the squad that
		// fought.
		List<Ability> squad = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE);
		// The result is set on the popup instance before Show is called, so it opens already
		// filled.
		PopupInstance<Popup_GuildGreatBattleReady>.Popup().setResult(SingleInstance<BattleDataManager>.Instance.IsBattleWin, squad,
			SingleInstance<BattleStageManager>.Instance.userPvpPlayer, SingleInstance<PlayGameManager>.Instance.jsonNode);
		PopupInstance<Popup_GuildGreatBattleReady>.Show();
	}
}
