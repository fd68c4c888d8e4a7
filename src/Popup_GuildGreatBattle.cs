/*
 * Shows a head-to-head guild battle screen: the player's guild on the left and the opposing guild
 * on the right, each with emblem, grade, name, win/lose record, badge points and a scrolling
 * member list. requestData fetches either live status (BASIC type) or the final outcome (RESULT
 * type), depending on popupType, and fills the guild fields and the two per-member state lists.
 * updateData and setItems_Left/Right then redraw from those lists and from the member lists cached
 * in GuildManager. In BASIC type the countRemainTime coroutine counts down to the phase end and
 * polls the server every few seconds. In RESULT type the setResult coroutine animates the outcome
 * panel in. Tapping an opposing member passes several checks and then opens the battle-ready
 * popup.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Popup for one guild-versus-guild battle; popupType picks between the live view and the result
/// view, and it changes which server endpoint requestData calls.
/// </summary>
public class Popup_GuildGreatBattle : PopupInstance<Popup_GuildGreatBattle>
{
    public static int MaxTeamCount = 5;

    /// <summary>
    /// Sets the PopupInstance statics for this popup: touches behind it are blocked, a background
    /// is shown, tapping the background does not close it, and the prefab is loaded from this path.
    /// </summary>
    static Popup_GuildGreatBattle()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattle";
    }

    /// <summary>
    /// BASIC is the live battle view, with countdown and attackable opponents; RESULT is the
    /// end-of-battle view with rewards and no opponent buttons.
    /// </summary>
    public enum ENUM_GUILDGREATBATTLE_POPUPTYPE
    {
        BASIC,
        RESULT,
    }

    /// <summary>
    /// Filled from the end endpoint's battle_result field: -1 is LOSE, 0 is DRAW, 1 is WIN.
    /// </summary>
    private enum ENUM_GUILDGREATBATTLE_RESULT
    {
        WIN,
        LOSE,
        DRAW,
    }

    /// <summary>
    /// Filled from the status endpoint's battle_status field: 0 is FINISH, 1 is READY, 2 is
    /// NOTREADY; countRemainTime and onClickRightCell branch on it.
    /// </summary>
    private enum ENUM_GUILDGREATBATTLE_STATUS
    {
        NOTREADY,
        READY,
        FINISH,
    }

    /// <summary>
    /// Guild-level summary parsed from a guild_nantoo node; guildData1 holds the player's guild and
    /// guildData2 the opponent.
    /// </summary>
    private class GuildGreatBattle
    {
        public int no;
        public int point;
        public string name;
        public int grade;
        public int win;
        public int lose;
        public int emblemNo;
        public int emblemColor;
        public int emblemSymbol;

        /// <summary>
        /// Reads each field straight from its JSON key; the emblem fields are passed on to
        /// GuildEmblem.SetEmblemMark in the order no, symbol, color.
        /// </summary>
        public void setDataWithJson(JSONNode json)
        {
            no = json["g_no"].AsInt;
            point = json["w_point"].AsInt;
            name = json["g_name"];
            grade = json["g_grade"].AsInt;
            win = json["g_a_battle_win"].AsInt;
            lose = json["g_a_battle_lose"].AsInt;
            emblemNo = json["g_emblem_no"].AsInt;
            emblemColor = json["g_emblem_color_no"].AsInt;
            emblemSymbol = json["g_emblem_shape_no"].AsInt;
        }
    }

    /// <summary>
    /// Per-member battle state: attacks left (count), lives left (life, where 2 gives two badges),
    /// and for opponents the time and status passed to the cell.
    /// </summary>
    private class UserGreatBattle
    {
        public int no;
        public int count;
        public int life;
        public System.DateTime battleEndTime;
        public int status;

        public void setDataWithJson(JSONNode json)
        {
            no = json["user_no"].AsInt;
            count = json["a_count"].AsInt;
            life = json["d_life"].AsInt;

            string timeString = json["b_time"];
            status = json["b_status"].AsInt;

            // A zero date cannot be parsed by ParseExact because month and day 00 are out of
            // range, so it is replaced with the earliest DateTime value before parsing.
            if (timeString.CompareTo("0000-00-00 00:00:00") == 0)
            {
                timeString = "0001-01-01 00:00:00";
            }

            // Throws a FormatException if b_time is in any other layout than yyyy-MM-dd HH:mm:ss.
            battleEndTime = System.DateTime.ParseExact(timeString, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    // member variables
    private ENUM_GUILDGREATBATTLE_POPUPTYPE popupType;
    /// <summary>
    /// Only meaningful after a RESULT-type response; setResult picks the win/lose/draw text sprite
    /// from it.
    /// </summary>
    private ENUM_GUILDGREATBATTLE_RESULT battleResult;

    // inspector values
    [SerializeField]
    private GuildEmblem guildEmblem1;
    [SerializeField]
    private GuildEmblem guildEmblem2;
    [SerializeField]
    private UISprite guildGradeSprite1;
    [SerializeField]
    private UISprite guildGradeSprite2;
    [SerializeField]
    private UILabel guildNameLabel1;
    [SerializeField]
    private UILabel guildNameLabel2;
    [SerializeField]
    private GameObject recordsParent1;
    [SerializeField]
    private GameObject recordsParent2;
    /// <summary>
    /// Filled in onInit from the labels under recordsParent1 in hierarchy order; updateData expects
    /// index 0 to be wins, 2 losses, and 1 and 3 to be the labels placed between and after them.
    /// </summary>
    private List<UILabel> recordLabelList1;
    private List<UILabel> recordLabelList2;
    [SerializeField]
    private UILabel badgeCountLabel1;
    [SerializeField]
    private UILabel badgeCountLabel2;

    /// <summary>
    /// The parents of the two scroll views and of the result text; found in onInit rather than set
    /// in the inspector.
    /// </summary>
    private UIWidget leftContainer;
    private UIWidget rightContainer;
    private UIWidget resultContainer;

    [SerializeField]
    private UIWidget centerContainer;
    [SerializeField]
    private UILabel timeTitleLabel;
    [SerializeField]
    private UILabel hourLabel;
    [SerializeField]
    private UILabel minLabel;
    [SerializeField]
    private UILabel secLabel;

    private List<Cell_GuildGreatBattleBasic> cellsListLeft;
    private List<Cell_GuildGreatBattleBasic> cellsListRight;
    [SerializeField]
    private UltimateScroll ulScrollView1;
    [SerializeField]
    private UltimateScroll ulScrollView2;

    private List<User> guildMemberList1;
    private List<User> guildMemberList2;
    private GuildGreatBattle guildData1;
    private GuildGreatBattle guildData2;

    // network reponse variables
    private float endCountTime;
    private int remainSeconds;
    /// <summary>
    /// Battle state per member of the player's guild (1) and the opposing guild (2); cleared and
    /// refilled on every successful response.
    /// </summary>
    private List<UserGreatBattle> userGreatBattleList1;
    private List<UserGreatBattle> userGreatBattleList2;
    private ENUM_GUILDGREATBATTLE_STATUS battleStatus;
    /// <summary>
    /// Amount of the GUILD_COIN entry in the reward list; kept apart from rewardItemList, which
    /// holds every other reward item.
    /// </summary>
    private int rewardCoinCount;
    private List<CommonObj> rewardItemList;
    /// <summary>
    /// Reward cells created once in setResult and reused on later results.
    /// </summary>
    private List<Cell_ItemDefaultInfo> rewardCellItemList;
    [SerializeField]
    private UILabel remainAttackCountLabel;
    /// <summary>
    /// Taken from the player's guild node; when above 0 the tip button and its message are shown in
    /// either view.
    /// </summary>
    private int weakPoint;
    [SerializeField]
    private UIButton weakButton;
    [SerializeField]
    private UILabel weakTipLabel;

    // result
    [SerializeField]
    private UISprite resultTextSprite;
    [SerializeField]
    private UISprite resultGuildGradeSprite;
    [SerializeField]
    private UILabel resultGuildGradeLabel;
    [SerializeField]
    private UILabel resultGuildGradeTitleLabel;
    [SerializeField]
    private UILabel resultPointLabel;
    [SerializeField]
    private UILabel resultRestPointLabel;
    [SerializeField]
    private UISprite resultGauge;
    [SerializeField]
    private UILabel resultMoneyLabel;
    [SerializeField]
    private UISprite resultMyRewardTitleSprite;
    [SerializeField]
    private UIGrid rewardItemGrid;
    [SerializeField]
    private UIButton resultWeakButton;
    [SerializeField]
    private UILabel resultWeakMsgLabel;

    /// <summary>
    /// Always true here, so the player's guild is always on the left, the result panel goes to the
    /// right (x 335), and the right container is the one slid away in the result animation.
    /// </summary>
    private bool userSideLeft
    {
        get { return true; }
    }

    /// <summary>
    /// Creates the data holders and caches the record labels and containers; it must run before any
    /// requestData or updateData call, since those write into these lists without null checks.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        guildData1 = new GuildGreatBattle();
        guildData2 = new GuildGreatBattle();
        userGreatBattleList1 = new List<UserGreatBattle>();
        userGreatBattleList2 = new List<UserGreatBattle>();

        guildMemberList1 = new List<User>();
        guildMemberList2 = new List<User>();

        // The containers are the direct parents of the scroll views and the result text sprite, so
        // moving or hiding them moves the whole side panel.
        leftContainer = ulScrollView1.cachedTransform.parent.GetComponent<UIWidget>();
        rightContainer = ulScrollView2.cachedTransform.parent.GetComponent<UIWidget>();
        resultContainer = resultTextSprite.cachedTransform.parent.GetComponent<UIWidget>();

        recordLabelList1 = new List<UILabel>();
        recordLabelList2 = new List<UILabel>();
        UILabel[] tempLabelArray = recordsParent1.GetComponentsInChildren<UILabel>();

        for (int i = 0; i < tempLabelArray.Length; i++)
        {
            recordLabelList1.Add(tempLabelArray[i]);
        }

        tempLabelArray = recordsParent2.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < tempLabelArray.Length; i++)
        {
            recordLabelList2.Add(tempLabelArray[i]);
        }

        // Both tip buttons, live and result, open the same explanation message.
        EventDelegate.Add(weakButton.onClick, onClickWeakMark);
        EventDelegate.Add(resultWeakButton.onClick, onClickWeakMark);
    }

    /// <summary>
    /// On a scene refresh during a live battle, refetches and redraws without resetting scroll
    /// positions (false) and restarts the countdown.
    /// </summary>
    public override void SceneUpdate()
    {
        base.SceneUpdate();
        if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH && popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC)
        {
            requestData(() =>
            {
                updateData();
                setItems_Left(false);
                setItems_Right(false);
                StartCoroutine("countRemainTime");
            });
        }
    }

    /// <summary>
    /// Sets up the top navigation bar (a chat bar for BASIC, plain text for RESULT) and does the
    /// first full draw with scroll positions reset.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        switch (popupType)
        {
            case ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC:
                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"),
                    GlobalNavigation.ENUM_NAVI_TYPE.CHAT,
                    true,
                    Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);
                break;
            case ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT:
                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"),
                    GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
                    true,
                    Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);
                break;
        }

        // updateData comes before the layout reset below; in RESULT type it starts setResult,
        // whose first slide step only begins 0.6 seconds later, after the containers are back at y
        // -95.
        updateData();
        setItems_Left(true);
        setItems_Right(true);

        // Undoes the previous result animation: hides the result panel and puts both side
        // containers back at y -95, the start value onUpdateValueTo slides from.
        resultContainer.cachedGameObject.SetActive(false);
        Vector3 position = leftContainer.cachedTransform.localPosition;
        position.y = -95;
        leftContainer.cachedTransform.localPosition = position;
        position = rightContainer.cachedTransform.localPosition;
        position.y = -95;
        rightContainer.cachedTransform.localPosition = position;

        if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH && popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC)
        {
            StartCoroutine("countRemainTime");
        }

        HideUI();
    }

    /// <summary>
    /// Returns the popup to BASIC for the next use and clears lastRequestTime so the next open's
    /// first request skips the three-second throttle.
    /// </summary>
    protected override void onNotUse()
    {
        base.onNotUse();
        popupType = ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC;
        lastRequestTime = -1;
    }

    /// <summary>
    /// The popup is only shown once the first response has filled the data, so UIUpdate never draws
    /// empty guild fields.
    /// </summary>
    protected override void ShowProcess()
    {
        requestData(() =>
        {
            ShowPopup();
        });
    }

    /// <summary>
    /// Waits three one-second steps and then calls requestData again; by then lastRequestTime is at
    /// least three seconds old, so that call goes through.
    /// </summary>
    private System.Collections.IEnumerator delayRequest(System.Action responseCallback)
    {
        int delay = 3;
        while (delay > 0)
        {
            delay--;
            yield return new WaitForSeconds(1f);
        }

        requestData(responseCallback);
    }

    /// <summary>
    /// False while a request is in flight and true once a response arrives; countRemainTime only
    /// polls when it is true so requests do not pile up.
    /// </summary>
    bool requestEmpty = true;
    float lastRequestTime = -1;

    /// <summary>
    /// Sends at most one request per three seconds of real time: a call within three seconds of the
    /// last one is retried by delayRequest instead. For example, a call at 10.0 s after a request
    /// at 8.5 s is deferred to about 13.0 s. The callback runs only on a successful response, after
    /// all fields are updated.
    /// </summary>
    private void requestData(System.Action responseCallback = null)
    {
        // Set before the throttle check, so a deferred call also counts as in flight until its
        // response arrives.
        requestEmpty = false;

        if (lastRequestTime < 0)
        {
            lastRequestTime = Time.realtimeSinceStartup;
        }
        else
        {
            if (Time.realtimeSinceStartup - lastRequestTime < 3.0f)
            {
                StartCoroutine(delayRequest(responseCallback));
                return;
            }

            lastRequestTime = Time.realtimeSinceStartup;
        }

        if (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            // The member lists for both guilds are cached in GuildManager; is_battle_list=1 asks
            // the server to include them only when that cache is empty, and the response handler
            // fills it under the same condition.
            if (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count == 0)
            {
                param.Add("is_battle_list", "1");
            }
            else
            {
                param.Add("is_battle_list", "0");
            }

            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_status.php", param, (json) =>
            {
                requestEmpty = true;

                if (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count == 0)
                {
                    SingleInstance<GuildManager>.Instance.setGuildGreatBattleUsers(json);
                }

                int tempBattleStatus = json["battle_status"].AsInt;
                // A battle_status outside 0–2 leaves battleStatus as it was.
                switch (tempBattleStatus)
                {
                    case 0:
                        battleStatus = ENUM_GUILDGREATBATTLE_STATUS.FINISH;
                        break;
                    case 1:
                        battleStatus = ENUM_GUILDGREATBATTLE_STATUS.READY;
                        break;
                    case 2:
                        battleStatus = ENUM_GUILDGREATBATTLE_STATUS.NOTREADY;
                        break;
                }

                // After the battle is finished there is no end time to count to, so remainSeconds
                // and endCountTime keep their last values.
                if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH)
                {
                    string timeString = json["guild_battle_end_time"];
                    System.DateTime endDate = System.DateTime.ParseExact(timeString, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    System.DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
                    System.TimeSpan span = endDate - nowDate;
                    // Compares against GameManager's NowDate rather than the device clock, and
                    // clamps a past end time to 0. For example an end time 90 minutes after
                    // NowDate gives 5400 seconds.
                    remainSeconds = span.TotalSeconds < 0 ? 0 : System.Convert.ToInt32(span.TotalSeconds);
                    endCountTime = UnityEngine.Time.realtimeSinceStartup + remainSeconds;
                }

                // user_nantoo is the player's side and target_nantoo the opponent's; each holds a
                // guild_nantoo summary and a user_guild_nantoo array of member states.
                userGreatBattleList1.Clear();
                JSONNode json2 = json["user_nantoo"];
                guildData1.setDataWithJson(json2["guild_nantoo"]);

                for (int i = 0; i < json2["user_guild_nantoo"].Count; i++)
                {
                    UserGreatBattle userData = new UserGreatBattle();

                    userData.setDataWithJson(json2["user_guild_nantoo"][i]);
                    userGreatBattleList1.Add(userData);
                }

                userGreatBattleList2.Clear();
                json2 = json["target_nantoo"];
                guildData2.setDataWithJson(json2["guild_nantoo"]);

                for (int i = 0; i < json2["user_guild_nantoo"].Count; i++)
                {
                    UserGreatBattle userData = new UserGreatBattle();

                    userData.setDataWithJson(json2["user_guild_nantoo"][i]);
                    userGreatBattleList2.Add(userData);
                }

                weakPoint = json["user_nantoo"]["guild_nantoo"]["weak_point"].AsInt;

                if (responseCallback != null)
                {
                    responseCallback();
                }
            }, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
        }
        else
        {
            // Result-type request: the end endpoint takes no parameters and returns the outcome,
            // rewards and final guild states.
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_end.php", null, (json) =>
            {
                // Cleared before the error check so countRemainTime's wait on requestEmpty also
                // ends when the server returns an error.
                requestEmpty = true;

                // A known error shows its message and closes the popup when dismissed; any other
                // error string is ignored. In both cases the callback is skipped, so ShowPopup is
                // not reached.
                if (json["error"] != null)
                {
                    string error = json["error"].Value;
                    switch (error)
                    {
                        case "already_guild_drop":
                            PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop"), () =>
                            {
                                onClickExit();
                            });
                            break;
                        case "no_battle_record":
                            PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleRecord"), () =>
                            {
                                onClickExit();
                            });
                            break;
                    }

                    return;
                }

                if (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count == 0)
                {
                    SingleInstance<GuildManager>.Instance.setGuildGreatBattleUsers(json);
                }

                int tempResult = json["battle_result"].AsInt;

                // A battle_result outside -1..1 keeps the previous battleResult.
                switch (tempResult)
                {
                    case -1:
                        battleResult = ENUM_GUILDGREATBATTLE_RESULT.LOSE;
                        break;
                    case 0:
                        battleResult = ENUM_GUILDGREATBATTLE_RESULT.DRAW;
                        break;
                    case 1:
                        battleResult = ENUM_GUILDGREATBATTLE_RESULT.WIN;
                        break;
                }

                if (rewardItemList == null)
                {
                    rewardItemList = new List<CommonObj>();
                }
                else
                {
                    rewardItemList.Clear();
                }

                JSONNode rewardJson = json["nantoo_reward"];

                // Only ITEM-type rewards are handled; the GUILD_COIN entry goes to rewardCoinCount
                // (a later coin entry overwrites an earlier one) and every other item goes to
                // rewardItemList.
                for (int i = 0; i < rewardJson.Count; i++)
                {
                    CommonObj _obj = SingleInstance<GameManager>.Instance.MakeObj(rewardJson[i]);

                    if (_obj.Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
                    {
                        Item _item = _obj as Item;
                        if (_item.ItemTypeString.CompareTo("GUILD_COIN") == 0)
                        {
                            rewardCoinCount = _item.ItemAmount;
                        }
                        else
                        {
                            rewardItemList.Add(_item as Item);
                        }
                    }
                }

                // Same parsing as the BASIC branch, so both guild panels and the member lists show
                // their final state in the result view.
                userGreatBattleList1.Clear();
                JSONNode json2 = json["user_nantoo"];
                guildData1.setDataWithJson(json2["guild_nantoo"]);

                for (int i = 0; i < json2["user_guild_nantoo"].Count; i++)
                {
                    UserGreatBattle userData = new UserGreatBattle();

                    userData.setDataWithJson(json2["user_guild_nantoo"][i]);
                    userGreatBattleList1.Add(userData);
                }

                userGreatBattleList2.Clear();
                json2 = json["target_nantoo"];
                guildData2.setDataWithJson(json2["guild_nantoo"]);

                for (int i = 0; i < json2["user_guild_nantoo"].Count; i++)
                {
                    UserGreatBattle userData = new UserGreatBattle();

                    userData.setDataWithJson(json2["user_guild_nantoo"][i]);
                    userGreatBattleList2.Add(userData);
                }

                weakPoint = json["user_nantoo"]["guild_nantoo"]["weak_point"].AsInt;

                if (responseCallback != null)
                {
                    responseCallback();
                }
            }, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
        }
    }

    /// <summary>
    /// Lays out and animates the result panel. First it fills the result text, the player's guild
    /// grade, points and rewards. It then waits 0.6 s, slides the opponent's container down over
    /// 0.2 s, waits 0.5 s, and fades the result panel in while the result text shrinks from 3x to
    /// normal size over 0.4 s.
    /// </summary>
    private IEnumerator setResult()
    {
        Vector3 pos = resultContainer.cachedTransform.localPosition;
        // Puts the result panel over the opponent's side, which the slide below moves out of the
        // way.
        pos.x = userSideLeft ? 335 : -335;
        resultContainer.cachedTransform.localPosition = pos;

        switch (battleResult)
        {
            case ENUM_GUILDGREATBATTLE_RESULT.DRAW:
                resultTextSprite.spriteName = "tx_draw";
                break;
            case ENUM_GUILDGREATBATTLE_RESULT.WIN:
                resultTextSprite.spriteName = "tx_win";
                break;
            case ENUM_GUILDGREATBATTLE_RESULT.LOSE:
                resultTextSprite.spriteName = "tx_lose";
                break;
        }

        resultTextSprite.MakePixelPerfect();
        resultTextSprite.cachedTransform.localScale = new Vector3(3.0f, 3.0f, 1);

        User user = AccountManager.Instance.Player;

        SingleInstance<GameManager>.Instance.SetGuildGradeMark(resultGuildGradeSprite, user.GuildData.Grade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(resultGuildGradeLabel, user.GuildData.Grade);

        pos = resultGuildGradeTitleLabel.cachedTransform.localPosition;
        // Places the grade title just right of the grade name with a 5-unit gap, since the name's
        // width depends on the grade.
        pos.x = resultGuildGradeLabel.cachedTransform.localPosition.x + resultGuildGradeLabel.width + 5;
        resultGuildGradeTitleLabel.cachedTransform.localPosition = pos;

        // Progress toward the next grade: totalPoint is the point value for grade + 1. For example
        // 1,500 of 2,000 points shows 500 remaining and a gauge filled to 0.75.
        int nowPoint = user.GuildData.AccruePoint;
        resultPointLabel.text = nowPoint.ToString("N0");
        int totalPoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)user.GuildData.Grade + 1);
        int remainPoint = totalPoint - nowPoint;
        resultRestPointLabel.text = 
            CommonNew.StrBuilder
            .AppendFormat("[C1BDC1]{0}[-] {1}", SingleInstance<StringManager>.Instance.getString("GuildRemainUpdragePoint"), remainPoint.ToString("N0"))
            .ToString();
        resultGauge.fillAmount = (float)nowPoint / (float)totalPoint;

        int coin = rewardCoinCount;
        resultMoneyLabel.text =
            CommonNew.StrBuilder
            .AppendFormat("x {0}", coin.ToString("N0"))
            .ToString();

        // The two reward cells are built once and reused; only the first two entries of
        // rewardItemList can be shown.
        if (rewardCellItemList == null)
        {
            // 기본 보상을 두개를 미리 생성해둠.. 
            rewardCellItemList = new List<Cell_ItemDefaultInfo>();
            for (int i = 0; i < 2; i++)
            {
                GameObject ItemObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
                Cell_ItemDefaultInfo itemInfo = NGUITools.AddChild(rewardItemGrid.cachedGameObject, ItemObj).GetComponent<Cell_ItemDefaultInfo>();
                rewardCellItemList.Add(itemInfo);

                // Cells wider than 85 units are shrunk to fit; a cell width of 100 gives a scale
                // of 0.85.
                if (itemInfo.CellWidth > 85)
                {
                    float tempScale = 85.0f / itemInfo.CellWidth;
                    itemInfo.cachedTransform.localScale = new Vector3(tempScale, tempScale, 1);
                }
            }
        }

        // With no item rewards only the coin amount is shown, so the title and coin label move to
        // the centre (x -80 and 134) and the grid is hidden; otherwise they shift left (x -220 and
        // -20) to make room for the grid.
        if (rewardItemList.Count == 0)
        {
            pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
            pos.x = -80;
            resultMyRewardTitleSprite.cachedTransform.localPosition = pos;

            pos = resultMoneyLabel.cachedTransform.localPosition;
            pos.x = 134;
            resultMoneyLabel.cachedTransform.localPosition = pos;

            rewardItemGrid.cachedGameObject.SetActive(false);
        }
        else
        {
            pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
            pos.x = -220;
            resultMyRewardTitleSprite.cachedTransform.localPosition = pos;

            pos = resultMoneyLabel.cachedTransform.localPosition;
            pos.x = -20;
            resultMoneyLabel.cachedTransform.localPosition = pos;

            rewardItemGrid.cachedGameObject.SetActive(true);
            for (int i = 0; i < rewardCellItemList.Count; i++)
            {
                Cell_ItemDefaultInfo itemInfo = rewardCellItemList[i];

                // Cells beyond the number of reward items are hidden, so one item shows one cell.
                if (i < rewardItemList.Count)
                {
                    itemInfo.cachedGameObject.SetActive(true);
                    itemInfo.UserObj = rewardItemList[i];
                }
                else
                {
                    itemInfo.cachedGameObject.SetActive(false);
                }
            }

            // Asks the grid to re-lay out its active cells, so hidden cells leave no gap.
            rewardItemGrid.repositionNow = true;
        }
        
        // resultWeakButton was turned on or off in updateData just before this coroutine started,
        // so the reward title moves up to y -144 when the tip is shown and down to y -177 when it
        // is not.
        if (resultWeakButton.cachedGameObject.activeSelf)
        {
            pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
            pos.y = -144;
            resultMyRewardTitleSprite.cachedTransform.localPosition = pos;
        }
        else
        {
            pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
            pos.y = -177;
            resultMyRewardTitleSprite.cachedTransform.localPosition = pos;
        }

        yield return new WaitForSeconds(0.6f);

        // iTween calls onUpdateValueTo on this object each frame with a value moving from 0 to 1
        // over 0.2 s.
        iTween.ValueTo(cachedGameObject, iTween.Hash(
         "time", 0.2f,
         "onupdatetarget", cachedGameObject,
         "onupdate", "onUpdateValueTo",
         "from", 0.0f,
         "to", 1.0f
         ));

        yield return new WaitForSeconds(0.5f);

        // Starts transparent and is turned on here so that onUpdateFadeTo can bring alpha up to 1.
        resultContainer.alpha = 0;
        resultContainer.cachedGameObject.SetActive(true);

        iTween.ScaleTo(resultTextSprite.cachedGameObject, iTween.Hash(
            "time", 0.4f,
            "scale", new Vector3(1, 1, 1),
            "easetype", iTween.EaseType.easeInCubic
            ));

        iTween.ValueTo(cachedGameObject, iTween.Hash(
         "time", 0.3f,
         "onupdatetarget", cachedGameObject,
         "onupdate", "onUpdateFadeTo",
         "from", 0.0f,
         "to", 1.0f
         ));
    }

    private void onUpdateFadeTo(float value)
    {
        resultContainer.alpha = value;
    }

    /// <summary>
    /// Slides the opponent's container down by up to 605 units: value 0 leaves it at y -95, and
    /// value 1 puts it at -700, below the view.
    /// </summary>
    private void onUpdateValueTo(float value)
    {
        Transform trans = userSideLeft? rightContainer.cachedTransform : leftContainer.cachedTransform;

        Vector3 pos = trans.localPosition;
        pos.y = -95.0f - 605.0f * value;
        trans.localPosition = pos;
    }

    /// <summary>
    /// Redraws everything except the member lists from guildData1/2, weakPoint and the member state
    /// lists. In RESULT type it hides the live controls and starts setResult; in BASIC type it sets
    /// up the weak-point button and the countdown title. It is called after every successful
    /// response.
    /// </summary>
    private void updateData()
    {
        Guild guildInfo = AccountManager.Instance.Player.GuildData;

        guildEmblem1.SetEmblemMark(guildData1.emblemNo, guildData1.emblemSymbol, guildData1.emblemColor);
        guildEmblem2.SetEmblemMark(guildData2.emblemNo, guildData2.emblemSymbol, guildData2.emblemColor);

        SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite1, (Guild.ENUM_GUILD_GRADE)guildData1.grade);
        SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite2, (Guild.ENUM_GUILD_GRADE)guildData2.grade);

        guildNameLabel1.text = guildData1.name;
        guildNameLabel2.text = guildData2.name;

        // Left side laid out left to right from label 0: each label's x is the previous label's x
        // plus its width, with 6 extra units of space before the loss count, so changing digit
        // counts do not overlap.
        recordLabelList1[0].text = guildData1.win.ToString();
        recordLabelList1[2].text = guildData1.lose.ToString();

        Vector3 pos = recordLabelList1[1].cachedTransform.localPosition;
        pos.x = recordLabelList1[0].cachedTransform.localPosition.x + recordLabelList1[0].width;
        recordLabelList1[1].cachedTransform.localPosition = pos;

        pos = recordLabelList1[2].cachedTransform.localPosition;
        pos.x = recordLabelList1[1].cachedTransform.localPosition.x + recordLabelList1[1].width + 6;
        recordLabelList1[2].cachedTransform.localPosition = pos;

        pos = recordLabelList1[3].cachedTransform.localPosition;
        pos.x = recordLabelList1[2].cachedTransform.localPosition.x + recordLabelList1[2].width;
        recordLabelList1[3].cachedTransform.localPosition = pos;

        // Right side is mirrored: it is anchored on label 3 and laid out right to left,
        // subtracting widths, so the record stays flush with the right edge.
        recordLabelList2[0].text = guildData2.win.ToString();
        recordLabelList2[2].text = guildData2.lose.ToString();

        pos = recordLabelList2[2].cachedTransform.localPosition;
        pos.x = recordLabelList2[3].cachedTransform.localPosition.x - recordLabelList2[3].width;
        recordLabelList2[2].cachedTransform.localPosition = pos;

        pos = recordLabelList2[1].cachedTransform.localPosition;
        pos.x = recordLabelList2[2].cachedTransform.localPosition.x - recordLabelList2[2].width - 6;
        recordLabelList2[1].cachedTransform.localPosition = pos;

        pos = recordLabelList2[0].cachedTransform.localPosition;
        pos.x = recordLabelList2[1].cachedTransform.localPosition.x - recordLabelList2[1].width;
        recordLabelList2[0].cachedTransform.localPosition = pos;

        badgeCountLabel1.text = guildData1.point.ToString("N0");
        badgeCountLabel2.text = guildData2.point.ToString("N0");

        if (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT)
        {
            centerContainer.cachedGameObject.SetActive(false);
            weakButton.cachedGameObject.SetActive(false);

            if (weakPoint > 0)
            {
                resultWeakButton.cachedGameObject.SetActive(true);
                resultWeakMsgLabel.text =
                    CommonNew.StrBuilder
                    .AppendFormat("[FAF593]{0}[-] {1}", weakPoint, SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakResultTip"))
                    .ToString();
            }
            else
            {
                resultWeakButton.cachedGameObject.SetActive(false);
            }

            // Started after resultWeakButton is set above, because setResult reads its active
            // state for the reward title position.
            StartCoroutine(setResult());
        }
        else
        {
            
            if (weakPoint > 0)
            {
                weakButton.cachedGameObject.SetActive(true);

                weakTipLabel.text =
                    CommonNew.StrBuilder
                    .AppendFormat("[FAF593]{0}[-] {1}", weakPoint, SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakButtonTip"))
                    .ToString();

                pos = weakButton.cachedTransform.localPosition;
                // Places the tip button left of the player's badge count: -144 minus the badge
                // label width, a 30-unit gap and half the button width. For example widths of 60
                // and 40 give x -254.
                pos.x = -144 - badgeCountLabel1.width - 30 - weakButton.BtnSprite.width * 0.5f;
                weakButton.cachedTransform.localPosition = pos;
            }
            else
            {
                weakButton.cachedGameObject.SetActive(false);
            }
            
            centerContainer.cachedGameObject.SetActive(true);

            // NOTREADY counts down to the battle start and the other states count down to its end,
            // so the title above the timer changes.
            if (battleStatus == ENUM_GUILDGREATBATTLE_STATUS.NOTREADY)
            {
                timeTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle2");
            }
            else
            {
                timeTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle1");
            }
        }
        
        // Shows the player's remaining attacks; if the player is not in the list, the label keeps
        // its previous text.
        for (int i = 0; i < userGreatBattleList1.Count; i++)
        {
            if (userGreatBattleList1[i].no == AccountManager.Instance.Player.No)
            {
                remainAttackCountLabel.text = userGreatBattleList1[i].count.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Splits remainSeconds into two-digit parts; 3725 shows as 01:02:05. Hours are not wrapped at
    /// 24, so 90000 shows as 25:00:00.
    /// </summary>
    private void setTimeLabels()
    {
        
        hourLabel.text = CommonNew.StrBuilder.AppendFormat("{0:00}", remainSeconds / (60 * 60)).ToString();
        minLabel.text = CommonNew.StrBuilder.AppendFormat("{0:00}", (remainSeconds / 60) % 60).ToString();
        secLabel.text = CommonNew.StrBuilder.AppendFormat("{0:00}", remainSeconds % 60).ToString();
    }

    /// <summary>
    /// Live countdown, started and stopped by name so StopCoroutine("countRemainTime") can end it.
    /// Each second it recomputes remainSeconds from endCountTime, and every sixth tick it refreshes
    /// from the server if no request is in flight. At zero it waits for any pending refresh and
    /// then either restarts for the next phase or reports that the battle is over.
    /// </summary>
    private IEnumerator countRemainTime()
    {
        setTimeLabels();

        int requestSec = 0;
        // Kept so that, once time runs out, the code can tell whether a refresh already moved the
        // battle into another phase.
        ENUM_GUILDGREATBATTLE_STATUS originalStatus = battleStatus;

        // False from when a poll is sent until its response shows the battle still running; the
        // wait loop below stays blocked while it is false.
        bool continueEnable = true;

        while (remainSeconds > 0)
        {
            yield return new WaitForSeconds(1.0f);
            remainSeconds = System.Convert.ToInt32(endCountTime - UnityEngine.Time.realtimeSinceStartup);

            if (remainSeconds <= 0)
            {
                remainSeconds = 0;
                setTimeLabels();
                yield return new WaitForSeconds(1.0f);
                break;
            }
            setTimeLabels();

            // requestSec counts 1 to 5 on the first five ticks, so the poll fires on the sixth:
            // about every six seconds.
            if (requestSec < 5)
            {
                requestSec++;
            }
            else
            {
                requestSec = 0;
                // Skips this poll if an earlier request is still waiting for its response.
                if (requestEmpty)
                {
                    continueEnable = false;

                    requestData(() =>
                    {
                        if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH)
                        {
                            updateData();
                            setItems_Left(false);
                            setItems_Right(false);
                            requestSec = 0;
                            continueEnable = true;
                        }
                        else
                        {
                            PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), () =>
                            {
                                onClickExit();
                            });

                            // Stops this countdown when a poll finds the battle finished;
                            // continueEnable stays false, so the coroutine would not get past the
                            // wait loop anyway.
                            StopCoroutine("countRemainTime");
                        }

                    });
                }
            }            
        }

        // Holds until no request is in flight and the last poll found the battle still running, so
        // the phase decision below uses fresh battleStatus.
        while (true)
        {
            if (requestEmpty && continueEnable)
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        // Status unchanged at zero: NOTREADY means the start time arrived, so it refetches and
        // restarts the countdown for the new phase end, unless the popup was closed; READY means
        // the battle time ran out, so it shows the finish message.
        if (originalStatus == battleStatus)
        {
            switch (battleStatus)
            {
                case ENUM_GUILDGREATBATTLE_STATUS.NOTREADY:
                    {
                        requestData(() =>
                        {
                            updateData();
                            setItems_Left(false);
                            setItems_Right(false);

                            if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH)
                            {
                                if (cachedGameObject.activeInHierarchy)
                                {
                                    StartCoroutine("countRemainTime");
                                }
                            }
                            else
                            {
                                PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), () =>
                                {
                                    onClickExit();
                                });
                            }
                        });
                    }
                    break;
                case ENUM_GUILDGREATBATTLE_STATUS.READY:
                    {
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), () =>
                        {
                            onClickExit();
                        });
                    }
                    break;
            }
        }
        else
        {
            if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH)
            {
                StartCoroutine("countRemainTime");
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), () =>
                {
                    onClickExit();
                });
            }
        }
    }

    private void onClickWeakMark()
    {
        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakTip"));
    }

    /// <summary>
    /// The first call creates the scroll cells, with the count and fill callbacks below; later
    /// calls only refresh. Left cells have their buttons turned off, because the player's own guild
    /// members cannot be attacked.
    /// </summary>
    private void setItems_Left(bool reposition = true)
    {
        if (false == ulScrollView1.IsInit)
        {
            GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
            cellsListLeft = ulScrollView1.setUltimateScroll<Cell_GuildGreatBattleBasic>(go, getItemListCount_Left, setItemListCell_Left);

            for (int i = 0; i < cellsListLeft.Count; i++)
            {
                Cell_GuildGreatBattleBasic cell = cellsListLeft[i];
                cell.ulScrollView = ulScrollView1;
                cell.cellButton.isEnabled = false;
            }
        }
        
        if (reposition)
        {
            ulScrollView1.ResetPosition(0);
        }
        
        // Makes every visible cell call setItemListCell_Left again so the badges reflect the
        // newest member state.
        ulScrollView1.CallNotiAllCell();
    }

    private int getItemListCount_Left()
    {
        // Index 0 of GuildManager's cached member lists is the player's guild; it has to be
        // filled, which requestData does on the first response.
        return SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[0].Count;
    }

    /// <summary>
    /// CellIndex is the reused cell and index the position in the member list. The member's
    /// matching battle entry turns life into two badge flags: life 2 gives {1,1}, life 1 gives
    /// {0,1} and life 0 gives {0,0}. Members with no entry keep whatever badges the reused cell
    /// already showed.
    /// </summary>
    private void setItemListCell_Left(int CellIndex, int index)
    {
        User userInfo = SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[0][index];

        cellsListLeft[CellIndex].setData(userInfo, Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.LEFT);

        for (int i = 0; i < userGreatBattleList1.Count; i++)
        {
            UserGreatBattle userData = userGreatBattleList1[i];
            if (userInfo.No == userData.no)
            {
                int[] arrBadge = new int[2] { userData.life == 2 ? 1 : 0, userData.life > 0 ? 1 : 0 };
                cellsListLeft[CellIndex].setBadge(arrBadge);
                break;
            }
        }
    }

    /// <summary>
    /// Same setup as the left side, but each opponent cell's button calls onClickRightCell with
    /// that cell as its parameter; the buttons are switched off on every refresh in RESULT type.
    /// </summary>
    private void setItems_Right(bool reposition = true)
    {
        if (false == ulScrollView2.IsInit)
        {
            GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
            cellsListRight = ulScrollView2.setUltimateScroll<Cell_GuildGreatBattleBasic>(go, getItemListCount_Right, setItemListCell_Right);

            for (int i = 0; i < cellsListRight.Count; i++)
            {
                Cell_GuildGreatBattleBasic cell = cellsListRight[i];
                cell.ulScrollView = ulScrollView2;

                // The EventDelegate is bound by method name, and its first parameter is preset to
                // the cell so the handler knows which opponent was tapped.
                EventDelegate ed = new EventDelegate();
                ed.Set(this, "onClickRightCell");
                ed.parameters[0].value = cell;
                cell.cellButton.onClick.Add(ed);
            }
        }
        
        if (reposition)
        {
            ulScrollView2.ResetPosition(0);
        }

        ulScrollView2.CallNotiAllCell();

        for (int i = 0; i < cellsListRight.Count; i++)
        {
            cellsListRight[i].cellButton.isEnabled = (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT) ? false : true;
        }
    }

    private int getItemListCount_Right()
    {
        // Index 1 of the cached member lists is the opposing guild.
        return SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[1].Count;
    }

    private void setItemListCell_Right(int CellIndex, int index)
    {
        User userInfo = SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[1][index];

        cellsListRight[CellIndex].setData(userInfo, Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.RIGHT);
        for (int i = 0; i < userGreatBattleList2.Count; i++)
        {
            UserGreatBattle userData = userGreatBattleList2[i];
            if (userInfo.No == userData.no)
            {
                int[] arrBadge = new int[2] { userData.life == 2 ? 1 : 0, userData.life > 0 ? 1 : 0 };
                cellsListRight[CellIndex].setBadge(arrBadge);
                // Only opponent cells get the member's battle end time and status; the cell's
                // isEnableBattle, checked in onClickRightCell, is read after this call.
                cellsListRight[CellIndex].setBattleEndTime(userData.battleEndTime, userData.status);
                break;
            }
        }
    }

    /// <summary>
    /// Checks, in order, that the player has attacks left, that the battle is past NOTREADY, that
    /// the opponent cell allows battle, and that the opponent has lives left. The first failing
    /// check shows its message and stops. If all pass, it opens the ready popup with the opponent,
    /// their guild emblem and both sides' lives.
    /// </summary>
    private void onClickRightCell(Cell_GuildGreatBattleBasic cell)
    {
        int myAttackCount = 0;
        for (int i = 0; i < userGreatBattleList1.Count; i++)
        {
            if (userGreatBattleList1[i].no == AccountManager.Instance.Player.No)
            {
                myAttackCount = userGreatBattleList1[i].count;
                break;
            }
        }

        if (myAttackCount == 0)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleNoAttackCount"));
            return;
        }
        
        if (battleStatus == ENUM_GUILDGREATBATTLE_STATUS.NOTREADY)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GUildGreatBattleNotReady"));
            return;
        }
        
        if (cell.isEnableBattle == false)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleUserNotReady"));
            return;
        }

        // Same order as SetEmblemMark's arguments: emblem number, symbol, color.
        int[] arrEmblem = new int[3] { guildData2.emblemNo, guildData2.emblemSymbol, guildData2.emblemColor };
        int vsUserLife = 0;
        for (int i = 0; i < userGreatBattleList2.Count; i++)
        {
            UserGreatBattle userData = userGreatBattleList2[i];
            if (cell.getUser.No == userData.no)
            {
                vsUserLife = userData.life;
                break;
            }
        }
        
        // An opponent missing from userGreatBattleList2 also ends up with 0 lives and is refused
        // here.
        if (vsUserLife == 0)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleVSUserNoLife"));
            return;
        }

        int myLife = 0;
        for (int i = 0; i < userGreatBattleList1.Count; i++)
        {
            UserGreatBattle userData = userGreatBattleList1[i];
            if (AccountManager.Instance.Player.No == userData.no)
            {
                myLife = userData.life;
                break;
            }
        }
        
        PopupInstance<Popup_GuildGreatBattleReady>.Popup().setData(cell.getUser, arrEmblem, vsUserLife, myLife, guildData2.name);
        PopupInstance<Popup_GuildGreatBattleReady>.Show();
    }

    /// <summary>
    /// Picks BASIC or RESULT; it must be set before ShowProcess runs, because requestData chooses
    /// its endpoint from popupType, and onNotUse sets it back to BASIC.
    /// </summary>
    public void setType(ENUM_GUILDGREATBATTLE_POPUPTYPE type)
    {
        popupType = type;
    }
}
