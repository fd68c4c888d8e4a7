/*
 * Scene controller for a test mode driven by the Test settings on PlayGameManager. Monsters are
 * built from their monster number with the test level, rarity and upgrade, then scaled by the
 * wave's power multipliers. Here only monsters whose CharNo is in TestMonsterAiOn get switched on,
 * and only characters listed in TestAiOn get auto control. Speed is fixed at X1 with auto off, and
 * the finish step adds nothing to the base request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SceneControlTestMode : SceneControl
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
	}

	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();
		DropBoxArea.cachedGameObject.SetActive( false );
	}

	protected override IEnumerator StageStartTitleRator(float delay)
	{
		yield return base.StageStartTitleRator(delay);
		// The info step starts right after the title with no delay; starting it by name runs the
		// override below.
		StartCoroutine( "StartOnceInfoRator", 0.0f );
	}

	protected override IEnumerator StartOnceInfoRator(float delay)
	{
		yield return base.StartOnceInfoRator(delay);
		// The allied giant gauge is preset to 0.2 once the base info step ends.
		SetGiantGageAliance( 0.2f );
	}

	protected override void  subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn( waveNo, isAiStart );

		// 몬스터
		List<CreatureBasic> getList = SingleInstance<CreateCharacterManager>.Instance.getListMonster( 0 );
		for( int ii = 0; ii < getList.Count; ii++ )
		{
			CreatureBasic target = getList[ ii ];

			bool isMonsterAiOn = false;

			// Linear scan of TestMonsterAiOn; an empty array leaves every monster's AI off.
			for( int jj = 0; jj < SingleInstance<PlayGameManager>.Instance.TestMonsterAiOn.Length; jj++ )
			{
				if( target.ability.mInfo.CharNo == SingleInstance<PlayGameManager>.Instance.TestMonsterAiOn[ jj ] )
				{
					isMonsterAiOn = true;
					break;
				}
			}

			// With isAiStart, unlisted monsters are left untouched; without it every monster,
			// listed or not and active or not, is switched off and returned to its spawn position.
			if( isAiStart )
			{
				if( isMonsterAiOn )
					target.setCreatureOn(isAiStart);
			}
			else
			{
				target.setCreatureOn(false);
				monsterSpawnBasicPosition( target );
			}
		}
	}

	protected override void autoControlReActive(int targetTeamNo = 0 )
	{
		base.autoControlReActive( targetTeamNo );

		int getArrayCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount( targetTeamNo );
		for( int ii = 0; ii < getArrayCount; ii++ )
		{
			// Creatures are fetched with ii + 1, so a count of 3 requests numbers 1 to 3.
			CreatureBasic getCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature( ii + 1 );

			for( int jj = 0; jj < SingleInstance<PlayGameManager>.Instance.TestAiOn.Length; jj++ )
			{
				if( getCreature.ability.mInfo.CharNo == SingleInstance<PlayGameManager>.Instance.TestAiOn[ jj ] )
				{
					getCreature.AutoControl( true );
					break;
				}

				// IsBattleCheckStatus is set once for each list entry compared before a match; a
				// creature matching TestAiOn[0] never gets it, and an empty TestAiOn sets nothing.
				getCreature.IsBattleCheckStatus = true;
			}
		}
	}

	protected override void UpdateBattleDBStatus()
	{
		base.UpdateBattleDBStatus();

		// Test battles run at X1 speed with auto turned off.
		fastButton.FastControl( BattleSpeedKind.X1, false, true );
		StageAuto.AutoControl(false, false, true);
	}

	public override Ability CreateStageMonsterData(MonsterInfo monInfo)
	{
		Ability getAbility = new Ability( monInfo.monNo );

		// Level always comes from the test settings; rarity and upgrade replace the defaults only
		// when nonzero.
		getAbility.mLevel.NowLevel = SingleInstance<PlayGameManager>.Instance.TestMonsterLevel;

		if( SingleInstance<PlayGameManager>.Instance.TestMonsterRarity != 0 )
		{
			getAbility.CharUserRarity = SingleInstance<PlayGameManager>.Instance.TestMonsterRarity;
		}

		if( SingleInstance<PlayGameManager>.Instance.TestMonsterUpgrade != 0 )
		{
			getAbility.CharUpgrade = SingleInstance<PlayGameManager>.Instance.TestMonsterUpgrade;
		}

		// Stats are recomputed after the overrides and before scaling, so the multipliers apply to
		// the final values; nAtt 200 with monAttPowerful 1.5 becomes 300, and the int cast
		// truncates any fraction.
		getAbility.updateStatus();
		
		getAbility.mAbility.nAtt = (int)(getAbility.mAbility.nAtt * monInfo.monAttPowerful);
		getAbility.mAbility.nDef = (int)(getAbility.mAbility.nDef * monInfo.monDefPowerful);
		getAbility.mAbility.nHp = (int)(getAbility.mAbility.nHp * monInfo.monHpPowerful);

		return getAbility;

	}

	public override void SetSceneAlianceCreatureDead( CreatureBasic deadCreature )
	{
		base.SetSceneAlianceCreatureDead( deadCreature );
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
	}

	protected void responseModeFinishNetwork()
	{		

	}
}
