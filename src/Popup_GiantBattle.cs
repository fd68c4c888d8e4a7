/*
 * Giant-battle preparation popup: it shows the current giant's spine, name, HP and remaining time,
 * its kill reward and three PvE teams, and starts the battle through the server. onInit builds
 * each team's thumbnails, finds the name labels by child name, creates two reward cells from
 * client data and sets the stamina entry price. UIUpdate, which SceneUpdate also reruns, adds the
 * navigation bar and calls requestBattleGiantData; that fetches the giant from the server only
 * when the cached BattleGiantData is missing or expired. Entering checks the teams, resources and
 * giant state before calling the battle API, then runs a price animation before BattleStart hands
 * the data to PlayGameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Collections;

public class Popup_GiantBattle : Popup_Battle<Popup_GiantBattle>
{
    public SkeletonAnimation GiantSpine;
    public UILabel TargetGiantRemainTimeLabel;

    /// <summary>
    /// Not set in the inspector; found in onInit by child name under GiantNameObj.
    /// </summary>
    private UILabel TargetGiantNameLabel;
    private UILabel TargetGiantTitleLabel;
    public GameObject GiantNameObj;
    public GameObject GiantRemainTimeObj;

    public UILabel TargetGiantHpLabel;
    public UISprite TargetGiantHpSprite;

    public UIPanel UIParent;

    public UILabel[] BattlePointLabels;

    public UISprite GiantKillRewardBg;
    /// <summary>
    /// Holds two cells: index 0 shows the garnet count and index 1 the piece count, set in
    /// responseBattleGiantView.
    /// </summary>
    private List<Cell_ItemDefaultInfo> RewardCellList;

    static Popup_GiantBattle()
    {
        PopupInstance<Popup_GiantBattle>._IsBg = false;
        PopupInstance<Popup_GiantBattle>._IsBgExit = false;
        PopupInstance<Popup_GiantBattle>._IsPreventTouch = true;
        PopupInstance<Popup_GiantBattle>._PopupName = "Prefabs/UI/Popup/Popup_GiantBattle/Popup_GiantBattle";
    }

    //TutorialTrigger
    public override bool IsEnablePopup
    {
        get
        {
            // Returns whether TutorialManager allows content 11.
            return SingleInstance<TutorialManager>.Instance.IsAbleContent(11);
        }
    }

    protected override void onInit()
    {
        base.onInit();
        
        this.RewardCellList = new List<Cell_ItemDefaultInfo>();


        GameObject cell_gameObj = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
        // Each CreatureTeamBg index is cast to ENUM_TEAM_TYPE, so the order of the backgrounds
        // must match the enum values.
        for (int i = 0; i < CreatureTeamBg.Length; i++)
        {
            List<Cell_CreatureThum> creatureThumList = InitCreatureTeam<Cell_CreatureThum>((ENUM_TEAM_TYPE)i, cell_gameObj, CreatureTeamBg[i],
                new Vector3(-80f, 15f, 0f), new Vector3(136f, 0f, 0f), 3);
            for(int j = 0; j < creatureThumList.Count; j++)
            {
                EventDelegate onClickEventDelegate = new EventDelegate();
                creatureThumList[j].ActiveButton(true);
                onClickEventDelegate.Set(this, "onClickSquad");
                // NGUI creates parameters from onClickSquad's signature inside Set, so Set must
                // come before this line; each thumbnail passes itself to the handler.
                onClickEventDelegate.parameters[0].obj = creatureThumList[j];
                creatureThumList[j].button.onClick.Add(onClickEventDelegate);

                creatureThumList[j].cachedTransform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

                creatureThumList[j].AddGradeDepth = 20;
                creatureThumList[j].GradeScale = 0.7f;

            }
        }
        
        Transform giantNameObjTrans = GiantNameObj.transform;
        // Labels are matched by GameObject name; renaming either child leaves its label field
        // null.
        for (int i = 0; i < giantNameObjTrans.childCount; ++i)
        {
            Transform child = giantNameObjTrans.GetChild(i);
            UILabel childLabel = child.GetComponent<UILabel>();
            switch (childLabel.name)
            {
                case "Label_GiantTitle":
                    
                    TargetGiantTitleLabel = childLabel;
                    break;
                    
                case "Label_GiantName":
                    
                    TargetGiantNameLabel = childLabel;
                    break;
            }
        }

        GameObject rewardPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        for (int i = 0; i < 2; ++i)
        {
            Cell_ItemDefaultInfo rewardcell =
                NGUITools.AddChild(GiantKillRewardBg.cachedGameObject, rewardPrefab).GetComponent<Cell_ItemDefaultInfo>();
            // Two cells side by side at x −63 and 63.
            rewardcell.cachedTransform.localPosition = new Vector3(-63f + (126 * i), -30f, 0f);
            RewardCellList.Add(rewardcell);
        }

        JSONNode reward = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleKillReward"));

        // Reward entry i fills cell i; the amounts are overwritten later from BattleGiantData.
        for (int i = 0; i < reward.Count; ++i)
        {
            CommonObj item = SingleInstance<GameManager>.Instance.MakeObj(reward[i]);
            RewardCellList[i].UserObj = item;
        }

        // The entry stamina is read from client data; int.Parse throws if that string is not an
        // integer.
        StageEnterPrice.setPrice(int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleStamina")), Item.ENUM_ITEM_BUY_TYPE.STAMINA);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // The navigation bar shows gold, cash, stamina and giant pieces.
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("BattleModeTitle0"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true
            ,Item.ENUM_ITEM_BUY_TYPE.GOLD
            , Item.ENUM_ITEM_BUY_TYPE.CASH
            , Item.ENUM_ITEM_BUY_TYPE.STAMINA
            , Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);

        requestBattleGiantData();

        HideUI();
        
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();
        
        UIUpdate();
    }

    protected override void onClickStageEnter()
    {
        // All three PvE teams must pass CheckForTeamStatus, otherwise TeamError1 is shown.
        if (CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_1) && CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_2) && CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_3))
        {
            List<Ability> tmpList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(
                target =>
                {
                    return target.IsParty (ENUM_TEAM_TYPE.PVE_1) || target.IsParty (ENUM_TEAM_TYPE.PVE_2)|| target.IsParty(ENUM_TEAM_TYPE.PVE_3);
                }
                );
            // tmpList counts each creature in any PvE team once, while the sum counts per team, so
            // a creature placed in two teams makes tmpList smaller. Example: three teams of three
            // sharing one creature give 8 against 9, so TeamError2 is shown.
            int teamCreatureSum = this.getJoinCreatureInfoList(ENUM_TEAM_TYPE.PVE_1).Count + this.getJoinCreatureInfoList(ENUM_TEAM_TYPE.PVE_2).Count + this.getJoinCreatureInfoList(ENUM_TEAM_TYPE.PVE_3).Count;

            if (tmpList.Count < teamCreatureSum)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleTeamError2"));
                return;
            }

            BattleGiant giant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;
            // Both the entry stamina and the gold for the selected buffs must be available.
            if (MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price)
                && MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, this.BuffAllPrice()))
            {
                // The battle is requested only while the giant is alive and its time has not gone
                // negative. Zero HP shows an error even if the time has expired; otherwise an
                // expired giant gets a confirm that refetches its data.
                if (giant.GiantRemainTime >=0 && giant.GiantNowHp >0)
                {
                    Dictionary<string, string> sendQuery = new Dictionary<string, string>();
                    sendQuery.Add("buff_list", this.BuffNoParam());
                    SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_battle.php", sendQuery, responseGiantBattle, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                }
                else if (giant.GiantNowHp <= 0)
                {
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleGiantError"));
                }
                else
                {
                    PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GiantBattleNewGiantNoti"), SingleInstance<StringManager>.Instance.getString("Confirm"), requestBattleGiantData);
                }
            }
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleTeamError1"));
        }
    }

    void responseGiantBattle(JSONNode data)
    {
        // Animates the paid price from the start button, then calls BattleStart with the server
        // data.
        PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data,
                BattleStart, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
    }

    void BattleStart(JSONNode data)
    {
        // The chosen team type is stored on the player before the battle is readied.
        MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GIANT_BATTLE, data, BuffList, true, true);
    }

    void requestBattleGiantData()
    {
        // The server is asked only when the giant data is missing or its time is negative. The
        // cached path passes null, which works because responseBattleGiantView reads
        // BattleGiantData rather than its parameter.
        if (MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData == null || MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantRemainTime <0)
        {
            SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_view.php", null, responseBattleGiantView, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
        }
        else
        {
            responseBattleGiantView(null);
            updatePopup();
        }
    }

    void responseBattleGiantView(JSONNode data)
    {
        BattleGiant giant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;

        Giant nowGiant = giant.TargetGiant;

        if (nowGiant != null)
        {
            SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(GiantSpine, nowGiant.UserCreature);
            GiantSpine.state.SetAnimation(0, "idle", true);
            
            TargetGiantNameLabel.text = nowGiant.GiantName;
            TargetGiantTitleLabel.text = nowGiant.GiantTitle;
            
            // Example: 2500 of 10000 HP gives a fill of 0.25.
            TargetGiantHpSprite.fillAmount = (float)giant.GiantNowHp / (float)giant.GiantMaxHp;
            TargetGiantHpLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", giant.GiantNowHp, giant.GiantMaxHp).ToString();

            
            // Called after both texts are set, so it works with their new sizes.
            NGUIManager.WidgetsSort(GiantNameObj, 4f, UIWidget.Pivot.Center);
        }

        // Only cells holding an Item are updated; reassigning UserObj hands the changed item back
        // to the cell.
        for (int i = 0; i < RewardCellList.Count; ++i)
        {
            Item rewardInfo = RewardCellList[i].UserObj as Item;

            if (rewardInfo != null)
            {
                switch (i)
                {
                    case 0:
                        rewardInfo.ItemAmount = giant.GiantGarnetRewardCount;
                        break;

                    case 1:
                        rewardInfo.ItemAmount = giant.GiantPieceRewardCount;
                        break;
                }

                RewardCellList[i].UserObj = rewardInfo;
            }
        }

        StartCoroutine(TimeCoroutine());

        NGUIManager.WidgetsSort(GiantRemainTimeObj, 10f, UIWidget.Pivot.Center);
    }

    /// <summary>
    /// Reads GiantRemainTime from the object captured at start every 0.5 s and stops once the value
    /// goes negative. Hours are not capped: 93784 s shows as 26:03:04.
    /// </summary>
    IEnumerator TimeCoroutine()
    {
        BattleGiant giant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;
        while (giant != null && giant.GiantRemainTime >= 0)
        {
            System.TimeSpan span = System.TimeSpan.FromSeconds(giant.GiantRemainTime);
            TargetGiantRemainTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}", (int)span.TotalHours, span.Minutes.ToString("00"), span.Seconds.ToString("00")).ToString();

            yield return new WaitForSeconds(0.5f);
        }

        yield return null;
    }

    /// <summary>
    /// PVE_1 to PVE_3 map to labels 0 to 2, and other team types are ignored. "#,#" adds group
    /// separators, e.g. 12345 becomes "12,345", and formats 0 as an empty string.
    /// </summary>
    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        switch (TeamType)
        {
            case ENUM_TEAM_TYPE.PVE_1:
                BattlePointLabels[0].text = Point.ToString("#,#");
                break;

            case ENUM_TEAM_TYPE.PVE_2:
                BattlePointLabels[1].text = Point.ToString("#,#");
                break;

            case ENUM_TEAM_TYPE.PVE_3:
                BattlePointLabels[2].text = Point.ToString("#,#");
                break;
        }
    }
}
