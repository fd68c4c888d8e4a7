/*
 * Base for stage entry screens. On init it builds buff and potion cells from every BUFF-type item,
 * wires the stage start and squad buttons, and defaults to the PVE_1 team. Clicking a cell toggles
 * its buff in BuffList, which BuffAllPrice totals for unowned items and BuffNoParam serialises as
 * a JSON array of item numbers. UpdateBuffPrice re-prices all cells for a stage level. Each UI
 * refresh clears the selection unless IsBuffLock is set, and exiting clears that lock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

//스테이지 입장시 Popup_StageEnter에서 보이는 UI를 담당한다. Squad, 버프창 등
public abstract class Popup_Battle<T> : Popup_SquadSetting<T> where T : Popup_SquadSetting<T> {

    public UISprite PotionBg;
    public UISprite BuffBg;
    
    public UIButton BattleStartBtn;
    public UIButton SquadBtn;
    public GameObject[] CreatureTeamBg;

    

    //스테이지 입장시 사용할 버프리스트 목록이다. 
    protected List<Buff> BuffList;
    /// <summary>
    /// Holds buff cells followed by potion cells, in creation order; UpdateBuffPrice and BuffReset
    /// walk all of them.
    /// </summary>
    protected List<Cell_BattleBuff> BuffCellList;

    public CommonPrice StageEnterPrice;
    /// <summary>
    /// Stage level passed to every cell when pricing; it changes only through UpdateBuffPrice.
    /// </summary>
    int PriceLevel;


    /// <summary>
    /// When true, UIUpdate keeps the current buff selection instead of clearing it; onClickExit
    /// sets it back to false.
    /// </summary>
    protected bool IsBuffLock;


    //스테이지 입장버튼 누를시 실행되는 프로시저
    protected abstract void onClickStageEnter();

    protected override void onInit () {
        base.onInit ();

        IsCreatureDataLock = false;

        BuffList = new List<Buff>();
        BuffCellList = new List<Cell_BattleBuff>();


        // Cells are built only when both backgrounds are assigned; otherwise BuffCellList stays
        // empty and BuffAllPrice can only ever return 0.
        if (BuffBg != null && PotionBg != null) {
            //버프, 포션의 셀을 추가해준다. 각 버튼에 이벤트도 추가
            GameObject BattleBuffObj = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_BattleBuff") as GameObject;

            List<Item.ItemInfoData> allBuffList = SingleInstance<ClientDataManager>.Instance.getItemListWithType(Item.ENUM_ITEM_TYPE.BUFF);

            List<Buff> BattleBuffList = new List<Buff>();
            List<Buff> BattlePotionList = new List<Buff>();

            float startX = -65;
            float xCalc = 130;
            float startY = 80;
            float yCalc = 160;

            for (int i = 0; i < allBuffList.Count; i++) {
                // Items whose detail type is neither BUFF nor POTION are still created but get no
                // cell.
                Buff buff = SingleInstance<GameManager>.Instance.makeItem(allBuffList[i].ItemNo) as Buff;

                switch (buff.BuffDetailType) {
                    case Buff.ENUM_BUFF_DETAIL_TYPE.BUFF: {
                            BattleBuffList.Add(buff);
                            break;
                        }

                    case Buff.ENUM_BUFF_DETAIL_TYPE.POTION: {
                            BattlePotionList.Add(buff);
                            break;
                        }
                }
            }


            for (int i = 0; i < BattleBuffList.Count; i++) {
                GameObject buffCell = NGUITools.AddChild(BuffBg.cachedGameObject, BattleBuffObj);
                Cell_BattleBuff buffScript = buffCell.GetComponent<Cell_BattleBuff>();
                // Cells fill a two-column grid: index 3 gives x = -65 + 130 = 65 and y = 80 - 160
                // = -80.
                buffCell.transform.localPosition = new Vector3(startX + xCalc * (i % 2), startY - yCalc * (i / 2), 0);

                EventDelegate ed = new EventDelegate();
                ed.Set(this, "onClickBuff");
                // The cell itself is the delegate's argument, so onClickBuff knows which cell was
                // pressed.
                ed.parameters[0].value = buffScript;
                buffScript.Button.onClick.Add(ed);
                // Priced with whatever PriceLevel holds now; UpdateBuffPrice re-prices every cell
                // later.
                buffScript.setBuffData(BattleBuffList[i] , PriceLevel);
                BuffCellList.Add(buffScript);
            }

            for (int i = 0; i < BattlePotionList.Count; i++) {
                GameObject buffCell = NGUITools.AddChild(PotionBg.cachedGameObject, BattleBuffObj);
                Cell_BattleBuff buffScript = buffCell.GetComponent<Cell_BattleBuff>();
                buffCell.transform.localPosition = new Vector3(startX + xCalc * (i % 2), startY - yCalc * (i / 2), 0);

                EventDelegate ed = new EventDelegate();
                ed.Set(this, "onClickBuff");
                ed.parameters[0].value = buffScript;
                buffScript.Button.onClick.Add(ed);
                buffScript.setBuffData(BattlePotionList[i] , PriceLevel);
                BuffCellList.Add(buffScript);
            }            
        }

        //StageEnter Button
        EventDelegate ed2 = new EventDelegate();
        ed2.Set(this, "onClickStageEnter");
        BattleStartBtn.onClick.Add(ed2);

        //Squad Button
        EventDelegate ed3 = new EventDelegate();
        ed3.Set(this, "onClickSquadPopup");
        SquadBtn.onClick.Add(ed3);

        SelectTeamType = ENUM_TEAM_TYPE.PVE_1;
    }

    protected override void onStart () {
        base.onStart ();
        //Btn Sound
        BattleStartBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1"));
        BattleStartBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
    }

	protected override void UIUpdate () {
		base.UIUpdate ();
        if (!IsBuffLock) {
            BuffReset();
        }
	}
    protected void BuffReset() {
        BuffList.Clear();
        // Only the selection flag is cleared; each cell keeps its buff and price.
        for (int i = 0; i < BuffCellList.Count; i++) {
            BuffCellList[i].IsSelect = false;
        }
    }


    //크리처리스트에서 클릭시 실행됨.
    protected override void onClickSquad(Cell_Creature obj) {
        if (obj.UserCreature == null)
            return;
        
        Ability userCreature = obj.UserCreature;
        PopupInstance<Popup_CreatureInfo>.Show().setPopup(userCreature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION,SelectTeamType );
    }
    //단계가 올라갈 때 가격 달라짐 처리, StageEnter 창이 열릴 때와 단계 설정창에서 셋팅됨.
    protected void UpdateBuffPrice(int Level) {
        PriceLevel = Level;

        for (int i = 0; i < BuffCellList.Count; i++) {
                 // Re-applies each cell's own buff, so only the price level changes.
                 BuffCellList[i].setBuffData(BuffCellList[i].UserBuff , PriceLevel); 
        }
    }
    //현재 선택된 버프/포션들이 보유중이 아닌 것들에 대해 합계 금액을 구한다.
	protected float BuffAllPrice() {
		// With A selected and held twice, and B selected, unowned and priced 50 at this level, the
		// total is 50.
		float Price = 0;
        
		for (int i = 0; i < BuffList.Count; i ++) {
            // A buff counts as owned when the player's bag holds an item with the same number and
            // a positive amount.
            Buff targetBuff = MonoSingleInstance<AccountManager>.Instance.Player.Bag.BuffList.Find (target => target.ItemNo == BuffList [i].ItemNo) as Buff;

            //보유중인 버프/포션은 합계에서 제외한다.
            if (targetBuff != null && targetBuff.ItemAmount > 0) {
                continue;
			}            
            //보유중이지 않은 버프/포션들은 셀구해서 해줘라.
            Price += BuffList[i].BuffPriceStageData(PriceLevel);
		}

		return Price;
	}

	protected void onClickBuff(Cell_BattleBuff cell) {
		cell.IsSelect = !cell.IsSelect;
		
		if (cell.IsSelect) {
			// The Contains check keeps each buff in BuffList at most once.
			if (!BuffList.Contains (cell.UserBuff)) {
				BuffList.Add (cell.UserBuff);
			}
		} else {
			BuffList.Remove (cell.UserBuff);
		}


        // Lets the scenario manager react to the selection change after every toggle.
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
    }

	void onClickSquadPopup() {		
		Popup_Squad squadPopup = PopupInstance<Popup_Squad>.Show ();
        squadPopup.setViewTab(false);
    }

    //선택된 버프목록에 대해 JSON 데이터를 String 형태로 리턴
    protected string BuffNoParam() {
        StringBuilder sb = CommonNew.StrBuilder;
        SimpleJSON.JSONArray param = new SimpleJSON.JSONArray();
        for (int i = 0; i < BuffList.Count; i++) {
            // One entry per selected buff, in selection order.
            param.Add(new SimpleJSON.JSONData(BuffList[i].ItemNo));
        }
        return param.ToString();
    }

    protected override void updatePopup () {
        base.updatePopup ();
        UpdateSquad();
    }

    protected override void UpdateSquad() {
    
    }

    protected bool CheckForTeamStatusWithMessage(bool IsMaxTeam = false) {
        // Runs the same check as CheckForTeamStatus on the current team, and also shows an error
        // message on failure.
        bool Result = CheckForTeamStatus(SelectTeamType, IsMaxTeam);

        if (!Result) {
            PopupInstance<Popup_Message>.Show ().setMessage ( SingleInstance<StringManager>.Instance.getString ("StageEnterTeamError"));
        }     
        return Result;
    }
    
    //IsMaxTeam 변수는 전장시 3명이상의 Creature를 편성해야만 채울수 있는 로직을 수행할 때 사용.
    protected bool CheckForTeamStatus(ENUM_TEAM_TYPE TeamType , Boolean IsMaxTeam = false) {
        // Without IsMaxTeam the check fails only when no slot has a creature; with it, the check
        // fails when any slot is empty. One filled slot out of three passes the first test and
        // fails the second.
        if ((!IsMaxTeam && getJoinCreatureInfoList(TeamType).Find(target => target.UserCreature != null) == null)
           || (IsMaxTeam && getJoinCreatureInfoList(TeamType).Find(target => target.UserCreature == null) != null) )
        {
            return false;
        }
        return true;
    }

    protected override void onClickExit() {
        base.onClickExit();
        IsBuffLock = false;
    }
}
