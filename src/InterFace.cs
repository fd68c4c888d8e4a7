/*
 * Runs the battle HUD's team panels and the giant-summon button. Start lays out the InterfaceArea
 * panels: one panel in most modes, three side by side in giant battle. In most modes a polling
 * coroutine fades the giant glow and button effect in or out from the giant creature's state.
 * ChangeInterfaceStatus swaps the front panel with another team and freezes game time. It then
 * hands off to a chain of coroutines and finish callbacks: outgoing creatures flash white and
 * squash out, incoming ones scale in, and the last callback clears the shared creature lists and
 * restores time. Area and panel numbers are 1-based, so lists are indexed with number - 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterFace : Common_Cached
{
	public InterfaceSkill interfaceGiantSkill;
	public List<InterfaceArea> interfaceAreaList;
	public List<InterfaceCreature> interfaceCreatureList;
	public InterfaceGiantArea interfaceGiantArea;
	public ButtonOnEffect buttonEffectGiant;
	public UISprite glowGiantEffect;
	public Common_Action giantButtonAction;
	public bool isPreventTouch;
	public bool isPlayer;
	/// <summary>
	/// Set only by UpdateRevivePotionCount: the remaining revive potions, or 0 when there is no
	/// such buff.
	/// </summary>
	public int revivePotionCount;
	/// <summary>
	/// The glow fade currently running. It is kept so the next poll can stop it before starting
	/// another, which stops two fades from writing the sprite alpha at once.
	/// </summary>
	private IEnumerator glowGiantRator;
	/// <summary>
	/// 1-based number of the area shown in front; Awake sets it to 1, to match InitInterfaceArea.
	/// </summary>
	private int nowMainInterfaceArea;
	private float interfaceAreaCoolAmount;
	private float interfaceAreaCoolDuration = 2f;
	/// <summary>
	/// Outgoing team's living creatures, gathered during a switch. The finish callbacks look
	/// creatures up here by game object, and the list is cleared only in
	/// SetTargetWhiteEffect3Finish.
	/// </summary>
	private List<CreatureBasic> prevLiveCreatreList;
	/// <summary>
	/// Incoming team's living creatures for the current switch, with the same lifetime as
	/// prevLiveCreatreList.
	/// </summary>
	private List<CreatureBasic> nowLiveCreatreList;
	public int NowMainInterfaceArea
	{
		get
		{
			return this.nowMainInterfaceArea;
		}
	}
	/// <summary>
	/// The lists are built here, before Start or any switch can add to them.
	/// </summary>
	private void Awake()
	{
		this.prevLiveCreatreList = new List<CreatureBasic>();
		this.nowLiveCreatreList = new List<CreatureBasic>();
		this.nowMainInterfaceArea = 1;
		this.UpdateRevivePotionCount();
	}
	private void Start()
	{
		this.InitInterface();
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		// Polling is skipped in rumble, giant, guild great battle and demo modes, so
		// setAbleGiantEffect only runs through this coroutine in the other modes.
		if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GIANT_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE && stageMode != BattleStageMode.DEMO_CREATURE)
		{
			base.StartCoroutine("GiantAbleRator");
		}
	}
	/// <summary>
	/// List slot 0 is the front panel (ready mode off) and the other two wait in ready mode; this
	/// matches nowMainInterfaceArea starting at 1.
	/// </summary>
	private void InitInterfaceArea()
	{
		this.interfaceAreaList[0].SetInterfaceReadyMode(false);
		this.interfaceAreaList[1].SetInterfaceReadyMode(true);
		this.interfaceAreaList[2].SetInterfaceReadyMode(true);
	}
	private void InitInterface()
	{
		this.interfaceGiantSkill.cachedTransform.localPosition = new Vector3(-300f, -175f, 0f);
		// Value passed to each CreateInterfaceAreaMode call: 200 outside giant battle, 180 inside
		// it.
		int num = 200;
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		// Outside giant battle only the first area is built; the other two are deactivated but
		// still get ready mode below.
		if (stageMode != BattleStageMode.GIANT_BATTLE)
		{
			this.interfaceAreaList[0].cachedTransform.localPosition = new Vector3(-300f, 0f, 0f);
			this.interfaceAreaList[0].CreateInterfaceAreaMode(num, this.interfaceCreatureList);
			this.interfaceAreaList[1].cachedGameObject.SetActive(false);
			this.interfaceAreaList[2].cachedGameObject.SetActive(false);
		}
		else
		{
			// The three areas sit at x -300, 225 and 650, with the back two at 0.7 scale;
			// ChangeInterfaceStatus later trades these slots between areas.
			num = 180;
			this.interfaceAreaList[0].cachedTransform.localPosition = new Vector3(-300f, 0f, 0f);
			this.interfaceAreaList[1].cachedTransform.localPosition = new Vector3(225f, -10f, 0f);
			this.interfaceAreaList[2].cachedTransform.localPosition = new Vector3(650f, -10f, 0f);
			this.interfaceAreaList[1].cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0f);
			this.interfaceAreaList[2].cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0f);
			this.interfaceAreaList[0].CreateInterfaceAreaMode(num, this.interfaceCreatureList);
			this.interfaceAreaList[1].CreateInterfaceAreaMode(num, this.interfaceCreatureList);
			this.interfaceAreaList[2].CreateInterfaceAreaMode(num, this.interfaceCreatureList);
			this.interfaceGiantArea.RightArea.cachedGameObject.SetActive(false);
		}
		this.InitInterfaceArea();
	}
	/// <summary>
	/// Slides the giant skill button over 0.5 s to y 75 when on, or 75 - 250 = -175 when off, which
	/// is the y InitInterface starts it at.
	/// </summary>
	public void setGiantButtonOn(bool isOn)
	{
		Vector3 toPosition = new Vector3(-300f, 0f, 0f);
		float num = 250f;
		if (isOn)
		{
			toPosition.y = 75f;
		}
		else
		{
			toPosition.y = 75f - num;
		}
		this.interfaceGiantSkill.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
		this.giantButtonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this.interfaceGiantSkill, toPosition, 0f, 0.5f, null, true, true, 1f);
	}
	/// <summary>
	/// Reads the count from the first REVIVE_POTION buff. In gate defense it subtracts potions
	/// already used, e.g. buff count 3 with 1 used gives 2. A null buff list or no such buff leaves
	/// 0.
	/// </summary>
	public void UpdateRevivePotionCount()
	{
		this.revivePotionCount = 0;
		if (SingleInstance<BattleStageManager>.Instance.userBuffList != null)
		{
			Buff buff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find((Buff target) => target.BuffType == Buff.ENUM_BUFF_TYPE.REVIVE_POTION);
			if (buff != null)
			{
				this.revivePotionCount = buff.BuffCount;
				BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
				if (stageMode == BattleStageMode.GATE_DEFENSE)
				{
					this.revivePotionCount -= SingleInstance<PlayGameManager>.Instance.useRevivePotionCount;
				}
			}
		}
	}
	/// <summary>
	/// Polls the giant state every third frame and never ends by itself; StopInterfaceAllRator ends
	/// it.
	/// </summary>
	private IEnumerator GiantAbleRator()
	{
		while (true)
		{
			this.setAbleGiantEffect();
			yield return null;
			yield return null;
			yield return null;
		}
	}
	/// <summary>
	/// StopAllCoroutines here also ends the polling loop and any glow fade, and then the same stop
	/// runs for the giant area, each area and each creature panel.
	/// </summary>
	public void StopInterfaceAllRator()
	{
		base.StopAllCoroutines();
		this.interfaceGiantArea.StopAllCoroutines();
		for (int i = 0; i < this.interfaceAreaList.Count; i++)
		{
			this.interfaceAreaList[i].StopAllRator();
			for (int j = 0; j < this.interfaceAreaList[i].interfaceCreature.Count; j++)
			{
				this.interfaceAreaList[i].interfaceCreature[j].StopInterfaceAllRator();
			}
		}
	}
	/// <summary>
	/// The call is ignored while the player's ScenarioNo is 0 and the last executed step is below 2
	/// or from 6 through 10 (step 7 is blocked, step 4 passes), and in rumble battle. Otherwise
	/// only non-null, active creature panels are updated.
	/// </summary>
	public void SetButtonPushStatus(bool isOn)
	{
		bool flag = false;
		if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
		{
			int scenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;
			if (scenarioStepNo < 2 || (scenarioStepNo >= 6 && scenarioStepNo <= 10))
			{
				flag = true;
			}
		}
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		if (!flag && stageMode != BattleStageMode.RUMBLE_BATTLE)
		{
			for (int i = 0; i < this.interfaceCreatureList.Count; i++)
			{
				if (this.interfaceCreatureList[i] != null && this.interfaceCreatureList[i].cachedGameObject.activeSelf)
				{
					this.interfaceCreatureList[i].SetButtonPushStatus(isOn);
				}
			}
		}
	}
	/// <summary>
	/// The giant counts as ready when it is in giant mode and IsBattleCheckStatus holds, or when it
	/// is not in giant mode and its soul count equals the total. If the battle is not running or a
	/// skill stop is in progress, the effects fade out. If giantCreature is null during battle,
	/// nothing changes. Each poll restarts the fade, which starts from the current alpha, so
	/// repeated restarts settle on the same value.
	/// </summary>
	private void setAbleGiantEffect()
	{
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE && stageMode != BattleStageMode.DEMO_CREATURE)
		{
			if (SingleInstance<BattleDataManager>.Instance.isBattleStatus && !SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng)
			{
				CreatureBasic creatureBasic = this.interfaceGiantArea.giantCreature;
				bool flag = false;
				if (creatureBasic != null)
				{
					if (creatureBasic.isGiantModeOn)
					{
						if (creatureBasic.IsBattleCheckStatus)
						{
							flag = true;
						}
					}
					else if (creatureBasic.summonGiantTimerInfo.giantSummonSoulCount == creatureBasic.summonGiantTimerInfo.giantSummonSoulTotal)
					{
						flag = true;
					}
					if (flag)
					{
						// For an origin-alliance giant, the giant minimi is also given its clear
						// status.
						if (creatureBasic.isOriginAliance())
						{
							SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).SetClearGiantStatus();
						}
						if (this.glowGiantRator != null)
						{
							base.StopCoroutine(this.glowGiantRator);
						}
						this.glowGiantRator = this.targetImageGlowEffect(this.glowGiantEffect, true);
						base.StartCoroutine(this.glowGiantRator);
						// The button pulse only runs when the game is not paused and the giant is
						// not yet summoned; otherwise the glow stays on but the pulse stops.
						if (Time.timeScale > 0f && !creatureBasic.isGiantModeOn)
						{
							this.buttonEffectGiant.StartEffect(80, 1);
							this.interfaceGiantArea.StartGiantPingPongRator(true);
						}
						else
						{
							this.buttonEffectGiant.StopEffect();
							this.interfaceGiantArea.StartGiantPingPongRator(false);
						}
					}
					else
					{
						if (this.glowGiantRator != null)
						{
							base.StopCoroutine(this.glowGiantRator);
						}
						this.glowGiantRator = this.targetImageGlowEffect(this.glowGiantEffect, false);
						base.StartCoroutine(this.glowGiantRator);
						this.buttonEffectGiant.StopEffect();
						this.interfaceGiantArea.StartGiantPingPongRator(false);
					}
				}
			}
			else
			{
				if (this.glowGiantRator != null)
				{
					base.StopCoroutine(this.glowGiantRator);
				}
				this.glowGiantRator = this.targetImageGlowEffect(this.glowGiantEffect, false);
				base.StartCoroutine(this.glowGiantRator);
				this.buttonEffectGiant.StopEffect();
				this.interfaceGiantArea.StartGiantPingPongRator(false);
			}
		}
	}
	/// <summary>
	/// Eases alpha from its current value to 1 or 0 over 0.3 s with a sine ease-out. At 0.15 s,
	/// sinT is 0.5 and t = sin(pi/4) ≈ 0.71, so a fade in from 0 shows about 0.71. It uses unscaled
	/// time so it still runs while game time is frozen.
	/// </summary>
	private IEnumerator targetImageGlowEffect(UISprite targetSprite, bool isOn)
	{
		float lerpTime = 0.3f;
		float currentLerpTime = 0f;
		float startValue = targetSprite.alpha;
		float endValue = 0f;
		if (isOn)
		{
			endValue = 1f;
		}
		else
		{
			endValue = 0f;
		}
		for (;;)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			// Clamping makes the last frame land exactly on endValue before the loop ends.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float sinT = currentLerpTime / lerpTime;
			float t = Mathf.Sin(sinT * 3.1415927f * 0.5f);
			targetSprite.alpha = Mathf.Lerp(startValue, endValue, t);
			if (isFinish)
			{
				break;
			}
			yield return null;
		}
		targetSprite.alpha = endValue;
		yield return null;
		yield break;
	}
	/// <summary>
	/// targetInterfaceNo is a 1-based panel number, and 0 means no panel. The call is ignored in
	/// rumble and guild great battle.
	/// </summary>
	public void setInterfaceTextShow(int targetInterfaceNo, string strInfo, Color toColor)
	{
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE)
		{
			if (targetInterfaceNo != 0)
			{
				InterfaceCreature interfaceCreature = this.interfaceCreatureList[targetInterfaceNo - 1];
				if (interfaceCreature != null)
				{
					interfaceCreature.setInterfaceTextShow(strInfo, toColor);
				}
			}
		}
	}
	/// <summary>
	/// Pairs creatures to panels by index, so creatureList must not be longer than
	/// interfaceCreatureList.
	/// </summary>
	public void setCharacterInfo(List<CreatureBasic> creatureList)
	{
		for (int i = 0; i < creatureList.Count; i++)
		{
			this.interfaceCreatureList[i].setCharacterInfo(creatureList[i]);
		}
	}
	public void updateRevivePotionText(int count)
	{
		for (int i = 0; i < this.interfaceCreatureList.Count; i++)
		{
			this.interfaceCreatureList[i].updateRevivePotionText(count);
		}
	}
	/// <summary>
	/// Same 1-based numbering and mode rules as setInterfaceTextShow.
	/// </summary>
	public void setDamage(int interfaceNo)
	{
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE)
		{
			if (interfaceNo != 0 && this.interfaceCreatureList[interfaceNo - 1] != null)
			{
				this.interfaceCreatureList[interfaceNo - 1].setDamage();
			}
		}
	}
	/// <summary>
	/// Matches on each area's InterfaceAreaNo rather than its list index.
	/// </summary>
	public void UpdateMainInterfaceArea()
	{
		for (int i = 0; i < this.interfaceAreaList.Count; i++)
		{
			if (this.interfaceAreaList[i].InterfaceAreaNo == this.nowMainInterfaceArea)
			{
				this.interfaceAreaList[i].SetInterfaceReadyMode(false);
			}
			else
			{
				this.interfaceAreaList[i].SetInterfaceReadyMode(true);
			}
		}
	}
	/// <summary>
	/// Freezes game time and sets the skill-stop flag; both stay that way until
	/// SetTargetWhiteEffect3Finish runs at the end of the effect chain. interfaceNo is 1-based.
	/// </summary>
	public void ChangeInterfaceStatus(int interfaceNo)
	{
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;
		SingleInstance<CreateCharacterManager>.Instance.SelectedCharacterTeamNo = interfaceNo;
		int num = this.nowMainInterfaceArea;
		this.nowMainInterfaceArea = interfaceNo;
		// area is the outgoing team and area2 the incoming one. Their positions and scales are
		// traded so the incoming panel takes the front slot.
		InterfaceArea area = this.interfaceAreaList[num - 1];
		InterfaceArea area2 = this.interfaceAreaList[this.nowMainInterfaceArea - 1];
		Vector3 localPosition = area2.cachedTransform.localPosition;
		Vector3 localScale = area2.cachedTransform.localScale;
		Vector3 localPosition2 = area.cachedTransform.localPosition;
		Vector3 localScale2 = area.cachedTransform.localScale;
		area.cachedTransform.localPosition = localPosition;
		area.cachedTransform.localScale = localScale;
		area2.cachedTransform.localPosition = localPosition2;
		area2.cachedTransform.localScale = localScale2;
		// Reference x for placing the incoming team: the front alliance creature, or else the
		// saved dead position. Each living outgoing creature then overwrites it, so the last one
		// in the list wins.
		CreatureBasic creatureBasic = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(true, false, true, true);
		Vector3 vector = SingleInstance<BattleDataManager>.Instance.saveDeadAliancePos;
		if (creatureBasic != null)
		{
			vector = creatureBasic.cachedTransform.localPosition;
		}
		for (int i = 0; i < area.interfaceCreature.Count; i++)
		{
			CreatureBasic targetCreature = area.interfaceCreature[i].targetCreature;
			// Living outgoing creatures lose auto control, have cooldowns reset and buff options
			// cleared, and are recorded for the exit effect.
			if (!targetCreature.IsDead)
			{
				this.prevLiveCreatreList.Add(targetCreature);
				targetCreature.AutoControl(false);
				vector = targetCreature.cachedTransform.localPosition;
				targetCreature.ResetActionSkillCoolDown();
				targetCreature.buffControl.setEtcOptionAllClear(true);
				area.interfaceCreature[i].setCooldownStatus();
				area.interfaceCreature[i].setAbleStatus();
			}
		}
		CreatureBasic creatureBasic2 = null;
		Vector3 basicStagePos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
		// Left bound for spawning: the stage base x minus half of RimitAreaSize.
		basicStagePos.x += SingleInstance<BattleDataManager>.Instance.RimitAreaSize * -0.5f;
		for (int j = 0; j < area2.interfaceCreature.Count; j++)
		{
			CreatureBasic targetCreature2 = area2.interfaceCreature[j].targetCreature;
			// Each living incoming creature is placed on the ground at a random integer x between
			// the bound and the reference x. For example, a bound of -500 and a reference of 120
			// give Random.Range(-500, 120), where the max is exclusive. It starts at zero scale so
			// it stays hidden until ChangeTeamIncomeEffectRator scales it in.
			if (!targetCreature2.IsDead)
			{
				creatureBasic2 = targetCreature2;
				targetCreature2.checkAbleSkillStatus(false);
				this.nowLiveCreatreList.Add(targetCreature2);
				targetCreature2.setCreatureBasicSetting(false);
				area2.interfaceCreature[j].setCooldownStatus();
				area2.interfaceCreature[j].setAbleStatus();
				int min = 0;
				int max = 0;
				if (vector.x < basicStagePos.x)
				{
					min = (int)vector.x;
					max = (int)basicStagePos.x;
				}
				else
				{
					min = (int)basicStagePos.x;
					max = (int)vector.x;
				}
				targetCreature2.cachedTransform.localPosition = new Vector3((float)UnityEngine.Random.Range(min, max), (float)SingleInstance<BattleDataManager>.Instance.GroundBasicY, 0f);
				targetCreature2.cachedTransform.localScale = new Vector3(0f, 0f, 0f);
			}
		}
		// The giant follows the last living incoming creature.
		if (creatureBasic2 != null)
		{
			SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).SetFollowCreature(creatureBasic2);
		}
		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false, null);
		// The outgoing panel starts its cooldown if any creature lives; otherwise it shows the
		// dead background.
		if (!area.IsAllDeadAreaCreatures(false))
		{
			area.StartAreaCoolDown();
			area.SetInterfaceReadyMode(true);
		}
		else
		{
			area.SetDeadBg();
		}
		area2.SetInterfaceReadyMode(false);
		base.StartCoroutine(this.SetChangeEffect(this.prevLiveCreatreList));
	}
	/// <summary>
	/// With no outgoing survivors, it goes straight to the incoming effect. Otherwise it starts a
	/// white flash on the next creature every 0.1 s of unscaled time, and only the last creature in
	/// the list gets the callback that leads on to the incoming effect.
	/// </summary>
	private IEnumerator SetChangeEffect(List<CreatureBasic> prevCreatureList)
	{
		if (prevCreatureList.Count == 0)
		{
			base.StartCoroutine(this.ChangeTeamIncomeEffectRator());
		}
		else
		{
			int creatureCount = 0;
			while (creatureCount < prevCreatureList.Count)
			{
				float timer = 0f;
				for (;;)
				{
					timer += Time.unscaledDeltaTime;
					if (timer > 0.1f)
					{
						break;
					}
					yield return null;
				}
				CreatureBasic targetCreature = prevCreatureList[creatureCount];
				if (!targetCreature.IsDead)
				{
					SceneControl.CreatureWhiteEffectDelegate finishDelegate = null;
					if (creatureCount == prevCreatureList.Count - 1)
					{
						finishDelegate = new SceneControl.CreatureWhiteEffectDelegate(this.SetTargetWhiteEffect1Finish);
					}
					else
					{
						finishDelegate = new SceneControl.CreatureWhiteEffectDelegate(this.SetTargetWhiteEffect2Finish);
					}
					base.StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(targetCreature, 1f, 0.2f, finishDelegate));
				}
				creatureCount++;
			}
		}
		yield return null;
		yield break;
	}
	/// <summary>
	/// Squashes the creature to zero width and 20 height over 0.12 s, then moves on to the incoming
	/// effect. If the game object tests false under Unity's object check, the finish step is called
	/// at once.
	/// </summary>
	private void SetTargetWhiteEffect1Finish(CreatureBasic targetCreature)
	{
		if (targetCreature.cachedGameObject)
		{
			targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature, new Vector3(0f, 20f, 1f), 0f, 0.12f, new ActionFinishDelegate(this.SetTargetScaleEffect1Finish), true, 1f);
		}
		else
		{
			this.SetTargetScaleEffect1Finish(targetCreature.cachedGameObject);
		}
	}
	/// <summary>
	/// Same squash as the variant above, but its finish step only hides the creature.
	/// </summary>
	private void SetTargetWhiteEffect2Finish(CreatureBasic targetCreature)
	{
		if (targetCreature.cachedGameObject)
		{
			targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature, new Vector3(0f, 20f, 1f), 0f, 0.12f, new ActionFinishDelegate(this.SetTargetScaleEffect2Finish), true, 1f);
		}
		else
		{
			this.SetTargetScaleEffect2Finish(targetCreature.cachedGameObject);
		}
	}
	/// <summary>
	/// Finds the creature by game object in prevLiveCreatreList, hides it, and then starts the
	/// incoming team's effect.
	/// </summary>
	private void SetTargetScaleEffect1Finish(GameObject targetObj)
	{
		CreatureBasic creatureBasic = this.prevLiveCreatreList.Find((CreatureBasic target) => target.cachedGameObject == targetObj);
		if (creatureBasic != null)
		{
			creatureBasic.cachedGameObject.SetActive(false);
		}
		base.StartCoroutine(this.ChangeTeamIncomeEffectRator());
	}
	private void SetTargetScaleEffect2Finish(GameObject targetObj)
	{
		CreatureBasic creatureBasic = this.prevLiveCreatreList.Find((CreatureBasic target) => target.cachedGameObject == targetObj);
		if (creatureBasic != null)
		{
			creatureBasic.cachedGameObject.SetActive(false);
		}
	}
	/// <summary>
	/// For each living incoming creature, it shakes the camera, starts the creature fully white at
	/// scale (0, 20, 0) and scales it to 1 over 0.1 s. It waits 0.1 s of unscaled time before the
	/// next creature. Only the last creature's callback leads to the final cleanup.
	/// </summary>
	private IEnumerator ChangeTeamIncomeEffectRator()
	{
		float timer = 0f;
		for (int creatureCount = 0; creatureCount < this.nowLiveCreatreList.Count; creatureCount++)
		{
			CreatureBasic targetNowCreature = this.nowLiveCreatreList[creatureCount];
			if (!targetNowCreature.IsDead)
			{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setShake(0.5f, 20f, 1f, true, 0f);
				targetNowCreature.setCreatureOn(false);
				targetNowCreature.cachedTransform.localScale = new Vector3(0f, 20f, 0f);
				targetNowCreature.skeletonAnimation.WhiteValue = 1f;
				if (creatureCount == this.nowLiveCreatreList.Count - 1)
				{
					targetNowCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetNowCreature, new Vector3(1f, 1f, 1f), 0f, 0.1f, new ActionFinishDelegate(this.SetTargetScaleEffect3Finish), true, 1f);
				}
				else
				{
					targetNowCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetNowCreature, new Vector3(1f, 1f, 1f), 0f, 0.1f, new ActionFinishDelegate(this.SetTargetScaleEffect4Finish), true, 1f);
				}
				timer = 0f;
				for (;;)
				{
					timer += Time.unscaledDeltaTime;
					if (timer > 0.1f)
					{
						break;
					}
					yield return null;
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// After scaling in, the white fades from 1 to 0 over 0.2 s; this last-creature variant ends in
	/// SetTargetWhiteEffect3Finish.
	/// </summary>
	private void SetTargetScaleEffect3Finish(GameObject targetObj)
	{
		CreatureBasic creatureBasic = this.nowLiveCreatreList.Find((CreatureBasic target) => target.cachedGameObject == targetObj);
		if (creatureBasic != null)
		{
			base.StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(creatureBasic, 0f, 0.2f, new SceneControl.CreatureWhiteEffectDelegate(this.SetTargetWhiteEffect3Finish)));
		}
	}
	private void SetTargetScaleEffect4Finish(GameObject targetObj)
	{
		CreatureBasic creatureBasic = this.nowLiveCreatreList.Find((CreatureBasic target) => target.cachedGameObject == targetObj);
		if (creatureBasic != null)
		{
			base.StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(creatureBasic, 0f, 0.2f, null));
		}
	}
	/// <summary>
	/// The final step of a switch: it empties both lists, clears the skill-stop flag, restores time
	/// scale to 1 and hands battle control back.
	/// </summary>
	private void SetTargetWhiteEffect3Finish(CreatureBasic targetCreature)
	{
		this.prevLiveCreatreList.Clear();
		this.nowLiveCreatreList.Clear();
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
		SingleInstance<BattleDataManager>.Instance.getSceneControl().SetBattleTeamOnControl(0);
	}
	/// <summary>
	/// Switches to the lowest-numbered non-front area whose creatures are not all dead, and returns
	/// its number, or 0 with no switch when there is none.
	/// </summary>
	public int AutoChangeInterfaceStatus()
	{
		int num = 0;
		for (int i = 0; i < this.interfaceAreaList.Count; i++)
		{
			int num2 = i + 1;
			if (this.nowMainInterfaceArea != num2)
			{
				if (!this.interfaceAreaList[num2 - 1].IsAllDeadAreaCreatures(true))
				{
					num = num2;
					break;
				}
			}
		}
		if (num != 0)
		{
			this.ChangeInterfaceStatus(num);
		}
		return num;
	}
	/// <summary>
	/// areaNo is 1-based; the count skips panels with no target creature as well as dead ones.
	/// </summary>
	public int CheckAreaLiveCreatureCount(int areaNo)
	{
		int num = 0;
		List<InterfaceCreature> interfaceCreature = this.interfaceAreaList[areaNo - 1].interfaceCreature;
		for (int i = 0; i < interfaceCreature.Count; i++)
		{
			if (interfaceCreature[i].targetCreature != null && !interfaceCreature[i].targetCreature.IsDead)
			{
				num++;
			}
		}
		return num;
	}
}
