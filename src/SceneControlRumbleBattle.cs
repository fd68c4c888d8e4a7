/*
 * Scene controller for rumble battles, added by SceneControlMaker when that mode is chosen.
 * Several lifecycle overrides only defer to SceneControl. The rest load the rumble interface, hide
 * the regular player controls and run a vs title sequence that leads into the rumble timer. Enemy
 * stats come from the PVP opponent's defender team, matched by tag. Finishing sends a rumble
 * finish request whose callback moves the UI out and shows the result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneControlRumbleBattle : SceneControl
{
	#region ONINIT_FUNC
	protected override void onInit()
	{
		base.onInit();
	}
	#endregion // ONINIT_FUNC

	#region ONENTER_FUNC
	protected override void onEnter()
	{
		base.onEnter();
	}
	#endregion // ONENTER_FUNC

	protected override void SceneCharacterReady()
	{
		base.SceneCharacterReady();
	}

	protected override void SceneCreatureCombiSetting()
	{
		base.SceneCreatureCombiSetting();
	}

	protected override void SceneGiantReady()
	{
		base.SceneGiantReady();
	}

	protected override void SceneChainEffectReady()
	{
		base.SceneChainEffectReady();
	}

	protected override void StartCameraMoveFinishFinc()
	{
		base.StartCameraMoveFinishFinc();		
	}

	protected override void InitInterface()
	{
		base.InitInterface();

		// The loaded prefab is only a template; NGUITools.AddChild instantiates it under the
		// bottom-center anchor, and RumbleInterface holds that new instance.
		GameObject obj =  Resources.Load("Prefabs/PlayGame/Rumble_Interface_Area") as GameObject;
		obj = NGUITools.AddChild(UIBottomCenterAnchor.cachedGameObject, obj);
		RumbleInterface = obj.GetComponent<Rumble_Interface>();
		RumbleInterface.cachedTransform.localPosition = new Vector3(0, 80, 0);

		ReadyPvpTitle();
	}

	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		// Rumble battles always run with auto status switched on.
		SingleInstance<GameManager>.Instance.IsAutoStatus = true;

		readyPvpFightSpine();

		RumbleInterface.cachedGameObject.SetActive( true );
		// Both sides are read from team 0: the player's characters and the opponent's monsters.
		RumbleInterface.SetRumbleInterfaceSetting( SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0),
												   SingleInstance<CreateCharacterManager>.Instance.getListMonster(0) );

		
		// MY
		InterfacePlayer.cachedGameObject.SetActive( false );
		// The player panel, heal button, drop box and auto toggle are all hidden in this mode.
		HealButton.cachedGameObject.SetActive( false );
		DropBoxArea.cachedGameObject.SetActive(false);
		StageAuto.cachedGameObject.SetActive(false);

		// The timer is set with setTime(4, 0) first, then shrunk to 80 percent and moved below the
		// center.
		battleTimer.setTime(4, 0);

		// TIMER
		battleTimer.cachedTransform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
		battleTimer.cachedTransform.localPosition = new Vector3( 0, -150, 0 );		
	}

	protected override IEnumerator StageStartTitleRator(float delay)
	{
		// The base title sequence finishes before the vs presentation begins.
		yield return base.StageStartTitleRator(delay);

		pvpTitleArea.cachedGameObject.SetActive( true );
		pvpTitleArea.StartPvpName( true );
		pvpTitleArea.StartPvpReady( true );

		SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "vsEffect");

		// Timing example: the vs sound plays at once, the fight spine 1.2 s later, and the info
		// coroutine starts 2.5 s after that, 3.7 s in, receiving its own 0.5 s delay.
		yield return new WaitForSeconds( 1.2f );
		playPvpFightSpine();

		yield return new WaitForSeconds( 2.5f );
		// Starting it by name still runs the override below, which in turn starts the rumble
		// timer.
		StartCoroutine( "StartOnceInfoRator", 0.5f );
	}

	protected override IEnumerator StartOnceInfoRator(float delay)
	{
		yield return base.StartOnceInfoRator(delay);

		RumbleInterface.StartRumbleBattleTimer();
	}

	protected override void  subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn( waveNo, isAiStart );

		// Inactive monsters are skipped; with isAiStart each active one gets setCreatureOn(true),
		// otherwise it is moved back to its spawn position.
		List<CreatureBasic> getList = SingleInstance<CreateCharacterManager>.Instance.getListMonster( 0 );
		for( int ii = 0; ii < getList.Count; ii++ )
		{
			CreatureBasic target = getList[ ii ];

			if( target.cachedGameObject.activeSelf == false )
				continue;
			
			if( isAiStart )
			{
				target.setCreatureOn(true);
			}
			else
			{
				monsterSpawnBasicPosition( target );
			}
		}
	}

	protected override void autoControlReActive(int targetTeamNo = 0 )
	{
		base.autoControlReActive( targetTeamNo );

		// The giant from GetGiantCreature(true) regains auto control only while its giant mode is
		// on; after that every active team-0 character does too.
		CreatureBasic getMonsterGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
		if (getMonsterGiant != null && getMonsterGiant.isGiantModeOn)
		{
			getMonsterGiant.AutoControl( true );
		}
		
		List<CreatureBasic> getList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter( 0 );
		for( int ii = 0; ii < getList.Count; ii++ )
		{
			if( getList[ ii ].cachedGameObject.activeSelf == false )
				continue;

			getList[ ii ].AutoControl( true );
		}
	}

	protected override void UpdateBattleDBStatus()
	{
		base.UpdateBattleDBStatus();

		fastButton.UpdateFastStatus();
		StageAuto.AutoControl(true, false, true);
	}

	public override Ability CreateStageMonsterData(MonsterInfo monInfo)
	{
		User getPvpUser = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
		// Monsters are built from the PVP opponent's rumble defender team, not from monster
		// tables; Find returns the first ability whose CharTag equals monTag, or null when none
		// does.
		List< Ability > getList = getPvpUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);

		// 서버에서 받은 후보들 중 슬롯 번호 순대로 들어있지 않으므로 현재 진행중인 웨이브에 해당하는 정보가 들어있는 유닛을 찾아낸다
		return getList.Find((target) => target.CharTag == monInfo.monTag );
	}

	public override void SetSceneAlianceCreatureDead( CreatureBasic deadCreature )
	{
		base.SetSceneAlianceCreatureDead( deadCreature );
		// The NoneCustom handlers run after the base death handling, on both sides.
		NoneCustomAlianceDeadStatus( deadCreature );
	}

	public override void SetSceneEnemyCreatureDead( CreatureBasic deadCreature )
	{
		base.SetSceneEnemyCreatureDead( deadCreature );
		NoneCustomEnemyDeadStatus( deadCreature );

	}

	protected override void requestModeFinishNetwork( BattleStageMode mode, BattleStageStatus status )
	{
		base.requestModeFinishNetwork( mode, status );
		// responseModeFinishNetwork is handed over as the callback, so the UI exit and result
		// popup wait until the request invokes it.
		SingleInstance<BattleStageManager>.Instance.RequestRumbleBattleFinishNetwork( responseModeFinishNetwork );
	}

	protected void responseModeFinishNetwork()
	{
		// setUiOut is started by name and runs alongside the popup shown next.
		StartCoroutine( "setUiOut" );

		PopupInstance<Popup_RumbleBattleResult>.Show();
	}
}
