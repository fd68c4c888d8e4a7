/*
 * Prepares a battle scene before play. It loads the stage background bundle for the current stage
 * mode, fills object pools, and spawns allied characters, giants, their minimi followers and each
 * wave's monsters through CreateCharacterManager. Every spawn path passes the new creature to
 * battleDataSetting, which derives hp, attack, defence, cooldowns and buffs from the ability's
 * base and added values. SetOrderPositioning then arranges each team into three rows by collider
 * height, setting a ground offset or depth and a sort order. State is shared through the
 * BattleStageManager, BattleDataManager and PlayGameManager singletons, whose stage mode and wave
 * number steer every step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharacterEnter : Common_Cached
{
    /// <summary>
    /// Parent under which GamePlayReady adds the loaded stage background object as a child.
    /// </summary>
    public GameObject stageParentObj = null;
    public Transform thisTransrofm = null;
    /// <summary>
    /// Panel whose sortingOrder CreateStageMonsters sets from BattleDataManager.OrderRewardItem
    /// before the monsters and their reward items are created.
    /// </summary>
    public UIPanel rewardItemPanel = null;

    /// <summary>
    /// Writes the creature's battleOrigin stats from the ability's base values (mAbility) plus
    /// added values (mAddAbility), then applies the area chain rate, user buffs, start HP, PvP
    /// defence rate and cooldown reductions. ReadyEtcEffectOption is called for the creature before
    /// any stat is written. isCheckTeamChain is false for giants, true for allied characters, and
    /// true for monsters only in PvP modes.
    /// </summary>
    public void battleDataSetting(CreatureBasic targetCreature, Ability ability, bool isCheckTeamChain = false)
    {
        SingleInstance<BattleDataManager>.Instance.ReadyEtcEffectOption(targetCreature);
        float areaChainPowerRate = 1f;
        targetCreature.IsAreaChainStatus = false;
        // The area chain rate is looked up only when the caller asks for it and the stage is not
        // DEMO_CREATURE; otherwise the rate stays 1 and IsAreaChainStatus stays false.
        if (isCheckTeamChain && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.DEMO_CREATURE)
        {
            bool isAbleTeamChain = SingleInstance<BattleDataManager>.Instance.IsAbleTeamChain(targetCreature);
            if (isAbleTeamChain)
            {
                // AreaChainPowerRate is indexed by rarity minus one, e.g. rarity 3 with five
                // entries reads index 2; a rarity above the list's count keeps the rate at 1 while
                // still marking the creature as chained.
                if (targetCreature.ability.mInfo.CharRarity <= SingleInstance<BattleDataManager>.Instance.AreaChainPowerRate.Count)
                {
                    areaChainPowerRate = SingleInstance<BattleDataManager>.Instance.AreaChainPowerRate[targetCreature.ability.mInfo.CharRarity - 1];
                }
                targetCreature.IsAreaChainStatus = true;
            }
        }

        // Only the base values are scaled by the chain rate, and added values are summed unscaled
        // afterwards: nHp 1000, rate 1.2 and added 50 give hpTotal 1250. hp is truncated before
        // the added HP is summed, while att and def are truncated after the sum.
        float hp = (float)ability.mAbility.nHp * areaChainPowerRate;
        float att = (float)ability.mAbility.nAtt * areaChainPowerRate;
        float def = (float)ability.mAbility.nDef * areaChainPowerRate;

        targetCreature.battleOrigin.hpTotal = (int)(hp) + ability.mAddAbility.nHp;
        targetCreature.battleOrigin.att = (int)(att + ability.mAddAbility.nAtt);
        targetCreature.battleOrigin.def = (int)(def + ability.mAddAbility.nDef);
        targetCreature.battleOrigin.cri = ability.mAbility.fCriRate + ability.mAddAbility.fCriRate;
        targetCreature.battleOrigin.block = ability.mAbility.fBlockRate + ability.mAddAbility.fBlockRate;
        targetCreature.battleOrigin.moveSpeed = ability.mAbility.fMaxSpeed + ability.mAddAbility.fMaxSpeed;
        // moveForce takes only the base value; it is multiplied by 1.5 further down.
        targetCreature.battleOrigin.moveForce = ability.mAbility.nMoveForce;
        targetCreature.battleOrigin.coolDownSkill = ability.mAbility.coolDownToSkill1 + ability.mAddAbility.coolDownToSkill1;
        targetCreature.battleOrigin.coolDownAction1 = ability.mAbility.coolDownToAction1 + ability.mAddAbility.coolDownToAction1;
        targetCreature.battleOrigin.coolDownAction2 = ability.mAbility.coolDownToAction2 + ability.mAddAbility.coolDownToAction2;
        targetCreature.battleOrigin.coolDownAction3 = ability.mAbility.coolDownToAction3 + ability.mAddAbility.coolDownToAction3;
        targetCreature.battleOrigin.coolDownAction4 = ability.mAbility.coolDownToAction4 + ability.mAddAbility.coolDownToAction4;

        int startHp = 0;
        // A positive nStartHp is capped at hpTotal as computed so far, before any HP_UP buff; zero
        // or a negative value means starting at full HP.
        if (ability.mAbility.nStartHp > 0)
        {
            // 시작 체력이 설정됐다면
            startHp = ability.mAbility.nStartHp;
            if (startHp > targetCreature.battleOrigin.hpTotal)
            {
                startHp = targetCreature.battleOrigin.hpTotal;
            }
        }
        else
        {
            // 설정이 없으면 풀HP로 시작한다.
            startHp = targetCreature.battleOrigin.hpTotal;
        }

        AbilityStruct buffStruct = new AbilityStruct();
        int addTotalHp = 0;

        // User buffs apply only to non-giant creatures that are originally allied. Each value is a
        // percentage of the stat already in battleOrigin, e.g. att 500 with BuffValue 10 gives
        // nAtt 50. A later buff of the same type overwrites the earlier one rather than adding to
        // it.
        if (!targetCreature.isGiantCreature && targetCreature.isOriginAliance() && (SingleInstance<BattleStageManager>.Instance.userBuffList != null))
        {
            for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.userBuffList.Count; i++)
            {
                Buff buff = SingleInstance<BattleStageManager>.Instance.userBuffList[i];
                switch (buff.BuffType)
                {
                    case Buff.ENUM_BUFF_TYPE.ATT_UP:
                        // ATT_UP and DEF_UP land in buffStruct, which becomes battleBuffRate
                        // below, so battleOrigin att and def stay unchanged.
                        buffStruct.nAtt = (int)(targetCreature.battleOrigin.att * (buff.BuffValue * 0.01f));
                        break;
                    case Buff.ENUM_BUFF_TYPE.DEF_UP:
                        buffStruct.nDef = (int)(targetCreature.battleOrigin.def * (buff.BuffValue * 0.01f));
                        break;
                    case Buff.ENUM_BUFF_TYPE.HP_UP:
	                    // The HP_UP amount is held apart and added to both hp and hpTotal only in
	                    // the allied branch below.
	                    addTotalHp = (int)(targetCreature.battleOrigin.hpTotal * (buff.BuffValue * 0.01f));
	                    break;
                }
            }
        }

        // In the allied branch startHp is either the capped nStartHp or hpTotal, so the fallback
        // to hpTotal is reached only when hpTotal itself is zero or less.
        if (targetCreature.isOriginAliance())        // 사용자 아군인 경우의 처리
        {
            //한번만 효과가 되는 옵션이므로 리스트 초기화
            targetCreature.SaveOnlyOnceEtcOption.Clear();

            // Once-per-battle options are stored on the creature only after the clear, so setting
            // a creature up again does not keep options from an earlier setup.
            for (int i = 0; i < ability.OnceBattleOptionList.Count; ++i)
            {
                targetCreature.SetSaveOnlyOnceEtcInfo(ability.OnceBattleOptionList[i]);
            }

            switch (SingleInstance<BattleStageManager>.Instance.stageMode)
            {
                // In GATE_DEFENSE an ally whose NowHpPercent is exactly zero is flagged dead here,
                // while its HP is still filled in below.
                case BattleStageMode.GATE_DEFENSE:
                    //GATE_DEFENSE모드에서 죽은캐릭터인 경우에 죽은표시
                    if (ability.NowHpPercent == 0)
                    {
                        //면역스킬에 영향을 받지 않고 즉사처리한다.
                        targetCreature.IsDead = true;
                    }
                    break;
            }

            if (startHp > 0)
            {
                targetCreature.battleOrigin.hp = startHp;
            }
            else
            {
                targetCreature.battleOrigin.hp = targetCreature.battleOrigin.hpTotal;
            }

            // 체력증가에 따라 체력보정          
            targetCreature.battleOrigin.hp = targetCreature.battleOrigin.hp + addTotalHp;
            // Raising hpTotal by the same HP_UP amount as hp keeps the two in step: a start of 600
            // of 1200 with addTotalHp 120 becomes 720 of 1320.
            targetCreature.battleOrigin.hpTotal = targetCreature.battleOrigin.hpTotal + addTotalHp;
        }
        else
        {
			// 보스 몬스터의 특수한 스킬에 의해서 설정된경우
			if (ability.mAbility.nStartHp > 0)
			{
				// Non-allied creatures get no HP_UP bonus and start at the capped nStartHp when
				// one is set, otherwise at hpTotal.
				targetCreature.battleOrigin.hp = startHp;
			}
			else
			{
				targetCreature.battleOrigin.hp = targetCreature.battleOrigin.hpTotal;
			}
        }

		// hpAmount stays 0 when no start HP is configured; otherwise it is the current fraction,
		// e.g. 720 / 1320 ≈ 0.545. A negative nStartHp also takes the division path, where hp
		// equals hpTotal and the fraction is 1.
		if (ability.mAbility.nStartHp == 0)
		{
			targetCreature.battleOrigin.hpAmount = 0;
		}
		else
		{
			targetCreature.battleOrigin.hpAmount = (float)targetCreature.battleOrigin.hp / (float)targetCreature.battleOrigin.hpTotal;
		}

        targetCreature.battleBuffRate = buffStruct;

		AbilityStruct buffStruct2 = new AbilityStruct();
		// The PvP defence bonus is def times fPvpDef, truncated, and is kept separately in
		// battlePvpRate instead of being added to battleOrigin.def.
		buffStruct2.nDef = (int)(targetCreature.battleOrigin.def * ability.mAbility.fPvpDef);
		targetCreature.battlePvpRate = buffStruct2;

        targetCreature.battleOrigin.moveForce = targetCreature.battleOrigin.moveForce * 1.5f;

        float cooldon1 = 0f, cooldon2 = 0f, cooldon3 = 0f, cooldon4 = 0f, cooldon5 = 0f;
        // Each cooldown_info entry, when present, is multiplied by the matching slide or skill
        // level and subtracted from that cooldown: coolDownAction1 10, cooldown_info 0.5 and level
        // 4 give 8. The presence check reads targetCreature.ability while the value comes from the
        // ability argument. Actions 1 to 4 read mSlideList entries 0 to 3.
        if (targetCreature.ability.mAbility.statusInfoJson["action1"]["cooldown_info"] != null)
        {
            cooldon1 = ability.mAbility.statusInfoJson["action1"]["cooldown_info"].AsFloat;
            cooldon1 *= ability.mSlideList[0].Level;
        }
        if (targetCreature.ability.mAbility.statusInfoJson["action2"]["cooldown_info"] != null)
        {
            cooldon2 = ability.mAbility.statusInfoJson["action2"]["cooldown_info"].AsFloat;
            cooldon2 *= ability.mSlideList[1].Level;
        }
        if (targetCreature.ability.mAbility.statusInfoJson["action3"]["cooldown_info"] != null)
        {
            cooldon3 = ability.mAbility.statusInfoJson["action3"]["cooldown_info"].AsFloat;
            cooldon3 *= ability.mSlideList[2].Level;
        }
        if (targetCreature.ability.mAbility.statusInfoJson["action4"]["cooldown_info"] != null)
        {
            cooldon4 = ability.mAbility.statusInfoJson["action4"]["cooldown_info"].AsFloat;
            cooldon4 *= ability.mSlideList[3].Level;
        }
        if (targetCreature.ability.mAbility.statusInfoJson["skill"]["cooldown_info"] != null)
        {
            cooldon5 = ability.mAbility.statusInfoJson["skill"]["cooldown_info"].AsFloat;
            cooldon5 *= ability.mSkill1.Level;
        }

        targetCreature.battleOrigin.coolDownSkill -= cooldon5;
        targetCreature.battleOrigin.coolDownAction1 -= cooldon1;
        targetCreature.battleOrigin.coolDownAction2 -= cooldon2;
        targetCreature.battleOrigin.coolDownAction3 -= cooldon3;
        targetCreature.battleOrigin.coolDownAction4 -= cooldon4;

        // Every cooldown is floored at 1, so a reduction larger than the cooldown, such as 3 minus
        // 2.5 giving 0.5, still leaves 1.
        if (targetCreature.battleOrigin.coolDownSkill <= 1f)
        {
            targetCreature.battleOrigin.coolDownSkill = 1f;
        }
        if (targetCreature.battleOrigin.coolDownAction1 <= 1f)
        {
            targetCreature.battleOrigin.coolDownAction1 = 1f;
        }
        if (targetCreature.battleOrigin.coolDownAction2 <= 1f)
        {
            targetCreature.battleOrigin.coolDownAction2 = 1f;
        }
        if (targetCreature.battleOrigin.coolDownAction3 <= 1f)
        {
            targetCreature.battleOrigin.coolDownAction3 = 1f;
        }
        if (targetCreature.battleOrigin.coolDownAction4 <= 1f)
        {
            targetCreature.battleOrigin.coolDownAction4 = 1f;
        }

        // Resist combines base, added and buffStruct values. battleAddRate is replaced with a new
        // BattleDataStruct on every setup, so values from a previous setup do not carry over.
        targetCreature.battleOrigin.resist = ability.mAbility.fResistRate + ability.mAddAbility.fResistRate + buffStruct.fResistRate;
        targetCreature.battleAddRate = new BattleDataStruct();
    }

    /// <summary>
    /// Picks the stage background bundle name from the stage mode and loads it from
    /// AssetBundleManager. It attaches the object under stageParentObj, hands mode, world and map
    /// to its StageBgEffect, and then calls InitBattleDataInfo. The 3D conversion flag is first
    /// reset to false, and only adventure worlds 1 and 7, DEMO_CREATURE and TEST_MODE turn it back
    /// on.
    /// </summary>
    public void GamePlayReady()
    {
        CreatureBasic.Set3DConvert(false);
        
        BattleStageMode mode = SingleInstance<BattleStageManager>.Instance.stageMode;
        int worldNo = 1;
        int mapNo = 1;
        // The name is built in CommonNew's shared StringBuilder and read with ToString twice, once
        // as the bundle name and once as the asset name.
        System.Text.StringBuilder str = CommonNew.StrBuilder;
        switch (mode)
        {
            case BattleStageMode.ARENA_BATTLE:
                {
                    str.AppendFormat("PvpArea_Maker");
                    break;
                }
            case BattleStageMode.RUMBLE_BATTLE:
                {
                    str.AppendFormat("RumbleArea_Maker");
                    break;
                }
            case BattleStageMode.GUILD_GREAT_BATTLE:
                {
                    str.AppendFormat("GuildGreatBattle_Maker");
                    break;
                }
            case BattleStageMode.GIANT_BATTLE:
                {
                    str.AppendFormat("GiantArea{0}_Maker", 1);
                    break;
                }
            case BattleStageMode.ADVENTURE:
                {
                    // TargetStage.StageMap is parsed as two integers joined by an underscore:
                    // "3_2" gives world 3, map 2 and the name StageBg3_2_Maker. Without a target
                    // stage both numbers stay 1, and int.Parse throws on any other shape.
                    if (SingleInstance<PlayGameManager>.Instance.TargetStage != null)
                    {
                        string[] separator = SingleInstance<PlayGameManager>.Instance.TargetStage.StageMap.Split('_');
                        worldNo = int.Parse(separator[0]);
                        mapNo = int.Parse(separator[1]);
                    }
                    if (worldNo == 1)
                    {
						CreatureBasic.Set3DConvert(true);
                    }
                    else if (worldNo == 7)
                    {
                        CreatureBasic.Set3DConvert(true);
                    }
                    str.AppendFormat("StageBg{0}_{1}_Maker", worldNo, mapNo);
                    break;
                }
            case BattleStageMode.DEMO_CREATURE:
                {
					CreatureBasic.Set3DConvert(true);
                    str.AppendFormat("StageBg{0}_{1}_Maker", 1, 3);
                    break;
                }
            case BattleStageMode.GATE_DEFENSE:
                {
                    str.AppendFormat("GateDefenseArea_{0}_{1}_Maker", 1, GateDefenseInterface.GetGateBgNo());
                    break;
                }
            default:
                {
                    if (mode == BattleStageMode.TEST_MODE)
                    {
						CreatureBasic.Set3DConvert(true);
                    }
                    str.AppendFormat("StageBg{0}_{1}_Maker", 1, 1);
                    break;
                }
        }
        // mapSkinNo is the parsed map number only in ADVENTURE; every other mode stores 1.
        SingleInstance<BattleDataManager>.Instance.mapSkinNo = mapNo;
        GameObject stageBgObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(str.ToString(), str.ToString());
        // NGUITools.AddChild instantiates the loaded prefab under stageParentObj, and the scale is
        // set to 1 afterwards.
        stageBgObj = NGUITools.AddChild(stageParentObj, stageBgObj);
        stageBgObj.transform.localScale = new Vector3(1, 1, 1);
        // The background prefab must carry a StageBgEffect component, because the next two calls
        // use it directly.
        SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect = stageBgObj.GetComponent<StageBgEffect>();
        SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.SetStageInfo(mode, worldNo, mapNo);
	    SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.SetViewCamera();
        SingleInstance<BattleDataManager>.Instance.InitBattleDataInfo();
    }

    /// <summary>
    /// Refills PrefabManager's pools, clearing each one before filling it: 50 effect objects, 15
    /// smoke effects, 50 damage labels and 10 info texts.
    /// </summary>
    public void ReadyPrefabs()
    {
        EffectReady();
        ThrowReady();
        DamageLabelReady();
        InfoTextReady();
    }

    /// <summary>
    /// Creates the giants for both sides and registers their skills with the scene. The player's
    /// giant is skipped in RUMBLE_BATTLE and GUILD_GREAT_BATTLE. An enemy giant is made whenever
    /// ScenarioNo is 0; otherwise it is made only in ARENA_BATTLE with a known PvP player.
    /// creatureNo and pvpCreatureNo stay 0 for a side that gets no giant.
    /// </summary>
    public void GiantReady()
    {
        int creatureNo = 0;
        int pvpCreatureNo = 0;

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                break;
            default:
                {
                    int abilityPower = 0;
                    // With ScenarioNo 0 the giant's power is fixed at 20000. Otherwise it is the
                    // summed Power of team 0's creatures times the giant's GiantBattlePointRate,
                    // e.g. 3000, 4000 and 5000 at rate 0.5 give 6000. When team 0 has no list, the
                    // power is 100.
                    if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
                    {
                        abilityPower = 20000;
                    }
                    else
                    {
                        List<CreatureBasic> teamCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
                        if (teamCreatureList != null)
                        {
                            for (int i = 0; i < teamCreatureList.Count; i++)
                            {
                                abilityPower += teamCreatureList[i].ability.Power;
                            }
                            abilityPower = (int)(abilityPower * MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.GiantBattlePointRate);
                        }
                        else
                        {
                            abilityPower = 100;
                        }
                    }

                    creatureNo = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.UserCreature.mInfo.CharNo;

                    //플레이어의 선택된 자이언트를 생성한다.
                    Ability ability = new Ability();
                    ability.setData(creatureNo, creatureNo, abilityPower, 1f, 1f, 1f, -1);
                    ability.mAbility.nKind = BattleInfos.EnumCharacterKind.kindCharacter;
                    // The skill level is copied before battleDataSetting, which multiplies the
                    // skill's cooldown_info by mSkill1.Level.
                    ability.mSkill1.Level = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.UserCreature.mSkill1.Level;
                    CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(ability, 0);
                    battleDataSetting(targetCreature, ability);
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.SetGiantCreatureInfo(targetCreature);
					// charGroupNoIndex, creatureNo minus 900, selects the per-giant effect and
					// skeleton file names below, while the other three effects keep one fixed name
					// each.
					int charGroupNoIndex = creatureNo - 900;
					var giantCreatureSkillEffect01 = "GiantSummonEffect_Effect1";
					// This name also comes from CommonNew's shared StringBuilder and is read with
					// ToString right after AppendFormat.
					var giantCreatureSkillEffect02 = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_Effect2_{0}", charGroupNoIndex).ToString();
					var giantCreatureSkillEffect03 = "GiantSummonEffect_Effect3";
					var giantCreatureSkillEffect04 = "GiantSummonEffect_Effect4";
					var giantCreatureSkill01 = "giant_summon_effect1.skel";
					var giantCreatureSkill02 = CommonNew.StrBuilder.AppendFormat("giant_summon_effect2_{0}.skel", charGroupNoIndex).ToString();
					var giantCreatureSkill03 = "giant_summon_effect3.skel";
					var giantCreatureSkill04 = "giant_summon_effect4.skel";
					SingleInstance<SpineManager>.Instance.SaveSpineData(giantCreatureSkillEffect01, "GiantSummon1SkeletonData", "GiantSummon1Atlas", giantCreatureSkill01);
					SingleInstance<SpineManager>.Instance.SaveSpineData(giantCreatureSkillEffect02, "GiantSummonFaceSkeletonData", "GiantSummonFaceAtlas", giantCreatureSkill02);
					SingleInstance<SpineManager>.Instance.SaveSpineData(giantCreatureSkillEffect03, "GiantSummon3SkeletonData", "GiantSummon3Atlas", giantCreatureSkill03);
					SingleInstance<SpineManager>.Instance.SaveSpineData(giantCreatureSkillEffect04, "GiantSummon4SkeletonData", "GiantSummon4Atlas", giantCreatureSkill04);
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantSkill.setCharacterInfo(targetCreature);
                    break;
                }
        }

        // With ScenarioNo 0 the enemy giant always gets power 100 and uses giant 902, unless a PvP
        // player supplies its own selected giant. It is created as kindMonster and flipped with
        // Flip(false).
        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
        {
            pvpCreatureNo = 902;
            if (SingleInstance<BattleStageManager>.Instance.userPvpPlayer != null)
            {
                pvpCreatureNo = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mInfo.CharNo;
            }

            Ability ability = new Ability();
            ability.setData(pvpCreatureNo, pvpCreatureNo, 100, 1f, 1f, 1f, -1);
            ability.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;
            CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(ability, 0);
            battleDataSetting(targetCreature, ability);
            targetCreature.Flip(false);
        }
        else
        {
            switch (SingleInstance<BattleStageManager>.Instance.stageMode)
            {
                case BattleStageMode.ARENA_BATTLE:
                    {
                        //상대편(몬스터) 자이언트를 생성한다.
                        int abilityPower = 0;

                        if (SingleInstance<BattleStageManager>.Instance.userPvpPlayer != null)
                        {
                            pvpCreatureNo = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mInfo.CharNo;
                            // The arena enemy's power follows the same rule as the player's: the
                            // summed Power of the PvP player's ARENA_BATTLE team times its
                            // GiantBattlePointRate, or 500 when that list is null.
                            List<Ability> teamCreatureList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
                            if (teamCreatureList != null)
                            {
                                for (int i = 0; i < teamCreatureList.Count; i++)
                                {
                                    abilityPower += teamCreatureList[i].Power;
                                }
                                abilityPower = (int)(abilityPower * SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.GiantBattlePointRate);
                            }
                            else
                            {
                                abilityPower = 500;
                            }

                            Ability ability = new Ability();
                            ability.setData(pvpCreatureNo, pvpCreatureNo, abilityPower, 1f, 1f, 1f, -1);
                            ability.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;
                            CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(ability, 0);
                            // The skill level is set after CreateCreature but still before
                            // battleDataSetting, where it scales the skill cooldown reduction.
                            ability.mSkill1.Level = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mSkill1.Level;
                            battleDataSetting(targetCreature, ability);
                            targetCreature.Flip(false);
                        }
                        break;
                    }
            }
        }

        // Each side's skill group index is its giant number minus 900, clamped at 0, and it stays
        // 0 when that side has no giant. Bundles are preloaded only for a non-zero giant number.
        int playerGiantSSkillGroupNoIndex = 0;
        if (creatureNo != 0)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(creatureNo, 0, 0);
            playerGiantSSkillGroupNoIndex = creatureNo - 900;
            if (playerGiantSSkillGroupNoIndex < 0)
            {
                playerGiantSSkillGroupNoIndex = 0;
            }
        }

        int enemyGiantSkillGroupNoIndex = 0;
        if (pvpCreatureNo != 0)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(pvpCreatureNo, 0, 0);
            enemyGiantSkillGroupNoIndex = pvpCreatureNo - 900;
            if (enemyGiantSkillGroupNoIndex < 0)
            {
                enemyGiantSkillGroupNoIndex = 0;
            }
        }

        SingleInstance<BattleDataManager>.Instance.getSceneControl().readyGiantSkill(playerGiantSSkillGroupNoIndex, enemyGiantSkillGroupNoIndex);
    }

    /// <summary>
    /// Adds a minimi follower for each giant that GiantReady created, so this method must run after
    /// that one; a side with no giant gets no minimi. The player's minimi follows
    /// GetCharacterCreature(1) and the enemy's follows GetMonsterCreature(1). The enemy minimi is
    /// made only when ScenarioNo is not 0.
    /// </summary>
    public void GiantMinimiReady()
    {
        CreatureBasic playerGiantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        CreatureBasic enemyGiantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);

        if (playerGiantCreature != null)
        {
            GiantMinimi minimi = SingleInstance<CreateCharacterManager>.Instance.CreateGiantMinimi(playerGiantCreature.ability.mInfo.CharNo, true);
            CreatureBasic followCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1);
            minimi.SetFollowTargetCreature(followCreature, playerGiantCreature);
        }

        if ((enemyGiantCreature != null) && (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo != 0))
        {
            GiantMinimi minimi = SingleInstance<CreateCharacterManager>.Instance.CreateGiantMinimi(enemyGiantCreature.ability.mInfo.CharNo, false);
            CreatureBasic followCreature = SingleInstance<CreateCharacterManager>.Instance.GetMonsterCreature(1);
            minimi.SetFollowTargetCreature(followCreature, enemyGiantCreature);
        }
    }


    /// <summary>
    /// Spawns the allied team in a line behind the spawn point, so each creature walks forward by
    /// StartCreaturesMoveValue. It then runs battleDataSetting with the team chain check, fills the
    /// player interface and orders the rows. Every branch switches on BattleStageManager's
    /// stageMode.
    /// </summary>
    public void CharacterReady(BattleStageMode mode)
    {
        float xChanging = 100f;
        float xMoving = 0f;
        float height = 100f;

        // Creatures start StartCreaturesMoveValue to the left of the wave's spawn point and 100
        // above GroundBasicY. With spawn x 0 and a move value of 300, the first creature starts at
        // -300 and walks to 0, and the second starts at -400 and walks to -100.
        Vector3 spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo, true);
        spawnPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY + height;
        float startCreaturesMoveValue = SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
        spawnPos.x -= startCreaturesMoveValue;

        List<Ability> teamCreatureList = null;
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.TEST_MODE:
                {
                    // TEST_MODE builds its team from PlayGameManager's test numbers and skips
                    // zeros. A non-zero test rarity or upgrade overrides the ability's own, and
                    // updateStatus runs after the overrides.
                    teamCreatureList = new List<Ability>();
                    for (int i = 0; i < SingleInstance<PlayGameManager>.Instance.TestNo.Length; i++)
                    {
                        if (SingleInstance<PlayGameManager>.Instance.TestNo[i] != 0)
                        {
                            Ability testAbility = new Ability(SingleInstance<PlayGameManager>.Instance.TestNo[i]);
                            testAbility.mLevel.NowLevel = SingleInstance<PlayGameManager>.Instance.TestLevel;
                            if (SingleInstance<PlayGameManager>.Instance.TestRarity != 0)
                            {
                                testAbility.CharUserRarity = SingleInstance<PlayGameManager>.Instance.TestRarity;
                            }
                            if (SingleInstance<PlayGameManager>.Instance.TestUpgrade != 0)
                            {
                                testAbility.CharUpgrade = SingleInstance<PlayGameManager>.Instance.TestUpgrade;
                            }
                            testAbility.updateStatus();
                            teamCreatureList.Add(testAbility);
                        }
                    }
                    break;
                }

            default:
                teamCreatureList = SingleInstance<BattleStageManager>.Instance.readyBattleCharacterAbility;
                break;
        }

        // 캐릭터 생성
        for (int i = 0; i < teamCreatureList.Count; i++)
        {
            Ability ability = teamCreatureList[i];
            if (ability != null)
            {
                ability.mAbility.nKind = BattleInfos.EnumCharacterKind.kindCharacter;
                

                // Creatures go to team 1 unless the mode is GIANT_BATTLE. There, parties PVE_1,
                // PVE_2 and PVE_3 give teams 1, 2 and 3, checked in that order, and a creature in
                // none of them keeps team 1.
                int targetTeamNoIndex = 1;
                switch (SingleInstance<BattleStageManager>.Instance.stageMode)
                {
                    case BattleStageMode.GIANT_BATTLE:
                        {
                            // 어떤 팀에 들어가 있는지 확인
                            if (ability.IsParty(ENUM_TEAM_TYPE.PVE_1))
                            {
                                targetTeamNoIndex = 1;
                            }
                            else if (ability.IsParty(ENUM_TEAM_TYPE.PVE_2))
                            {
                                targetTeamNoIndex = 2;
                            }
                            else if (ability.IsParty(ENUM_TEAM_TYPE.PVE_3))
                            {
                                targetTeamNoIndex = 3;
                            }
                            break;
                        }
                }

                CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(ability, targetTeamNoIndex);
                targetCreature.cachedTransform.localPosition = spawnPos;

                Vector3 movePos = spawnPos;
                movePos.x += xMoving;
                targetCreature.cachedTransform.localPosition = movePos;
                // The moving target is the start position shifted right by
                // StartCreaturesMoveValue, which undoes the leftward start offset.
                targetCreature.basicPosition(BasicMovingType.MOVING, targetCreature.cachedTransform.localPosition + new Vector3(startCreaturesMoveValue, 0, 0), false);
                battleDataSetting(targetCreature, ability, true);

                // In RUMBLE_BATTLE and GUILD_GREAT_BATTLE xMoving never decreases, so every
                // creature shares one start position. Other modes step each next creature 100
                // further left.
                switch (SingleInstance<BattleStageManager>.Instance.stageMode)
                {
                    case BattleStageMode.RUMBLE_BATTLE:
                    case BattleStageMode.GUILD_GREAT_BATTLE:
                        break;
                    default:
                        xMoving -= xChanging;
                        break;
                }
            }
        }

        // The list is emptied after spawning; in the default mode it is the list obtained from
        // readyBattleCharacterAbility.
        teamCreatureList.Clear();

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                break;
            default:
                // Outside RUMBLE_BATTLE and GUILD_GREAT_BATTLE, the interface receives the
                // creatures from getKindCreatures(true), and touch is blocked through
                // isPreventTouch.
                List<CreatureBasic> creatureInfo = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(true);
                SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.setCharacterInfo(creatureInfo);
                SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.isPreventTouch = true;
                break;
        }

        SetOrderPositioning(true);
    }

    // 배치순서 찾기
    // 가장 큰 캐릭터를 맨 뒤줄, 다음 작은 캐릭터를 앞줄, 그다음 작은 캐릭터를 가운데에 배치한다.

    private enum EnumOrderPos
    {
        /// <summary>
        /// Top, Middle and Bottom map to posType -2, -1 and 0 in SearchOrderStatus.
        /// </summary>
        Top,
        Middle,
        Bottom
    }

    private enum EnumOrderSize
    { 
        /// <summary>
        /// Biggest and Smallest compare the y component of each creature's ChaColSize.
        /// </summary>
        Biggest,
        Smallest
    }

    /// <summary>
    /// Picks the tallest or shortest creature by ChaColSize.y, removes it from targetList and
    /// places it in the requested row. Ties keep the earliest creature because the comparisons are
    /// strict. targetList must not be empty, and OrderPositioning ensures this by calling once per
    /// original entry.
    /// </summary>
    private void SearchOrderStatus(List <CreatureBasic> targetList, EnumOrderPos orderPos, EnumOrderSize orderSize)
    {
        // 배치순서에 맞는 캐릭터 검색
        CreatureBasic targetCharacter = null;
        Vector2 standardSize = new Vector3(0, 0, 0);
        Vector2 localSize = new Vector3(0, 0, 0);

        for (int i = 0; i < targetList.Count; i++)
        {
            // ChaColSize is stored in a Vector2, so only its x and y are kept.
            localSize = targetList[i].actionDector.ChaColSize;
            if (targetCharacter == null)
            {
                targetCharacter = targetList[i];
                standardSize = localSize;
            }
            else
            {
                switch (orderSize)
                {
                    case EnumOrderSize.Biggest:
                        if (localSize.y > standardSize.y)
                        {
                            targetCharacter = targetList[i];
                            standardSize = localSize;
                        } 
                        break;
                    case EnumOrderSize.Smallest:
                        if (localSize.y < standardSize.y)
                        {
                            targetCharacter = targetList[i];
                            standardSize = localSize;
                        } 
                        break;
                }
            }
        }
        // Removing the chosen creature lets the next call choose among the remaining ones.
        targetList.Remove(targetCharacter);

        int startSortNo = 0;
        float posHeight = 40;
        float localHeight = 0;
        int posType = 0;
        int spaceNo = 0;

        switch (orderPos)
        {
            case EnumOrderPos.Top:
                posType = -2;
                break;
            case EnumOrderPos.Middle:
                posType = -1;
                break;
            case EnumOrderPos.Bottom:
                posType = 0;
                break;
        }
        // Tracing the rows: Top gets spaceNo -4 and ground offset -80, Middle gets -2 and -40, and
        // Bottom gets 0 and 0. The sort order is OrderPlayerSmall plus spaceNo.
        spaceNo = posType * 2;
        localHeight = posType * posHeight;

        targetCharacter.CharacterGroundCheck.localPosition = new Vector3(0, localHeight, 0);
        startSortNo = SingleInstance<BattleDataManager>.Instance.OrderPlayerSmall + spaceNo;
        targetCharacter.aniSortOrder = startSortNo;

        // With 3D conversion the ground offset is cleared and depth is used instead. posType
        // becomes 0, -1 or -2 for Top, Middle and Bottom, which adds z offsets of -400, -475 and
        // -550 to the current position.
        if (CreatureBasic.Is3DConverting)
        {
            targetCharacter.CharacterGroundCheck.localPosition = new Vector3(0, 0, 0);

            posType += 2;
            posType *= -1;

            targetCharacter.cachedTransform.localPosition += new Vector3(0, 0, -400 + (posType * 75));
        }
    }

    // 배치순서 넣기
    private void OrderPositioning(List<CreatureBasic> targetList, bool isAliance)
    {
        // 캐릭터 개별 정보 넣기
        int count = 0;
        // j holds the starting count, so the loop runs once per original creature even though each
        // SearchOrderStatus call shrinks the list. The cycle places the biggest at Top, the
        // smallest at Bottom and the next smallest in Middle, then repeats. Heights 80, 50 and 60
        // put 80 at Top, 50 at Bottom and 60 in Middle.
        for (int i = 0, j = targetList.Count; i < j; i++)
        {
            count++;
            switch (count)
            { 
                case 1:
                    SearchOrderStatus(targetList, EnumOrderPos.Top, EnumOrderSize.Biggest);
                    break;
                case 2:
                    SearchOrderStatus(targetList, EnumOrderPos.Bottom, EnumOrderSize.Smallest);
                    break;
                case 3:
                    SearchOrderStatus(targetList, EnumOrderPos.Middle, EnumOrderSize.Smallest);
                    count = 0;
                    break;
            }
        }
    }

    /// <summary>
    /// For allies, each team number from 1 to the size of GetCharacterDic is ordered separately.
    /// For monsters, only the list for the current BattleWaveNo is ordered. Each list is copied
    /// first because OrderPositioning removes creatures as it places them.
    /// </summary>
    public void SetOrderPositioning(bool isAliance)
    {
        if (isAliance)
        {
            for (int i = 1; i <= SingleInstance<CreateCharacterManager>.Instance.GetCharacterDic.Count; i++)
            {
                List<CreatureBasic> originList = new List<CreatureBasic>();

                List<CreatureBasic> innerList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(i);
                for (int j = 0; j < innerList.Count; j++)
                {
                    CreatureBasic inner = innerList[j];
                    originList.Add(inner);
                }

                OrderPositioning(originList, true);
            }
        }
        else
        {
            List<CreatureBasic> originList = new List<CreatureBasic>();

            List<CreatureBasic> innerList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
            if (innerList != null)
            {
                for (int j = 0; j < innerList.Count; j++)
                {
                    CreatureBasic inner = innerList[j];
                    originList.Add(inner);
                }

                OrderPositioning(originList, false);
            }
        }
    }

    private void InfoTextReady()
    {
        SingleInstance<PrefabManager>.Instance.clearInfoTextObject();
        SingleInstance<PrefabManager>.Instance.readyInfoTextObject(10);
    }

    private void EffectReady()
    {
        SingleInstance<PrefabManager>.Instance.clearEffectObject();
        SingleInstance<PrefabManager>.Instance.readyEffectObject(50);
        SingleInstance<PrefabManager>.Instance.clearSmokeEffectObject(); // 연기 이펙트
        SingleInstance<PrefabManager>.Instance.readySmokeEffectObject(15);
    }

    private void ThrowReady()
    {
    }

    private void DamageLabelReady()
    {
        SingleInstance<PrefabManager>.Instance.clearDamageLabelObject();
        SingleInstance<PrefabManager>.Instance.readyDamageLabelObject(50);
    }

	/// <summary>
	/// Replaces the monsters for waveCount. It clears the stage's monster infos, removes the
	/// previous wave's creatures from wave 2 on, keeps only ready infos whose monIncomeStage equals
	/// waveCount, creates those monsters, then orders and starts them. SetOrderPositioning(false)
	/// reads the list for BattleWaveNo while the creatures were created with monIncomeStage as
	/// their team number, so the two must match.
	/// </summary>
	public void MonsterReady(int waveCount)
	{
	    SingleInstance<BattleStageManager>.Instance.ClecrMonsterInfo();
	    if (waveCount > 1)
	    {
		    List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(waveCount - 1);

		    for (int i = 0; i < monsterList.Count; i++)
		    {
			    if (monsterList[i] != null) {
                    SingleInstance<CreateCharacterManager>.Instance.RemoveCreature(monsterList[i], true);
			    }
		    }
	    }

	    for (int j = 0; j < SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count; j++)
	    {
		    MonsterInfo monsterInfo = SingleInstance<BattleStageManager>.Instance.readyMonsterList[j];
		    if (monsterInfo.monIncomeStage == waveCount)
		    {
			    SingleInstance<BattleStageManager>.Instance.AddMonsterInfo(monsterInfo);
		    }
	    }

	    CreateStageMonsters();

	    SingleInstance<BattleStageManager>.Instance.setInfoMonsters(waveCount);
	    SetOrderPositioning(false);
		
	    // StageCreaturesStartSetting is called for each creature in getListMonster(0), with its
	    // index k in that list.
	    for (int k = 0; k < SingleInstance<CreateCharacterManager>.Instance.getListMonster(0).Count; k++)
	    {
		    SingleInstance<BattleDataManager>.Instance.getSceneControl().StageCreaturesStartSetting(
			    SingleInstance<CreateCharacterManager>.Instance.getListMonster(0)[k], k);
	    }
	}

	/// <summary>
	/// 몬스터 생성
	/// </summary>
	private void CreateStageMonsters()
	{
		this.rewardItemPanel.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderRewardItem;
		
		// Each monster is created with monIncomeStage as its team number, and it gets the team
		// chain check only when IsPvpMode is true for the stage mode. CreateEtcEffectOption runs
		// once after the loop, after every per-creature ReadyEtcEffectOption call.
		for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.GetMonsterInfos().Count; i++)
		{
			MonsterInfo monsterInfo = SingleInstance<BattleStageManager>.Instance.GetMonsterInfos()[i];
			Ability monsterAbility = SingleInstance<BattleDataManager>.Instance.getSceneControl().CreateStageMonsterData(monsterInfo);
			monsterAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;

			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(monsterAbility, monsterInfo.monIncomeStage);
			battleDataSetting(targetCreature, monsterAbility, SingleInstance<PlayGameManager>.Instance.IsPvpMode(SingleInstance<BattleStageManager>.Instance.stageMode));

			MonsterScript monsterScript = targetCreature.creatureMonsterScript;
			monsterScript.monType = monsterInfo.monType;
			// The reward item is filled only when monItem is non-empty and MakeObj returns an
			// object, and it is hidden in every case.
			if (monsterInfo.monItem != null && monsterInfo.monItem.Count > 0)
			{
				CommonObj commonObj = SingleInstance<GameManager>.Instance.MakeObj(monsterInfo.monItem);
				if (commonObj != null)
				{
					targetCreature.rewardItem.setItem(commonObj);
				}
			}
			targetCreature.rewardItem.cachedGameObject.SetActive(false);
		}

        // 스테이지 몬스터를 다 읽고 마지막에 한번에 처리하는 이벤트 구현
		SingleInstance<BattleDataManager>.Instance.CreateEtcEffectOption();

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.GATE_DEFENSE:
				{
                    // 게이트디펜스는 몬스터 클래스로 생성해서 처리하진 않는다.
                    // 따라서 직접 생성한 타입에 맞게 처리해준다.
					List<CreatureBasic> gateCreatureList = SingleInstance<BattleDataManager>.Instance.getSceneControl().GateDefenseInterfaceInfo.gateDefenseCreatureList;
					List<CreatureBasic> gateMinimiList = SingleInstance<BattleDataManager>.Instance.getSceneControl().GateDefenseInterfaceInfo.gateDefenseMinimiList;
					// Both gate lists are cleared and then rebuilt from getListMonster(0).
					// MINION-type creatures go to the minimi list and all other creatures go to
					// the creature list.
					if (gateMinimiList.Count > 0)
					{
						gateMinimiList.Clear();
					}
					if (gateCreatureList.Count > 0)
					{
						gateCreatureList.Clear();
					}

					List<CreatureBasic> targetMonsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
					for (int j = 0; j < targetMonsterList.Count; j++)
					{
						CreatureBasic checkMonsterTarget = targetMonsterList[j];
						if (checkMonsterTarget.ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
						{
							gateMinimiList.Add(checkMonsterTarget);
						}
						else
						{
							gateCreatureList.Add(checkMonsterTarget);
						}
					}
					break;
				}
		}
	}
}
