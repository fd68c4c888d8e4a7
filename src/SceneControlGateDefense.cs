/*
 * Runs the gate defense mode, a chain of battles. InitInterface adds an extra gate interface under
 * the bottom anchor. On success the result goes to the server. If the reply holds a further stage,
 * the allied dead are carried over and the next battle is readied with the same buffs. Otherwise,
 * or on any non-success status, the gate result popup opens with the latest JSON reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 게이트 디펜스 : 몰려오는 적을 막는다. 몬스터 소개 없이 바로 시작하고,
/// 결과를 서버에 보내 게이트 결과 팝업을 연다
/// </summary>
public class SceneControlGateDefense : SceneControl
{
	protected override void InitInterface()
	{
		base.InitInterface();
		// The prefab is loaded from Resources and added as a child of the bottom center anchor;
		// its GateDefenseInterface component is kept for later use.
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

	/// <summary>
	/// 지킨 관문만 결과를 보낸다. 진 관문은 보상 없이 그 관문에 남고 런이 끝난다
	/// </summary>
	protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork(mode, status);
		// A non-success status skips the server and shows the result straight away.
		if (status == BattleStageStatus.Success)
			SingleInstance<BattleStageManager>.Instance.RequestGateDefenseFinishNetwork(responseModeFinishNetwork);
		else
			ShowResult();
	}

	/// <summary>
	/// 다음 관문이 있으면 (is_next) 서버가 그 전투를 준다 : 쓰러진 크리처와 쓴 포션은 그대로 이어서 싸운다
	/// </summary>
	protected void responseModeFinishNetwork()
	{
		JSONNode data = SingleInstance<PlayGameManager>.Instance.jsonNode;
		// A reply without a "stage" node has no next gate, so the run ends on the result popup.
		if (data["stage"] == null)
		{
			ShowResult();
			return;
		}
		// Each allied creature that is dead and not a giant gets its HP percent set to 0, so the
		// next battle readies it as still fallen; null entries and giants are left alone.
		foreach (CreatureBasic creature in SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(true))
		{
			if (creature != null && !creature.isGiantCreature && creature.IsDead)
				creature.ability.NowHpPercent = 0;
		}
		// Starts the next gate in the same mode with the server reply and the current buff list,
		// so buffs carry across gates.
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GATE_DEFENSE, data, SingleInstance<PlayGameManager>.Instance.buffList, false, false);
	}

	void ShowResult()
	{
		StartCoroutine("setUiOut");
		// The popup gets the whole current JSON reply from PlayGameManager.
		PopupInstance<Popup_GateDefenseResult>.Show().setResultData(SingleInstance<PlayGameManager>.Instance.jsonNode);
	}
}
