/*
 * Shows the guild donation popup: the guild's grade and upgrade progress, a week and a total
 * donation panel for the player and for the guild, and three sliders that pick how much gold,
 * medal or cash to donate. On enter, SetGuildDonationData reads the player's and the guild's data,
 * fills labels and bars, and fixes each slider's lower bound at what the player already gave
 * today. The slider handlers then keep lastSlideGold, lastSlideMedal and lastSlideCash as the
 * amount to add. A donation button sends one of those amounts to the server, and
 * ResponseGuildDonation clears it, redraws the popup and plays an upgrade effect if the guild
 * grade changed. The arrow buttons swap the week and total panels with a short slide coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using static CommonNew;
using System.Collections.Generic;

public class Popup_GuildDonation : Popup_UpDownAnimation<Popup_GuildDonation>
{
    /// <summary>
    /// Each button's value maps in onClickDonationBtn to donation number 1, 2 or 3. The same number
    /// is the id passed to getGuildDonationData, getDailyDonationData and the server request.
    /// </summary>
    private enum ENUM_DONATION_TYPE
    {
        GOLD,
        MEDAL,
        CASH
    }

    /// <summary>
    /// Passed to SetMyDonationData and SetGuildDonationData so that one panel shows weekly figures
    /// and its twin shows totals.
    /// </summary>
    public enum ENUM_TYPE_DATE
    {
        WEEK,
        TOTAL
    }

    [SerializeField]
    GuildInfoData guildInfoData;
    [SerializeField]
    UISprite guildGradeSprite;
    [SerializeField]
    UISprite guildUpgradeSlideSprite;
    [SerializeField]
    UILabel guildGradeLabel;
    [SerializeField]
    UILabel levelTitleLabel;
    [SerializeField]
    UILabel guildRemainUpgradePointLabel;
    [SerializeField]
    UILabel guildRemainUpgradePointTitleLabel;
    [SerializeField]
    UILabel guildPointLabel;
    [SerializeField]
    UILabel guildConvertCoinLabel;

    [SerializeField]
    UILabel weeklyGoldLabel;
    [SerializeField]
    UILabel weeklyMedalLabel;
    [SerializeField]
    UILabel weeklyCashLabel;
    [SerializeField]
    UILabel userWeeklyGoldLabel;
    [SerializeField]
    UILabel userWeeklyMedalLabel;
    [SerializeField]
    UILabel userWeeklyCashLabel;
    [SerializeField]
    UILabel userGuildPointLabel;
    [SerializeField]
    UILabel userConvertCoinLabel;
    [SerializeField]
    UILabel userDonationTip1Label;
    [SerializeField]
    UILabel userDonationTip2Label;
    [SerializeField]
    UILabel userDonationTip3Label;

    [SerializeField]
    UISprite userDonationGoldSlide;
    [SerializeField]
    UISprite userDonationMedalSlide;
    [SerializeField]
    UISprite userDonationCashSlide;

    [SerializeField]
    UIButton weeklyDonationLeftBtn;
    [SerializeField]
    UIButton weeklyDonationRightBtn;
    [SerializeField]
    UIButton userWeeklyDonationLeftBtn;
    [SerializeField]
    UIButton userWeeklyDonationRightBtn;
    [SerializeField]
    UIButton goldDonationBtn;
    [SerializeField]
    UIButton medalDonationBtn;
    [SerializeField]
    UIButton cashDonationBtn;

    [SerializeField]
    UISlider slideGold;
    [SerializeField]
    UISlider slideMedal;
    [SerializeField]
    UISlider slideDia;

    [SerializeField]
    Area_MyDonation myWeekData;
    [SerializeField]
    Area_MyDonation myTotalData;
    [SerializeField]
    Area_GuildDonation guildWeekData;
    [SerializeField]
    Area_GuildDonation guildTotalData;

    [SerializeField]
    UILabel todayDonateGoldLabel;
    [SerializeField]
    UILabel todayDonateMedalLabel;
    [SerializeField]
    UILabel todayDonateDiaLabel;

    /// <summary>
    /// The panel of each week/total pair that is shown now. The slide coroutines read it to decide
    /// which panel moves out, and they replace it only when an animation finishes.
    /// </summary>
    Area_MyDonation nowMyTargetMyData;
    Area_GuildDonation nowGuildTargetMyData;

    /// <summary>
    /// Hold the running slide coroutine for each pair, so a new click or InitGuildUIData can stop
    /// it before starting over.
    /// </summary>
    IEnumerator myDataRator = null;
    IEnumerator guildDataRator = null;

    /// <summary>
    /// Guild grade recorded just before a donation request. ResponseGuildDonation compares it with
    /// the grade after the reply to detect an upgrade.
    /// </summary>
    Guild.ENUM_GUILD_GRADE prevGuildGrade;

    /// <summary>
    /// Amount already donated today per type, read in UpdateSlideUI. A slider position that maps
    /// below this value is rejected, so the slider cannot go under today's donation.
    /// </summary>
    int minDominateGold;
    int minDominateMedal;
    int minDominateDia;

    /// <summary>
    /// Last accepted slider value (0 to 1) per type. The slider is put back to it whenever a move
    /// is rejected.
    /// </summary>
    float maxRageGold = 0;
    float maxRageMedal = 0;
    float maxRageCash = 0;
    /// <summary>
    /// Extra amount chosen beyond today's donation per type. It is shown in the today labels and
    /// sent as donation_count; zero means nothing to donate.
    /// </summary>
    int lastSlideGold = 0;
    int lastSlideMedal = 0;
    int lastSlideCash = 0;

    /// <summary>
    /// Makes the tip texts and the initial slider positions be set only on the first UpdateSlideUI
    /// call. Later refreshes update the fill sprites and labels but leave the sliders where the
    /// player put them.
    /// </summary>
    bool isOnceSlideUI;

    UserGuild myUserGuildData;
    GuildData myGuildData;

    /// <summary>
    /// Found once on the main camera in onEnter; its drag threshold is set to zero there.
    /// </summary>
    UICamera uiCamera;

    /// <summary>
    /// Donation number (1 to 3) of the request in flight. ResponseGuildDonation reads it to know
    /// which amount to clear, then sets it back to 0.
    /// </summary>
    int lastDonateType;

    /// <summary>
    /// Runs once before the type is first used and sets the static popup settings: touches are
    /// blocked, there is no background, a background tap does not close the popup, and the prefab
    /// path is given.
    /// </summary>
    static Popup_GuildDonation()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildDonation/Popup_GuildDonation";
    }

    /// <summary>
    /// One-time setup: resets the slider state, draws a default grade and fixed label values, and
    /// wires the arrow and donation buttons to their handlers.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        // Zeroing these makes a fresh popup start with no chosen amounts and sliders at the origin
        // until UpdateSlideUI sets real bounds.
        maxRageGold = 0;
        maxRageMedal = 0;
        maxRageCash = 0;
        lastSlideGold = 0;
        lastSlideMedal = 0;
        lastSlideCash = 0;

        // Draws the GOLD grade mark and name. UpdateDataUI later redraws both with the guild's
        // real grade.
        Guild.ENUM_GUILD_GRADE guildGrade = Guild.ENUM_GUILD_GRADE.GOLD;
        SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite, guildGrade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(guildGradeLabel, guildGrade);

        // Places the level title 5 units right of the grade label's right edge, using the label's
        // current width. For example, a label at x=100 with width 80 puts the title at x=185.
        Vector3 temp = guildGradeLabel.cachedTransform.localPosition;
        float newLocal = temp.x + guildGradeLabel.width + 5;
        temp = levelTitleLabel.cachedTransform.localPosition;
        temp.x = newLocal;
        levelTitleLabel.cachedTransform.localPosition = temp;

        // These labels get fixed numbers here. UpdateDataUI overwrites the guild point, remaining
        // point and coin labels, and UpdateSlideUI overwrites the three today labels.
        int remainPoint = 1004;
        guildRemainUpgradePointLabel.text = CommonNew.StrBuilder.Append(SingleInstance<StringManager>.Instance.getString("GuildRemainUpdragePoint")).AppendFormat(" {0}pt", remainPoint.ToString("N0")).ToString();

        int myPoint = 12345;
        guildPointLabel.text = string.Format("{0}pt", myPoint.ToString("N0"));

        int convertPoint = 210000;
        guildConvertCoinLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", convertPoint.ToString("N0")).ToString();

        guildUpgradeSlideSprite.fillAmount = 0.5f;

        int testNumber = 999999;
        weeklyGoldLabel.text = testNumber.ToString("N0");
        weeklyMedalLabel.text = testNumber.ToString("N0");
        weeklyCashLabel.text = testNumber.ToString("N0");

        userWeeklyGoldLabel.text = testNumber.ToString("N0");
        userWeeklyMedalLabel.text = testNumber.ToString("N0");
        userWeeklyCashLabel.text = testNumber.ToString("N0");

        userGuildPointLabel.text = testNumber.ToString("N0");
        userConvertCoinLabel.text = testNumber.ToString("N0");

        todayDonateGoldLabel.text = "0";
        todayDonateMedalLabel.text = "0";
        todayDonateDiaLabel.text = "0";

        // EventDelegate.Set binds the handler by its method name, so renaming
        // onClickWeeklyDonationBtn, onClickUserWeeklyDonationBtn or onClickDonationBtn breaks
        // these bindings without a compile error.
        EventDelegate eventDelegate = new EventDelegate();
        eventDelegate.Set(this, "onClickWeeklyDonationBtn");
        // The first parameter value becomes the handler's argument. Left buttons pass true and
        // right buttons pass false, and the donation buttons pass their ENUM_DONATION_TYPE.
        eventDelegate.parameters[0].value = true;
        weeklyDonationLeftBtn.onClick.Add(eventDelegate);

        eventDelegate = new EventDelegate();
        eventDelegate.Set(this, "onClickWeeklyDonationBtn");
        eventDelegate.parameters[0].value = false;
        weeklyDonationRightBtn.onClick.Add(eventDelegate);


        EventDelegate eventDelegate2 = new EventDelegate();
        eventDelegate2.Set(this, "onClickUserWeeklyDonationBtn");
        eventDelegate2.parameters[0].value = true;
        userWeeklyDonationLeftBtn.onClick.Add(eventDelegate2);

        eventDelegate2 = new EventDelegate();
        eventDelegate2.Set(this, "onClickUserWeeklyDonationBtn");
        eventDelegate2.parameters[0].value = false;
        userWeeklyDonationRightBtn.onClick.Add(eventDelegate2);

        EventDelegate eventDelegate3 = new EventDelegate();
        eventDelegate3.Set(this, "onClickDonationBtn");
        eventDelegate3.parameters[0].value = ENUM_DONATION_TYPE.GOLD;
        goldDonationBtn.onClick.Add(eventDelegate3);

        eventDelegate3 = new EventDelegate();
        eventDelegate3.Set(this, "onClickDonationBtn");
        eventDelegate3.parameters[0].value = ENUM_DONATION_TYPE.MEDAL;
        medalDonationBtn.onClick.Add(eventDelegate3);

        eventDelegate3 = new EventDelegate();
        eventDelegate3.Set(this, "onClickDonationBtn");
        eventDelegate3.parameters[0].value = ENUM_DONATION_TYPE.CASH;
        cashDonationBtn.onClick.Add(eventDelegate3);
    }

    protected override void onStart()
    {
        base.onStart();
        
    }

    /// <summary>
    /// Adds the navigation bar with its title and the four currency displays, sets the background,
    /// then resets both panel pairs to their week view.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GuildDonate"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] {
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.MEDAL,
            Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
        });
        popupScript.setBackGround();

        InitGuildUIData();
    }

    /// <summary>
    /// After the popup's move-on animation ends, the base class's HideUI is called.
    /// </summary>
    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();

        HideUI();
    }

    /// <summary>
    /// Loads data and redraws the whole popup each time it is entered.
    /// </summary>
    protected override void onEnter()
    {
        base.onEnter();

        SetGuildDonationData();

        // The camera lookup is done only once. Setting touchDragThreshold to zero makes the NGUI
        // camera treat any finger movement as a drag, which lets the sliders respond at once.
        if (this.uiCamera == null)
        {
            this.uiCamera = Camera.main.gameObject.GetComponent<UICamera>();
            this.uiCamera.touchDragThreshold = 0.0f;
        }
    }

    /// <summary>
    /// On exit, asks GuildManager to refresh the guild lobby data, so the lobby can show what was
    /// donated here.
    /// </summary>
    protected override void onClickExit()
    {
        base.onClickExit();

        SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
    }

    /// <summary>
    /// Stops any slide in progress and puts both pairs back to a known state: the week panel is
    /// active at its fixed position and the total panel is hidden. The slide coroutines measure
    /// their offsets from the current position, so this reset keeps later slides aligned.
    /// </summary>
    void InitGuildUIData()
    {
        if (myDataRator != null)
        {
            StopCoroutine(myDataRator);
            myDataRator = null;
        }
        nowMyTargetMyData = myWeekData;
        // These positions are the rest spots that every slide returns to, because each coroutine
        // ends the incoming panel at the outgoing panel's starting position.
        myWeekData.cachedTransform.localPosition = new Vector3(0, 164, 0);
        myWeekData.cachedGameObject.SetActive(true);
        myTotalData.cachedGameObject.SetActive(false);

        if (guildDataRator != null)
        {
            StopCoroutine(guildDataRator);
            guildDataRator = null;
        }
        nowGuildTargetMyData = guildWeekData;
        guildWeekData.cachedTransform.localPosition = new Vector3(0, 20, 0);
        guildWeekData.cachedGameObject.SetActive(true);
        guildTotalData.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// UpdateDataUI must run first because it sets myUserGuildData, which UpdateSlideUI reads for
    /// today's donations.
    /// </summary>
    void SetGuildDonationData()
    {
        //UI 업데이트, 슬라이드 업데이트
        UpdateDataUI();
        UpdateSlideUI();
    }


    /// <summary>
    /// Reads the player's guild membership and the guild from their managers, then fills the guild
    /// header, the grade progress bar, the point and coin labels, and all four donation panels.
    /// </summary>
    void UpdateDataUI()
    {
        myUserGuildData = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData;
        myGuildData = SingleInstance<GuildManager>.Instance.PlayerGuildData;


        //길드 정보 갱신
        guildInfoData.SetGuildData(myGuildData, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);

        SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite, myGuildData.GuildInfo.Grade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(guildGradeLabel, myGuildData.GuildInfo.Grade);

        // Puts the level title 10 units right of the grade label's edge and 4 units lower,
        // measured from the label's new width after the grade name is set.
        levelTitleLabel.cachedTransform.localPosition = guildGradeLabel.cachedTransform.localPosition + new Vector3(guildGradeLabel.width + 10, -4, 0);

        //길드 포인트 갱신
        //길드 승급 포인트 슬라이드 갱신
        //길드 교환 코인 갱신
        int nowPoint = myGuildData.GuildInfo.AccruePoint;
        int nextRemainPoint = 0;
        // Looks up the point threshold of the next grade. A result of 0 is taken to mean there is
        // no next grade.
        int nextGradePoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)myGuildData.GuildInfo.Grade + 1);
        // With no next grade the bar is shown full, and the remaining points stay 0.
        if(nextGradePoint == 0)
        {
            guildUpgradeSlideSprite.fillAmount = 1.0f;
        }
        else
        {
            nextRemainPoint = nextGradePoint - nowPoint;

            // Fill is the share of the current grade's range already covered. For example, with a
            // current threshold of 1000, a next threshold of 5000 and 2000 points, the fill is
            // (2000-1000)/(5000-1000)=0.25 and the remaining points are 3000.
            float prevLimit = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)myGuildData.GuildInfo.Grade);
            float rangeDis = nextGradePoint - prevLimit;
            float nowDis = nowPoint - prevLimit;

            guildUpgradeSlideSprite.fillAmount = nowDis / rangeDis;
        }
        

        // Shows the guild's accrued points and the points still needed, both without thousands
        // separators, unlike the N0 format used in onInit.
        guildPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", nowPoint).ToString();
        guildRemainUpgradePointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", nextRemainPoint).ToString();

        // Puts the remaining-points title at a fixed position each refresh, which undoes any move
        // made elsewhere.
        guildRemainUpgradePointTitleLabel.cachedTransform.localPosition = new Vector3(257, 103, 0);

        guildConvertCoinLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}coin", myGuildData.GuildInfo.AccrueCoin).ToString();


        //개인 일주일간 기부내역 갱신
        myWeekData.SetMyDonationData(ENUM_TYPE_DATE.WEEK, myUserGuildData);
        //개인 총 기부내역 갱신
        myTotalData.SetMyDonationData(ENUM_TYPE_DATE.TOTAL, myUserGuildData);

        //길드 일주일간 기부내역 갱신
        guildWeekData.SetGuildDonationData(ENUM_TYPE_DATE.WEEK, myGuildData.GuildInfo);
        //길드 총 기부내역 갱신
        guildTotalData.SetGuildDonationData(ENUM_TYPE_DATE.TOTAL, myGuildData.GuildInfo);

        
    }

    /// <summary>
    /// Shows today's chosen extra amounts, sets each fill bar to today's donation divided by that
    /// type's daily max, and on the first call only, writes the tip texts and moves the sliders to
    /// that same ratio.
    /// </summary>
    void UpdateSlideUI()
    {
        todayDonateGoldLabel.text = lastSlideGold.ToString();
        todayDonateMedalLabel.text = lastSlideMedal.ToString();
        todayDonateDiaLabel.text = lastSlideCash.ToString();


        // Ids 1, 2 and 3 are gold, medal and cash, matching ENUM_DONATION_TYPE in
        // onClickDonationBtn.
        minDominateGold = myUserGuildData.getDailyDonationData(1);
        minDominateMedal = myUserGuildData.getDailyDonationData(2);
        minDominateDia = myUserGuildData.getDailyDonationData(3);

        int maxGold = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max;
        int maxMedal = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max;
        int maxCash = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max;
        //오늘 기부내역 갱신
        float goldRage = (float)minDominateGold / (float)maxGold;
        float medalRage = (float)minDominateMedal / (float)maxMedal;
        float cashRage = (float)minDominateDia / (float)maxCash;

        // For example, 20000 gold donated against a max of 100000 fills the bar to 0.2.
        userDonationGoldSlide.fillAmount = goldRage;
        userDonationMedalSlide.fillAmount = medalRage;
        userDonationCashSlide.fillAmount = cashRage;

        // Only the first call runs this block, so a refresh after a donation leaves the sliders
        // and maxRage values unchanged.
        if(!isOnceSlideUI)
        {
            isOnceSlideUI = true;
            string goldName = SingleInstance<StringManager>.Instance.getString("GOLD");
            string medalName = SingleInstance<StringManager>.Instance.getString("Medal");
            string cashName = SingleInstance<StringManager>.Instance.getString("CASH");
            // The GuildDominateTip format gets the min amount, the currency name, the max amount
            // and the name again, as placeholders 0 to 3.
            userDonationTip1Label.text = CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildDominateTip"), SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min, goldName, SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max, goldName).ToString();
            userDonationTip2Label.text = CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildDominateTip"), SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min, medalName, SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max, medalName).ToString();
            userDonationTip3Label.text = CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildDominateTip"), SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min, cashName, SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max, cashName).ToString();

            //슬라이드 범위에 따른 기부금 계산 변환용(최소 dominate~max)
            slideGold.value = goldRage;
            slideMedal.value = medalRage;
            slideDia.value = cashRage;

            // The starting slider value becomes the last accepted position, so the first rejected
            // move snaps the slider back to today's donation level.
            maxRageGold = slideGold.value;
            maxRageMedal = slideMedal.value;
            maxRageCash = slideDia.value;
        }
    }

    /// <summary>
    /// Slides the shown player panel 600 units out to one side over 0.2 seconds while the other
    /// panel comes in from the opposite side to take its place. At the end it hides the old panel,
    /// records the new one and enables the arrow buttons again.
    /// </summary>
    IEnumerator myWeekDataMoveRator(bool moveToRight)
    {
        Area_MyDonation nowTarget = nowMyTargetMyData;
        Area_MyDonation nextTarget = null;
        if(nowTarget == myWeekData)
        {
            nextTarget = myTotalData;
        }
        else
        {
            nextTarget = myWeekData;
        }

        // The incoming panel is activated before moving so it is visible during the slide.
        nextTarget.cachedGameObject.SetActive(true);

        Vector3 nowStartPos = nowTarget.cachedTransform.localPosition;
        Vector3 nowEndPos = Vector3.zero;

        Vector3 nextStartPos = Vector3.zero;
        // The incoming panel ends where the outgoing one started, so the shown panel always sits
        // at the same spot.
        Vector3 nextEndPos = nowTarget.cachedTransform.localPosition;

        // For moveToRight, the old panel goes to +600 and the new one starts at -600; otherwise
        // the sides swap.
        if (moveToRight)
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(600, 0, 0);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(-600, 0, 0);
        }
        else
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(-600, 0, 0);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(600, 0, 0);
        }

        float timer = 0.0f;
        float duration = 0.2f;
        // Runs one step per frame until the timer reaches the duration.
        while (true)
        {
            bool isFinish = false;
            timer += Time.deltaTime;
            // Clamping the timer to the duration makes the last frame land exactly on the end
            // positions before the loop ends.
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            // Ease-in curve: motion starts slowly and speeds up. For example, halfway in time
            // gives t = 1 - cos(pi/4), about 0.293.
            t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);

            nowTarget.cachedTransform.localPosition = Vector3.Lerp(nowStartPos, nowEndPos, t);
            nextTarget.cachedTransform.localPosition = Vector3.Lerp(nextStartPos, nextEndPos, t);

            // Only here is the shown panel switched and the buttons enabled again. A coroutine
            // that is stopped early leaves both panels where they were and nowMyTargetMyData
            // unchanged.
            if (isFinish)
            {
                nowTarget.cachedGameObject.SetActive(false);
                nowMyTargetMyData = nextTarget;
                userWeeklyDonationLeftBtn.isEnabled = true;
                userWeeklyDonationRightBtn.isEnabled = true;
                break;
            }

            // Waits one frame between steps.
            yield return null;
        }
    }


    /// <summary>
    /// Works like myWeekDataMoveRator but for the guild's panels, with a 700-unit offset and the
    /// guild arrow buttons.
    /// </summary>
    IEnumerator guildWeekDataMoveRator(bool moveToRight)
    {
        Area_GuildDonation nowTarget = nowGuildTargetMyData;
        Area_GuildDonation nextTarget = null;
        if (nowTarget == guildWeekData)
        {
            nextTarget = guildTotalData;
        }
        else
        {
            nextTarget = guildWeekData;
        }

        nextTarget.cachedGameObject.SetActive(true);

        Vector3 nowStartPos = nowTarget.cachedTransform.localPosition;
        Vector3 nowEndPos = Vector3.zero;

        Vector3 nextStartPos = Vector3.zero;
        Vector3 nextEndPos = nowTarget.cachedTransform.localPosition;

        if (moveToRight)
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(700, 0, 0);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(-700, 0, 0);
        }
        else
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(-700, 0, 0);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(700, 0, 0);
        }

        float timer = 0.0f;
        float duration = 0.2f;
        while (true)
        {
            bool isFinish = false;
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);

            nowTarget.cachedTransform.localPosition = Vector3.Lerp(nowStartPos, nowEndPos, t);
            nextTarget.cachedTransform.localPosition = Vector3.Lerp(nextStartPos, nextEndPos, t);

            if (isFinish)
            {
                nowTarget.cachedGameObject.SetActive(false);
                nowGuildTargetMyData = nextTarget;
                weeklyDonationLeftBtn.isEnabled = true;
                weeklyDonationRightBtn.isEnabled = true;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Turns the gold slider value (0 to 1) into an amount in steps of the donation min. It accepts
    /// the value only if the amount is at least today's donation and the extra fits in the player's
    /// gold. Otherwise it snaps the slider back and sets the extra to the most that is allowed, or
    /// to zero.
    /// </summary>
    public void onGoldSlideValueChange(float value)
    {
        // maxArea is the number of min-sized steps up to the max. For example, a max of 100000 and
        // a min of 1000 give 100, so a value of 0.537 rounds to step 54, which is 54000 gold.
        float maxArea = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min;
        float convertValue = Mathf.Round(value * maxArea);
        int newGold = (int)(convertValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min);

        //최소값을 만족하는지
        bool possiblePassMin = false;
        // The amount is below today's donation when the slider is dragged under its starting
        // point.
        if(newGold >= minDominateGold)
        {
            possiblePassMin = true;
        }

        //기부후 잔고가 있는지
        bool possibleRemain = false;
        // Only the part beyond today's donation must be paid now. For example, at 54000 with 20000
        // already given, the player needs 34000 gold.
        if(newGold - minDominateGold <= MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value)
        {
            possibleRemain = true;
        }


        if(possiblePassMin && possibleRemain)
        {
            // The extra beyond today's donation is what gets sent. getDailyDonationData(1) gives
            // the same value that was stored in minDominateGold.
            lastSlideGold = newGold - myUserGuildData.getDailyDonationData(1);
            todayDonateGoldLabel.text = lastSlideGold.ToString();
            // Storing the step ratio, not the raw value, snaps the slider onto step positions. For
            // example, step 54 of 100 sets the slider to 0.54.
            maxRageGold = convertValue / maxArea;
            slideGold.value = maxRageGold;
        }
        else
        {
            // On a rejected move, the slider goes back to its last accepted position.
            slideGold.value = maxRageGold;
            if(possiblePassMin)
            {
                // Above the floor but too costly: the extra becomes the gold held, rounded down to
                // a multiple of min and capped at max minus today's donation. For example, 35500
                // gold, a min of 1000, a max of 100000 and 20000 given make 35000, while the
                // slider stays at its last accepted spot.
                int maxLimit = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max - minDominateGold;
                int temp = MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value;
                temp -= temp % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min;
                lastSlideGold = Mathf.Min(maxLimit, temp);
                todayDonateGoldLabel.text = lastSlideGold.ToString();
            }
            else if(possibleRemain)
            {
                // Below the floor the extra is zero, so the donate button shows a message instead
                // of sending.
                lastSlideGold = 0;
                todayDonateGoldLabel.text = lastSlideGold.ToString();
            }
        }
        
    }

    /// <summary>
    /// Same rules as onGoldSlideValueChange, using donation id 2, the player's medals, slideMedal
    /// and the medal fields.
    /// </summary>
    public void onMedalSlideValueChange(float value)
    {
        float maxArea = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min;
        float convertValue = Mathf.Round(value * maxArea);
        int newMedal = (int)(convertValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min);

        //최소값을 만족하는지
        bool possiblePassMin = false;
        if (newMedal >= minDominateMedal)
        {
            possiblePassMin = true;
        }
        //기부후 잔고가 있는지
        bool possibleRemain = false;
        if (newMedal - minDominateMedal <= MonoSingleInstance<AccountManager>.Instance.Player.Medal.Value)
        {
            possibleRemain = true;
        }

        if (possiblePassMin && possibleRemain)
        {
            lastSlideMedal = newMedal - myUserGuildData.getDailyDonationData(2);
            todayDonateMedalLabel.text = lastSlideMedal.ToString();
            maxRageMedal = convertValue / maxArea;
            slideMedal.value = maxRageMedal;
        }
        else
        {
            slideMedal.value = maxRageMedal;
            if (possiblePassMin)
            {
                int maxLimit = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max - minDominateMedal;
                int temp = MonoSingleInstance<AccountManager>.Instance.Player.Medal.Value;
                temp -= temp % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min;
                lastSlideMedal = Mathf.Min(maxLimit, temp);
                todayDonateMedalLabel.text = lastSlideMedal.ToString();
            }
            else if (possibleRemain)
            {
                lastSlideMedal = 0;
                todayDonateMedalLabel.text = lastSlideMedal.ToString();
            }
        }
    }

    /// <summary>
    /// Same rules as onGoldSlideValueChange, using donation id 3, the player's cash, slideDia and
    /// the cash fields.
    /// </summary>
    public void onCashSlideValueChange(float value)
    {
        float maxArea = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min;
        float convertValue = Mathf.Round(value * maxArea);
        // newMedal holds the cash amount here.
        int newMedal = (int)(convertValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min);

        //최소값을 만족하는지
        bool possiblePassMin = false;
        if (newMedal >= minDominateDia)
        {
            possiblePassMin = true;
        }
        //기부후 잔고가 있는지
        bool possibleRemain = false;
        if (newMedal - minDominateDia <= MonoSingleInstance<AccountManager>.Instance.Player.Cash.Value)
        {
            possibleRemain = true;
        }

        if (possiblePassMin && possibleRemain)
        {
            lastSlideCash = newMedal - myUserGuildData.getDailyDonationData(3);
            todayDonateDiaLabel.text = lastSlideCash.ToString();
            maxRageCash = convertValue / maxArea;
            slideDia.value = maxRageCash;
        }
        else
        {
            slideDia.value = maxRageCash;
            if (possiblePassMin)
            {
                int maxLimit = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max - minDominateDia;
                int temp = MonoSingleInstance<AccountManager>.Instance.Player.Cash.Value;
                temp -= temp % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min;
                lastSlideCash = Mathf.Min(maxLimit, temp);
                todayDonateDiaLabel.text = lastSlideCash.ToString();
            }
            else if (possibleRemain)
            {
                lastSlideCash = 0;
                todayDonateDiaLabel.text = lastSlideCash.ToString();
            }
        }
    }

    /// <summary>
    /// Disables both guild arrows until the slide ends, then restarts the guild panel slide. The
    /// left arrow passes false as moveToRight, so the shown panel leaves to the left.
    /// </summary>
    void onClickWeeklyDonationBtn(bool left)
    {
        weeklyDonationLeftBtn.isEnabled = false;
        weeklyDonationRightBtn.isEnabled = false;

        if(guildDataRator != null)
        {
            StopCoroutine(guildDataRator);
        }

        // The stored IEnumerator is the handle later passed to StopCoroutine.
        guildDataRator = guildWeekDataMoveRator(!left);
        StartCoroutine(guildDataRator);
    }

    /// <summary>
    /// Same as onClickWeeklyDonationBtn for the player's panels and arrows.
    /// </summary>
    void onClickUserWeeklyDonationBtn(bool left)
    {
        userWeeklyDonationLeftBtn.isEnabled = false;
        userWeeklyDonationRightBtn.isEnabled = false;

        if (myDataRator != null)
        {
            StopCoroutine(myDataRator);
        }

        myDataRator = myWeekDataMoveRator(!left);
        StartCoroutine(myDataRator);
    }

    /// <summary>
    /// Sends the chosen extra amount of one currency as a donation request. If the amount is zero,
    /// it shows either a max-reached message or a nothing-chosen message.
    /// </summary>
    void onClickDonationBtn(ENUM_DONATION_TYPE type)
    {

        int min = 0;
        int price = 0;
        // min holds the donation number 1 to 3 and price holds the chosen extra amount for that
        // type.
        switch (type)
        {
            case ENUM_DONATION_TYPE.GOLD:
                price = lastSlideGold;
                min = 1;
                break;
            case ENUM_DONATION_TYPE.MEDAL:
                price = lastSlideMedal;
                min = 2;
                break;
            case ENUM_DONATION_TYPE.CASH:
                price = lastSlideCash;
                min = 3;
                break;
        }


        // Only a positive extra is sent. A zero extra means the slider was not moved past today's
        // donation.
        if (price > 0)
        {
            if (min != 0)
            {
                // Records the grade and donation type before the request, so the reply handler can
                // clear the right amount and detect a grade change.
                prevGuildGrade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;
                lastDonateType = min;
                //네트워크 체크
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("donation_no", min.ToString());
                parameters.Add("donation_count", price.ToString());
                // Sends the donation number and amount, shows the basic loading popup, and calls
                // ResponseGuildDonation with the reply.
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_donation.php", parameters, ResponseGuildDonation, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
            }
        }
        else
        {
            //슬라이드 max 인지, 최소값이 없는지
            int maxDominateGold = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(min).Max;
            // Today's donation equal to the daily max means nothing more can be given, which
            // selects the GuildDonateMax message. Any other case gets GuildDonateNoneValue.
            int usedDominateMedal = myUserGuildData.getDailyDonationData(min);

            if(maxDominateGold == usedDominateMedal)
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildDonateMax"));
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildDonateNoneValue"));
            }
        }
    }

    /// <summary>
    /// Handles the donation reply, but only when GuildManager.ResponseGuildJson accepts the json.
    /// An error reply is handled by its message, and a success reply clears the donated amount and
    /// redraws the popup.
    /// </summary>
    void ResponseGuildDonation(SimpleJSON.JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            
            if (json["error"] != null)
            {
                
                // Only already_guild_drop is handled. It shows an error whose cancel action leaves
                // the guild scene. Other error strings do nothing here.
                string errorMessage = (string)json["error"];
                switch (errorMessage)
                {
                    case "already_guild_drop":
                        {
                            Action exitGuild = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                            PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), exitGuild);
                        }
                        break;
                }
            }
            else
            {
                //기부후 초기화
                switch (lastDonateType)
                {
                    // Clears only the amount just donated. The other currencies keep their chosen
                    // extras, and the redraw below shows them again.
                    case 1:
                        lastSlideGold = 0;
                        break;
                    case 2:
                        lastSlideMedal = 0;
                        break;
                    case 3:
                        lastSlideCash = 0;
                        break;
                }
                // Reset so that a later reply cannot clear an amount again by mistake.
                lastDonateType = 0;

                //팝업 UI 갱신
                SetGuildDonationData();

                //길드업 체크
                if (prevGuildGrade != MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade)
                {
                    // The grade read after the redraw differs from the one saved before the
                    // request, so the upgrade effect popup is shown with the new grade.
                    PopupInstance<Popup_GuildUpgradeEffect>.Show().SetEventStart(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade);
                }
            }
        }
    }
}
