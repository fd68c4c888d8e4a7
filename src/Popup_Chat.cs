/*
 * Chat popup with a channel tab and a guild tab, driven by the ChatManager singleton. onInit wires
 * the buttons through EventDelegates to onClickTab and OnClickButton, and wires input submit to
 * InputEnter. UIUpdate then selects a tab and either connects or refreshes the list. The list
 * comes from an UltimateScroll whose count and cell callbacks read ChatManager.AllChatDic for the
 * current ChatTabType. Sending goes through SetEmit with an event chosen by the selected tab,
 * after a flood check. The transparency mode fades the panel and background alpha through
 * coroutines started and stopped by name.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.Linq;
using SocketIO;

public class Popup_Chat : Popup_UpDownAnimation<Popup_Chat>
{
    /// <summary>
    /// Background alpha applied at init. It is also the background's fade target whenever the chat
    /// is visible.
    /// </summary>
    const float BgInitAlphs = 0.78f;    

    UIButton _FirstSelectTab;
    /// <summary>
    /// Setting a non-null tab selects it at once through onClickTab. onClickExit sets it back to
    /// null, so the next open falls back to the channel tab.
    /// </summary>
    [HideInInspector]
    public UIButton FirstSelectTab
    {
        get { return _FirstSelectTab; }
        set
        {
            _FirstSelectTab = value;
            if (FirstSelectTab != null)
            {
                onClickTab(FirstSelectTab);
            }
        }
    }

    [SerializeField]
    UILabel ChatVisibilityLabel;

    [SerializeField]
    UISprite ChatVisibilitySprite;

    [SerializeField]
    UISprite ChatNotiSprite;

    [SerializeField]
    UISprite ChatSystemSprite;

    [SerializeField]
    UILabel ChannelLabel;

    public UIButton ChanelTab;
    public UIButton GuildTab;

    [SerializeField]
    UIButton ChannelButton;

    [SerializeField]
    UIInput InputText;

    [SerializeField]
    UltimateScroll ChatScroll;

	[SerializeField]
	UIPanel PopupPanel;

	[SerializeField]
	UISprite BgSprite;

    [SerializeField]
    UIButton VisibilityButton;

    [SerializeField]
    UIButton NotiButton;

    [SerializeField]
    UIButton SystemButton;

    [SerializeField]
    UILabel GuildNullLabel;

    BoxCollider _inputTextCol;
    public BoxCollider InputTextCol
    {
        get
        {
            if (_inputTextCol == null)
            {
                _inputTextCol = InputText.GetComponent<BoxCollider>();
            }

            return _inputTextCol;
        }
    }

    /// <summary>
    /// Fills the popup base class's static flags and prefab path for this popup type, before any
    /// instance exists.
    /// </summary>
    static Popup_Chat()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Chat/Popup_Chat";
    }

    List<Cell_Chat> ChannelChatList;
    TabList Tabs;
    protected override void onInit()
    {
        base.onInit();

        BgSprite.alpha = BgInitAlphs;

        ChannelChatList = new List<Cell_Chat>();
        // The add order fixes the indices: channel is 0 and guild is 1. onClickTab,
        // UpdateGuildNullLabel and InputEnter all rely on them.
        Tabs = new TabList();

        Tabs.AddTab(ChanelTab);
        Tabs.AddTab(GuildTab);


        // The delegate is bound by method name, with its first parameter fixed to the clicked
        // button. This lets one handler tell the buttons apart.
        EventDelegate TabEvetChannel = new EventDelegate();
        TabEvetChannel.Set(this, "onClickTab");
        TabEvetChannel.parameters[0].value = ChanelTab;
        ChanelTab.onClick.Add(TabEvetChannel);


        EventDelegate TabEvetGuild = new EventDelegate();
        TabEvetGuild.Set(this, "onClickTab");
        TabEvetGuild.parameters[0].value = GuildTab;
        GuildTab.onClick.Add(TabEvetGuild);

        EventDelegate ChannelClickEvet = new EventDelegate();
        ChannelClickEvet.Set(this, "OnClickButton");
        ChannelClickEvet.parameters[0].value = ChannelButton;
        ChannelButton.onClick.Add(ChannelClickEvet);

        EventDelegate VisibilityClickEvet = new EventDelegate();
        VisibilityClickEvet.Set(this, "OnClickButton");
        VisibilityClickEvet.parameters[0].value = VisibilityButton;
        VisibilityButton.onClick.Add(VisibilityClickEvet);

        EventDelegate NotiClickEvet = new EventDelegate();
        NotiClickEvet.Set(this, "OnClickButton");
        NotiClickEvet.parameters[0].value = NotiButton;
        NotiButton.onClick.Add(NotiClickEvet);

        EventDelegate SystemClickEvet = new EventDelegate();
        SystemClickEvet.Set(this, "OnClickButton");
        SystemClickEvet.parameters[0].value = SystemButton;
        SystemButton.onClick.Add(SystemClickEvet);

        InputText.defaultText = string.Empty;
        InputText.activeTextColor = new Color(0.48f, 0.48f, 0.48f);
        EventDelegate.Set(InputText.onSubmit, InputEnter);
    }

    protected override void onStart()
    {
        base.onStart();
        IsPreventHide = true;
    }


    protected override void UIUpdate()
    {
        // The chat manager's object is activated before the base update runs.
        SocketMonoInstance<ChatManager>.Instance.cachedGameObject.SetActive(true);

        base.UIUpdate();

        SocketMonoInstance<ChatManager>.Instance.UpdateButtonStatusData();
        UpdateDbButton(NotiButton);
        UpdateDbButton(SystemButton);

        // Only PlayGameScene passes false for the cash flag to the global navigation.
        bool isCash = true;
        if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
        {
            isCash = false;
        }

        popupScript.AddGlobalNavi(StringManager.Instance.getString("Chat"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, 
            isCash,
        new Item.ENUM_ITEM_BUY_TYPE[] {         
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.MEDAL});

        if (FirstSelectTab == null)
        {
            // 처음 탭 형성

            onClickTab(ChanelTab);
        }
        else
        {
            onClickTab(FirstSelectTab);
        }

        SocketMonoInstance<ChatManager>.Instance.PopupChat = this;

       
        string strTab = string.Empty;
        switch (SocketMonoInstance<ChatManager>.Instance.ChatTabType)
        {
            case ChatTabType.Channel: strTab = "Tab_Chanel"; break;
            case ChatTabType.Guild: strTab = "Tab_Guild"; break;
         
        }
        if (!string.IsNullOrEmpty(strTab))
        {
            SetTab(strTab);
        }

        // When not connected, only Connect is called and the list is not filled here. When
        // connected, a pending guild change is first announced with an empty "guild" emit and the
        // flag is cleared. The channel title and list are refreshed after that.
        if (!SocketMonoInstance<ChatManager>.Instance.IsConnected)
        {
            SocketMonoInstance<ChatManager>.Instance.Connect();
        }
        else
        {

            if (MonoSingleInstance<AccountManager>.Instance.Player.IsGuildChange)
            {
                Dictionary<string, string> sendDic = new Dictionary<string, string>();            
                SocketMonoInstance<ChatManager>.Instance.SetEmit("guild", sendDic);
                MonoSingleInstance<AccountManager>.Instance.Player.IsGuildChange = false;
            }



            UpdatelChannelTitle(SocketMonoInstance<ChatManager>.Instance.LastChannel);
            setChatList();
        }

        // A duration of 0 takes the instant branch of UpdateInvisibleMode instead of starting both
        // fades.
        UpdateInvisibleMode(0f);
    }

    void SetTab(string strTab)
    {
    }

    void onClickTab(UIButton button)
    {
        // Clicks during a connection attempt are dropped, so ChatTabType and the list stay as they
        // are.
        if (SocketMonoInstance<ChatManager>.Instance.IsConnectIng)
        {
            return;
        }


        // Index 0 maps to Channel and 1 to Guild. Any other index leaves ChatTabType unchanged.
        int TabIndex = Tabs.onClickEvent(button);

        switch (TabIndex)
        {
            case 0:
                SocketMonoInstance<ChatManager>.Instance.ChatTabType = ChatTabType.Channel;
                break;
                case 1:
                SocketMonoInstance<ChatManager>.Instance.ChatTabType = ChatTabType.Guild;
                    break;
        }

        UpdateGuildNullLabel();
        setChatList();
       

  
    }

    public void UpdateGuildNullLabel()
    {
		bool isEnable = false;
        // The label can only show on the guild tab, and only while IsGuildDrop is true.
        if (Tabs.SelectedIndex == 1)
        {
            isEnable = MonoSingleInstance<AccountManager>.Instance.Player.IsGuildDrop();
        }

        GuildNullLabel.cachedGameObject.SetActive(isEnable);
    }

    protected override void onClickExit()
    {
        base.onClickExit();
        FirstSelectTab = null;
    }
    

    public void InputEnter()
    {
        // The field is cleared before any check, so text blocked by the flood lock is discarded.
        string strText = InputText.label.text;
        InputText.label.text = string.Empty;
        InputText.Set(string.Empty, false);

        // While locked, every submission within 300 seconds of the lock start is dropped. After
        // that the lock lifts and the timer restarts.
        if (SocketMonoInstance<ChatManager>.Instance.ChatFastPreventStatus)
        {
            float value = Time.realtimeSinceStartup - SocketMonoInstance<ChatManager>.Instance.ChatFastTextStartTime;

            if (value > 300f)
            {
                SocketMonoInstance<ChatManager>.Instance.ChatFastPreventStatus = false;
                SocketMonoInstance<ChatManager>.Instance.ChatFastTextStartTime = Time.realtimeSinceStartup;
            }
            else
            {
                return;
            }

        }


        // Measures time since the last sent message, or since the lock start. Each submit under 1
        // second apart raises the count, even when the text is empty. For example, starting from
        // 0, the fifth quick submit makes the count 5, which passes 4. That resets the count, sets
        // the lock and shows the warning popup.
        float Tvalue = Time.realtimeSinceStartup - SocketMonoInstance<ChatManager>.Instance.ChatFastTextStartTime;

        if(Tvalue < 1)
        {
            SocketMonoInstance<ChatManager>.Instance.ChatFastTextCount++;

            if(SocketMonoInstance<ChatManager>.Instance.ChatFastTextCount > 4)
            {
                SocketMonoInstance<ChatManager>.Instance.ChatFastTextCount = 0;
                SocketMonoInstance<ChatManager>.Instance.ChatFastPreventStatus = true;

                PopupMsgCallBack callback = null;
                PopupInstance<Popup_Confirm>.Show().setPopupConfirm(null, Color.white, StringManager.Instance.getString("ChatFastPrevent"), StringManager.Instance.getString("Confirm"));
                SocketMonoInstance<ChatManager>.Instance.ChatFastTextStartTime = Time.realtimeSinceStartup;
                return;
            }

        }
        else
        {
            // A gap of 1 second or more resets the rapid-submit count.
            SocketMonoInstance<ChatManager>.Instance.ChatFastTextCount = 0;
        }
       
        if (!string.IsNullOrEmpty(strText))
        {
            
            if (SocketMonoInstance<ChatManager>.Instance.IsConnected)
            {
                // The two Substring calls drop the first and last character of ToLiteral's result
                // before sending.
                string LiteralMsg = ChatManager.ToLiteral(strText);
                LiteralMsg = LiteralMsg.Substring(1, LiteralMsg.Length - 1);
                LiteralMsg = LiteralMsg.Substring(0, LiteralMsg.Length - 1);

                Dictionary<string, string> sendDic = new Dictionary<string, string>();
                // The channel tab emits "msg" and the guild tab emits "guild_msg", both with the
                // text under the "msg" key.
                switch (Tabs.SelectedIndex)
                {
                    case 0:
                        sendDic["msg"] = LiteralMsg;
                        SocketMonoInstance<ChatManager>.Instance.SetEmit("msg", sendDic);
                        break;
                    
                    case 1:
                        sendDic["msg"] = LiteralMsg;
                        SocketMonoInstance<ChatManager>.Instance.SetEmit("guild_msg", sendDic);
                        break;
               
                }


                // Only messages actually sent move the timestamp used by the next rate check.
                SocketMonoInstance<ChatManager>.Instance.ChatFastTextStartTime = Time.realtimeSinceStartup;
            }
        }
    }

    public void InputChange()
    {
    }

    void OnClickButton(UIButton targetButton)
    {
        if (SocketMonoInstance<ChatManager>.Instance.IsConnectIng)
        {
            return;
        }

        if (targetButton == ChannelButton)
        {
            PopupInstance<Popup_ChannelChange>.Show();
        }
        else if (targetButton == VisibilityButton)
        {
            // The toggle is animated with the default 0.3 second duration.
            SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove = ! SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove;
            UpdateInvisibleMode();
        }
        else if (targetButton == NotiButton)
        {
            // Flips the stored flag, then redraws the button sprite from it.
            if (SocketMonoInstance<ChatManager>.Instance.ChatNotiDBStatus)
            {
                SocketMonoInstance<ChatManager>.Instance.ChatNotiDBStatus = false;
            }
            else
            {
                SocketMonoInstance<ChatManager>.Instance.ChatNotiDBStatus = true;
            }

            UpdateDbButton(NotiButton);
        }
        else if (targetButton == SystemButton)
        {
            if (SocketMonoInstance<ChatManager>.Instance.ChatSystemDBStatus)
            {
                SocketMonoInstance<ChatManager>.Instance.ChatSystemDBStatus = false;
            }
            else
            {
                SocketMonoInstance<ChatManager>.Instance.ChatSystemDBStatus = true;
            }

            UpdateDbButton(SystemButton);
        }
    }

    /// <summary>
    /// Picks the on or off sprite from the matching ChatManager flag. Buttons other than these two
    /// are ignored.
    /// </summary>
    void UpdateDbButton(UIButton targetButton)
    {
        if (targetButton == NotiButton)
        {

            if (SocketMonoInstance<ChatManager>.Instance.ChatNotiDBStatus)
            {
                NotiButton.normalSprite = "pre_msg_on";
            }
            else
            {
                NotiButton.normalSprite = "pre_msg_off";
            }


            

        }
        else if(targetButton == SystemButton)
        {
            if (SocketMonoInstance<ChatManager>.Instance.ChatSystemDBStatus)
            {
                SystemButton.normalSprite = "system_msg_on";

            }
            else
            {
                SystemButton.normalSprite = "system_msg_off";
            }
        }
    }

    #region 숨기기
    void UpdateInvisibleMode(float duration = 0.3f)
    {
        string strTitle = string.Empty;

        if (!SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove)
        {
            strTitle = StringManager.Instance.getString("ChatVisibility");
            ChatVisibilitySprite.spriteName = "icon_transpa_on";
        }
        else
        {
            strTitle = StringManager.Instance.getString("ChatInVisibility");
            ChatVisibilitySprite.spriteName = "icon_transpa_normal";
        }

        ChatVisibilityLabel.text = strTitle;    

        // Durations up to 0.1 set alpha at once. Invisible mode gives panel 0.7 and background 0.
        // Visible mode gives panel 1 and starts the background from 0, fading it up over 0.5
        // seconds.
        if (duration <= 0.1f)
        {
            if (SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove)
            {
                PopupPanel.alpha = 0.7f;
                BgSprite.alpha = 0;
            }
            else
            {
                PopupPanel.alpha = 1f;
                BgSprite.alpha = 0;
                StopCoroutine("toAlphsBgRator");
                StartCoroutine("toAlphsBgRator", 0.5f);        
            }
        }
        else
        {
            // Each fade is stopped by name before restarting, so two coroutines never drive the
            // same alpha. Unity's string StopCoroutine only stops coroutines started by name.
            StopCoroutine("toAlphsBgRator");
            StartCoroutine("toAlphsBgRator", duration);

            StopCoroutine("toAlphsRator");
            StartCoroutine("toAlphsRator", duration);
        }


      
    }

    /// <summary>
    /// Uses unscaled time, so fades run even when Time.timeScale is 0. The timer is clamped on the
    /// last step so alpha lands exactly on the target. For example, from 1 to 0.7 over 0.3 seconds,
    /// the alpha after 0.15 seconds is 0.85.
    /// </summary>
    IEnumerator toAlphsRator(float duration)
    {
        float startValue = PopupPanel.alpha;

        float endValue = 0f;
        if (SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove)
        {
			endValue = 0.7f;
        }
        else
        {
			endValue = 1f;
        }

        var timer = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime;
            var isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;

            PopupPanel.alpha = Mathf.Lerp(startValue, endValue, t);
            
            if (isFinish)
            {
                break;
            }
            yield return null;
        }

        
    }

	/// <summary>
	/// Fades the background to 0 in invisible mode, or to BgInitAlphs otherwise, starting from its
	/// current alpha.
	/// </summary>
	IEnumerator toAlphsBgRator(float duration)
	{
        float startValue = BgSprite.alpha;

		float endValue = 0f;
        if (SocketMonoInstance<ChatManager>.Instance.IsInvisibleMove)
		{
			endValue = 0f;
		}
		else
		{
            endValue = BgInitAlphs;
        }

        var timer = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime;
            var isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;

            BgSprite.alpha = Mathf.Lerp(startValue, endValue, t);
            
            if (isFinish)
            {
                break;
            }
            yield return null;
        }

        
    }    

    /// <summary>
    /// Fades the background to 0 whatever the mode. It is started when the popup's exit move
    /// begins.
    /// </summary>
    IEnumerator toAlphaFinishRator(float duration)
    {
        float startValue = BgSprite.alpha;

        float endValue = 0f;

        var timer = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime;
            var isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;

            BgSprite.alpha = Mathf.Lerp(startValue, endValue, t);
            
            if (isFinish)
            {
                break;
            }
            yield return null;
        }

        
    }

    #endregion
    /// <summary>
    /// Count callback for the scroll: the size of the current tab's chat list.
    /// </summary>
    int getChatCount()
    {
        return SocketMonoInstance<ChatManager>.Instance.AllChatDic[SocketMonoInstance<ChatManager>.Instance.ChatTabType].Count;
    }

    /// <summary>
    /// Cell callback for the scroll: binds the cell at CellIndex to the chat at index in the
    /// current tab's list.
    /// </summary>
    void setChatCell(int CellIndex, int index)
    {
        ChannelChatList[CellIndex].TargetChat = SocketMonoInstance<ChatManager>.Instance.AllChatDic[SocketMonoInstance<ChatManager>.Instance.ChatTabType][index];
    }

    /// <summary>
    /// The first call builds the pooled cells from the prefab and registers the two callbacks.
    /// Later calls reuse them. The list is sorted before cells are notified, so they show the new
    /// order.
    /// </summary>
    public void setChatList(bool IsReposition = true)
    {
        // 채팅 셋팅

        if (!ChatScroll.IsInit)
        {
            GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Chat/Cell_Chat") as GameObject;
            ChannelChatList = ChatScroll.setUltimateScroll<Cell_Chat>(cell, getChatCount, setChatCell);
        }

        SortChat();

        ChatScroll.CallNotiAllCell();

        // Lists under 10 chats use ResetPosition. Longer lists use ResetPositionReverse.
        if(SocketMonoInstance<ChatManager>.Instance.AllChatDic[SocketMonoInstance<ChatManager>.Instance.ChatTabType].Count < 10)
        {
            ChatScroll.ScrollView.ResetPosition();
        }
        else
        {
            ChatScroll.ScrollView.ResetPositionReverse();
        }
    }

    void SortChat()
    {
        // Sorts the manager's list in place in descending ChetNo order, so index 0 holds the
        // highest number.
        SocketMonoInstance<ChatManager>.Instance.AllChatDic[SocketMonoInstance<ChatManager>.Instance.ChatTabType].Sort(
            delegate (Chat x, Chat y)
            {
                return y.ChetNo.CompareTo(x.ChetNo);
            }
        );

    }

    public void UpdatelChannelTitle(string strChannel)
    {
        // StrBuilder2 is emptied on read. The label becomes the localized prefix, a space, then
        // the channel name.
        ChannelLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", StringManager.Instance.getString("ChatChannel"), strChannel).ToString();
    }
    
    /// <summary>
    /// Starts the background fade to 0 over 0.3 seconds once the base exit movement has been
    /// triggered.
    /// </summary>
    protected virtual void onExitMoveEvent()
    {
        base.onExitMoveEvent();
        StopCoroutine("toAlphaFinishRator");
        StartCoroutine("toAlphaFinishRator", 0.3f);
        
    }
    
}
