/*
 * Shows a popup that sets up one of three material modes for a chosen creature: upgrade, rebirth
 * or upgrade-limit. It turns on the matching cell object and fills a sortable scrolling list with
 * the player's other creatures that can be used as material in that mode. setPopupType picks the
 * mode, filters the bag into CreatureList, and then calls onClickSortTab, which reads the sort
 * tab's index and rebuilds the list. Clicking a listed creature moves it out of CreatureList and
 * into the active cell's MaterialList, then refreshes the list without scrolling back to the top.
 * CreatureList is shared by the filters, the scroll callbacks and the click handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using static CommonNew;

public class Popup_CreatureUpgrade : PopupInstance<Popup_CreatureUpgrade> {

	// 강화, 합체, 무한단계 강화 타입
	public enum ENUM_UPGRADE_TYPE
	{
		UPGRADE,
		REBIRTH,
		UPGRADELIMIT,
	}

	//팝업타입
	private ENUM_UPGRADE_TYPE PopupType;
	
	//강화 영웅 셀오브젝트
	public Cell_CreatureUpgrade UpgradeObj;
	//합체 영웅 셀오브젝트
	public Cell_CreatureRebirth RebirthObj;
    //무한 몬스터 강화 셀오브젝트 
    public Cell_CreatureUpgradeLimit UpLimitObj; 

	//보유 몬스터 리스트
	[HideInInspector]
	public List<Ability> CreatureList;
	//보유 몬스터 배경오브젝트
	public GameObject CreatureListBg;
	//보유 몬스터 스크롤 오브젝트
	public UltimateScroll CreatureListScroll;
	//정렬 컴포넌트
	SortTab SortTabObj;
	//보유몬스터 셀 list
	private List<Cell_CreatureInfo> CreatureInfoCellList;

    //소트설정
    private UserBag.ENUM_CREATURE_SORT_TYPE SelectedSortType;

    // 업그레이드 최대레벨 계산식에 더해지는 값.
    private int LimitBreakMaxLevel;

    /// <summary>
    /// Open only while the tutorial manager reports the upgrade content as enabled.
    /// </summary>
    public override bool IsEnablePopup
    {
        get
        {
            return ( SingleInstance<TutorialManager>.Instance.IsAbleContent((int)TutorialManager.TUTO_ENABLE_CONTENT.UPGRADE, true));
        }
    }

    /// <summary>
    /// Static settings read by the PopupInstance base, including the prefab path loaded for this
    /// popup.
    /// </summary>
    static Popup_CreatureUpgrade()
    {
        _IsBg = true;
        _IsPreventTouch = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureUpgrade";
    }

    protected override void onInit() {
		
		base.onInit();
		
		// Sorting starts at battle point high. The index the sort tab reports is later cast
		// straight to this enum.
		SelectedSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		
		GameObject sortObj = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
		// The sort tab is created as a child of the list background, so it moves with the list
		// area.
		SortTabObj = NGUITools.AddChild (CreatureListBg, sortObj).GetComponent<SortTab>();
		SortTabObj.cachedTransform.localPosition = new Vector3(208f, 295f, 0f);

        // 무한 단계 최대레벨에 더해지는 값.
        LimitBreakMaxLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakMaxLevel"));
    }

    protected override void onStart() {
		
		base.onStart();
		// onClickSortTab casts SelectedIndex to ENUM_CREATURE_SORT_TYPE. The order of these eight
		// entries must therefore match that enum's order, or a tab will apply a different sort
		// than its label says.
		SortTabObj.AddSortData(new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPHigh"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPLow"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelHigh"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelLow"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainHigh"), onClickSortTab)
			, new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainLow"), onClickSortTab)
			);
	}
	
	protected override void UIUpdate() {

		base.UIUpdate();
		
		// Every refresh hides the sort tab and resets the popup position before the tutorial check
		// runs.
		SortTabObj.Hide ();
		PopupPos = new Vector3(0f, -54f, 0f);
		HideUI();
		
		setBackGround ();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);

    }

	//팝업타입 설정
	public void setPopupType(ENUM_UPGRADE_TYPE Type, Ability UpgradeCreature) {

		// The stored mode decides which branch onClickCreature takes for every later click.
		PopupType = Type;

        // All three material lists are emptied, so nothing picked during an earlier opening
        // carries over, whichever mode is chosen now.
        UpgradeObj.MaterialList.Clear ();
		RebirthObj.MaterialList.Clear ();
        UpLimitObj.MaterialList.Clear();

        switch(PopupType) {
            case ENUM_UPGRADE_TYPE.UPGRADE:

                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Upgrade"),
                                          GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
                                          Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL);


                UpgradeObj.cachedGameObject.SetActive (true);
				RebirthObj.cachedGameObject.SetActive (false);
                UpLimitObj.cachedGameObject.SetActive(false);

                UpgradeObj.UserCreature = UpgradeCreature;
				// Upgrade material is every owned creature except the target itself and any
				// creature of type LIMIT_BREAK.
				CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll (delegate(Ability target) {
					return (target != UpgradeCreature
                            && target.mInfo.CharType != ENUM_CREATURE_TYPE.LIMIT_BREAK);
				});

                // During the upgrade tutorial, one Ability built from the tutorial's material_no
                // is added to the slots, the same instance each time. The loop stops as soon as
                // UpdateResultCreature reports a higher upgrade than the creature has now. For
                // example, if one copy raises CharUpgrade from 2 to 3, only one slot is filled.
                if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.TUTO_ENABLE_CONTENT.UPGRADE))
                {
                    int MatCharNo = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["material_no"].AsInt;
                    Ability materialAbility = new Ability(MatCharNo);
                    for(int i =0; i < UpgradeObj.MaterialCellList.Count; ++i)
                    {
                        UpgradeObj.MaterialList.Add(materialAbility);

                        int careatorUpgrade = UpgradeObj.UpdateResultCreature();
                        if(careatorUpgrade > UpgradeObj.UserCreature.CharUpgrade)
                        {
                            break;
                        }
                    }
                }

                UpgradeObj.setUpgradeMaterialList ();

				break;

			case ENUM_UPGRADE_TYPE.REBIRTH:
					
                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Rebirth"),
                                          GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
                                          Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH,
                                          Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.MEDAL);


                UpgradeObj.cachedGameObject.SetActive (false);
				RebirthObj.cachedGameObject.SetActive (true);
                UpLimitObj.cachedGameObject.SetActive(false);

                RebirthObj.UserCreature = UpgradeCreature;

                // The rebirth cell is refreshed here with an empty material list. During the
                // rebirth tutorial it is refreshed again after the slots are filled.
                RebirthObj.setMaterialList ();

				// Rebirth material must have the same rarity as the target and must not be
				// LIMIT_BREAK. For a rarity 5 target, only other rarity 5 creatures are listed.
				CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll (delegate(Ability target) {
					return (target != UpgradeCreature 
                            && target.CharRarity == UpgradeCreature.CharRarity
                            && target.mInfo.CharType != ENUM_CREATURE_TYPE.LIMIT_BREAK);
				});

                if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.TUTO_ENABLE_CONTENT.REBIRTH))
                {
                    int MatCharNo = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["material_no"].AsInt;
                    Ability materialAbility = new Ability(MatCharNo);
                    // Unlike the upgrade tutorial, every rebirth slot is filled with the tutorial
                    // material, with no early stop.
                    for (int i = 0; i < RebirthObj.RebirthCellList.Count; ++i)
                    {
                        RebirthObj.MaterialList.Add(materialAbility);
                    }
                    RebirthObj.setMaterialList();
                }
 
				break;
            case ENUM_UPGRADE_TYPE.UPGRADELIMIT:

                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("UpgradeLimit"),
                                          GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
                                          Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.MEDAL, 
                                          Item.ENUM_ITEM_BUY_TYPE.GARNET);
    
                UpgradeObj.cachedGameObject.SetActive (false);
                RebirthObj.cachedGameObject.SetActive (false);
                UpLimitObj.cachedGameObject.SetActive(true);

                UpLimitObj.UserCreature = UpgradeCreature;

                // Upgrade-limit material must have a rarity above 4. It must also be either the
                // same CharNo as the target or of type LIMIT_BREAK. A rarity 4 copy of the same
                // creature is therefore excluded.
                CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll (delegate(Ability target) {
                    if (target == UpgradeCreature)
                    {
                        return false;
                    }
                    else
                    {
                        // 6성부터, 동일몹, 무한강화 리스트에 넣는다.
                        if (target.CharRarity > 4 && ( target.mInfo.CharNo == UpgradeCreature.mInfo.CharNo ||
                            target.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK ))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                });

                UpLimitObj.setUpgradeMaterialList ();

                break;
		}

        // 최초 자동 재료 선택은 전투력 높은순으로 선택되도록
        onClickSortTab();
	}

	//정렬탭 클릭
	void onClickSortTab() {

        // The tab's index becomes the sort type directly. It also runs once at the end of
        // setPopupType, so the first list uses the tab's current selection.
        SelectedSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;

		SetCreatureList();
	}

	//크리쳐 정보 클릭
	void onClickCreature(Cell_CreatureInfo cell) {

		// Each branch returns early, with no sound and no list refresh, when the slot is full or
		// the clicked creature is flagged IsPrevent.
		switch(PopupType) {

		case ENUM_UPGRADE_TYPE.UPGRADE:

			if(UpgradeObj.IsEnableMaterialSlot == false) {
				return;
			}

			if(cell.UserCreature.IsPrevent) {
				return;
			}

            // 강화 재료로 사용할 수 있는 크리쳐는 각성, 무한한도까지는 각성쪽에 올리게해야돼서 무한한도강화로 막는다.  
            if( UpgradeObj.MinUpgrade >= Ability.MaxUpgrade)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureUpgradeUpgradeMax"));
                return;
            }

			// Once the guards pass, the creature moves from the list into the materials, so it
			// cannot be picked twice.
			UpgradeObj.MaterialList.Add (cell.UserCreature);
			CreatureList.Remove (cell.UserCreature);
			
			UpgradeObj.setUpgradeMaterialList ();
		
			break;

		case ENUM_UPGRADE_TYPE.REBIRTH:
        {
            // For rebirth targets of rarity 6 or more, a material with any weapon, armor or
            // accessory equipped is only moved after the player confirms. Until then,
            // CheckMainWeaponEquip stops the immediate move below.
            bool CheckMainWeaponEquip = false;

            if (RebirthObj.IsAddMaterial == false)
            { 
                return;
            }

            if (cell.UserCreature.IsPrevent)
            {
                return;
            }

            if (RebirthObj.UserCreature.CharRarity >= 6)
            {
                // 6뎀 7성 리빌에서 재료 중 하나가 장착품이 있으면 팝업창 띄워준다.
                if (cell.UserCreature.mEquip.Weapon != null || cell.UserCreature.mEquip.Armor != null || cell.UserCreature.mEquip.Acc != null)
                {
                    CheckMainWeaponEquip = true;
                    // The confirm callback moves the creature, plays the slot sound and refreshes
                    // the list itself. The refresh after the switch also runs immediately, while
                    // the creature is still listed.
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("CreatureRebirthSevenWarning1"),() =>
                    {
                        CreatureList.Remove(cell.UserCreature);
                        RebirthObj.MaterialList.Add(cell.UserCreature);
                        RebirthObj.setMaterialList();

                        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", false);

                        SetCreatureList(false);
                    });
                }
            }
        

            if (CheckMainWeaponEquip == false)
            {
                CreatureList.Remove(cell.UserCreature);
                RebirthObj.MaterialList.Add(cell.UserCreature);

                RebirthObj.setMaterialList();
            }

            break;
        }
		case ENUM_UPGRADE_TYPE.UPGRADELIMIT:

                // No more material is accepted once the previewed WillBreakLevel reaches
                // Ability.MaxLevel plus LimitBreakMaxLevel. For example, with values of 100 and
                // 50, the cap is 150.
                if (UpLimitObj.IsEnableMaterialSlot == false)
                {
                    return;
                }

                if (cell.UserCreature.IsPrevent)
                {
                    return;
                }

                // 강화한계까지 한계돌파/몹강화 재료 확인.
                if (UpLimitObj.WillBreakLevel >= Ability.MaxLevel + LimitBreakMaxLevel)
                {
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UpgradeLimitReachMax"));
                    return;
                }

                UpLimitObj.MaterialList.Add(cell.UserCreature);
                CreatureList.Remove(cell.UserCreature);

                UpLimitObj.setUpgradeMaterialList();
                break;
		}

        // Passing false keeps the scroll position, so the player can keep picking from the same
        // place in the list.
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", false);

        SetCreatureList(false);
	}

	//보유몬스터 리스트 갯수
	private int getCreatureListCount() {
		// Returns 0 when no list exists yet, so the scroll can be built before any mode has been
		// chosen.
		if (CreatureList != null) {
			return CreatureList.Count;		
		}

		return 0;
	}

	//보유몬스터 셀 설정
	private void setCreatureCell(int CellIndex, int index) {

		// CellIndex selects a reused cell object and index selects the creature. The cell's
		// prevent overlay is refreshed from that creature's IsPrevent flag.
		if (CreatureList != null) {
			Cell_CreatureInfo cell_creature = CreatureInfoCellList [CellIndex];
			cell_creature.UserCreature = CreatureList [index];
			cell_creature.TeamType = ENUM_TEAM_TYPE.PVE_1;
			cell_creature.setPreventCreature(cell_creature.UserCreature.IsPrevent);
		}
	}

	//보유몬스터 리스트 세팅
    public void SetCreatureList(bool IsReset=true) {

        // Sorts CreatureList by the selected type before the cells read it through
        // setCreatureCell.
        UserBag.CreatureSort(ENUM_TEAM_TYPE.NONE, SelectedSortType, CreatureList, true);


        // The scroll's cells are created only once. Each cell gets an NGUI EventDelegate that
        // calls onClickCreature by name, with the cell as its argument, so renaming that method
        // would stop the clicks from reaching it.
        if(CreatureListScroll.IsInit == false) {

			GameObject cellObj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			CreatureInfoCellList = CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>(cellObj,
			                                                                               getCreatureListCount,
			                                                                               setCreatureCell);

			for(int i = 0; i < CreatureInfoCellList.Count; i++) {

				Cell_CreatureInfo cellCreature = CreatureInfoCellList[i];
				cellCreature.IsJoinCover = false;

				EventDelegate clickDele_0 = new EventDelegate (this, "onClickCreature");
				clickDele_0.parameters [0].obj = cellCreature;
				cellCreature.button.IsPlayButtonEffect = false;
				cellCreature.button.onClick.Add (clickDele_0);
			}
		}
		
		// A full reset scrolls back to the first item. CallNotiAllCell then rebinds the visible
		// cells to the reordered list.
		if (IsReset) {
			CreatureListScroll.ResetPosition(0);
		}

		CreatureListScroll.CallNotiAllCell();
	}
}
