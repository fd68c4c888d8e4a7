/*
 * Runs the chat client on a Socket.IO connection and keeps two capped histories of chat entries,
 * one for the channel tab and one for the guild tab. InitData picks the server address and, on its
 * first run only, registers one handler for every server event and builds the tab lists. Connect
 * reloads the saved toggles and the player's nick and number, which the "open" event then sends in
 * a join request. Incoming messages are split, timestamped, trimmed and stored, after which the
 * open chat popup is refreshed and any registered notification banners are updated. A disconnect
 * closes the socket and polls reachability once a second until it can reconnect.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System;
using System.Text;
using System.Globalization;

namespace SocketIO {
    public class ChatManager : SocketMonoInstance<ChatManager>{
        /// <summary>
        /// Cap on stored entries per tab; CheckMsgData trims a tab before adding so it ends at this
        /// size when the new entry fits under it.
        /// </summary>
        const int MAX_CELL_COUNT = 50;
        bool _isConnectIng = false;
        /// <summary>
        /// Running counter handed to every Chat created; each line chunk of a split message takes
        /// its own value.
        /// </summary>
        int _cellOrder = 0;
        bool _isInitData = false;
        string _playerNick;
        string _playerNo;
        string _lastChannel;
        ChatTabType _chatTabType = ChatTabType.Channel;
        bool _isInvisibleMove = false;
        List<ChatNoti> _chatNotiList;
        public int ChatFastTextCount;
        public float ChatFastTextStartTime;
        public bool ChatFastPreventStatus;
        bool _chatNotiDBStatus;
        bool _chatSystemDBStatus;
        public Popup_Chat PopupChat;

        /// <summary>
        /// Histories keyed by tab; created in InitData, so ClearChatDatas and CheckMsgData need
        /// InitData to have run first.
        /// </summary>
        Dictionary<ChatTabType, List<Chat>> _allChatDic;
        public ChatManager()
        {
            ChatFastPreventStatus = false;
            this._chatNotiList = new List<ChatNoti>();
        }

        #region Instance

        #region Property
        public bool ChatNotiDBStatus
        {
            get{ return this._chatNotiDBStatus; }
            // Writes the saved setting only when the value actually changes, so assigning the same
            // value does no storage work.
            set{
                if (value != _chatNotiDBStatus)
                {
                    _chatNotiDBStatus = value;
                    if (this.ChatNotiDBStatus)
                    {
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatNotiStatus", "on");
                    }
                    else
                    {
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatNotiStatus", "off");
                    }
                }
            }

        }
        public bool ChatSystemDBStatus
        {
            get { return this._chatSystemDBStatus; }
            // Same pattern as ChatNotiDBStatus, but for the flag that lets system messages through
            // in ResponseSocketData.
            set
            {
                if (value != _chatSystemDBStatus)
                {
                    _chatSystemDBStatus = value;
                    if (this._chatSystemDBStatus)
                    {
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatSystemStatus", "on");
                    }
                    else
                    {
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatSystemStatus", "off");
                    }
                }
            }
        }
        public List<ChatNoti> ChatNotiList{
            get{ return this._chatNotiList; }
        }

        public bool IsInvisibleMove
        {
            get{ return this._isInvisibleMove; }
            set{ _isInvisibleMove = value; }
        }

        public bool IsConnectIng{
            get{ return _isConnectIng;}
            // The setter also turns the popup's input collider off while a connection or request
            // is pending; the fields are sometimes assigned directly, which skips this toggle.
            set{ 
                _isConnectIng = value; 
                if(PopupChat != null) PopupChat.InputTextCol.enabled = !_isConnectIng;
            }
        }

        public string LastChannel{
            get{ return _lastChannel; }
        }

        public ChatTabType ChatTabType
        {
            get{ return this._chatTabType; }
            set{
                _chatTabType = value;
            }
        }

        public Dictionary<ChatTabType, List<Chat>> AllChatDic{
            get{ return _allChatDic; }
        }

        #endregion

        #region Unity

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }

        #endregion
        #endregion

        #region Public

        /// <summary>
        /// Refuses to open the chat popup without network reachability and shows a confirm message
        /// instead.
        /// </summary>
        public static void Show(){
            if(Application.internetReachability == NetworkReachability.NotReachable) {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("MessageNotConnect"), null, null,
                    SingleInstance<StringManager>.Instance.getString("Confirm"), null);
                return;
            }

            PopupInstance<Popup_Chat>.Show();
        }

        public void Hide(){
            // Hides only when the popup exists and is active in the hierarchy.
            if(PopupChat != null && PopupChat.cachedGameObject.activeInHierarchy){
                PopupInstance<Popup_Chat>.Hide();
            }
        }

        /// <summary>
        /// Loads both toggles from saved client data; a missing or empty value counts as "on", any
        /// other text as "off". The backing fields are written directly so the property setters do
        /// not save the values straight back.
        /// </summary>
        public void UpdateButtonStatusData()
        {
            string testData = SingleInstance<ClientDataManager>.Instance.getUserClientData("ChatNotiStatus");
            if (string.IsNullOrEmpty(testData) || testData.CompareTo("on") == 0) _chatNotiDBStatus = true;
            else _chatNotiDBStatus = false;

            string testData2 = SingleInstance<ClientDataManager>.Instance.getUserClientData("ChatSystemStatus");
            if (string.IsNullOrEmpty(testData2) || testData2.CompareTo("on") == 0) _chatSystemDBStatus = true;
            else _chatSystemDBStatus = false;
        }

        #endregion


        #region Socket

        protected override void InitData()
        {
            base.InitData();

            // The URL is chosen by build type and then server type; a combination with no matching
            // case keeps the previous url.
            switch(SingleInstance<GameManager>.Instance.DevelopType) {
                case GameManager.ENUM_GAME_DEVELOP_TYPE.SERVER_DEV:
                case GameManager.ENUM_GAME_DEVELOP_TYPE.BALANCE_DEV: {
                    switch(SingleInstance<GameManager>.Instance.ServerType) {
                        case GameManager.ENUM_SERVER_TYPE.ERASHED: {
                                this.url = "ws://dev.chat.example:20090/socket.io/?EIO=4&transport=websocket";
                                break;
                            }
                        case GameManager.ENUM_SERVER_TYPE.GRASHED: {
                                this.url = "ws://dev.chat.example:20090/socket.io/?EIO=4&transport=websocket";
                                break;
                            }
                    }
                    break;
                }
                case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE: {
                    switch(SingleInstance<GameManager>.Instance.ServerType) {
                        case GameManager.ENUM_SERVER_TYPE.ERASHED: {
                                this.url = "wss://chat.example/socket.io/?EIO=4&transport=websocket";
                                break;
                            }
                        case GameManager.ENUM_SERVER_TYPE.GRASHED: {
                                this.url = "wss://chat.example/socket.io/?EIO=4&transport=websocket";
                                break;
                            }
                    }
                    break;
                }
            }

            // 접속할 서버 주소 설정 (GAME_SERVER_URL)
            string serverUrl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if(!string.IsNullOrEmpty(serverUrl))
                this.url = serverUrl.Replace("http://", "ws://") + "socket.io/?EIO=4&transport=websocket";

            // Handlers and tab lists are set up once; later calls only recompute the URL, so
            // events are not registered twice and stored history survives.
            if(_isInitData == false){
                _isInitData = true;

                this.reconnectDelay = 5;
                this.ackExpirationTime = 1800f;
                this.pingInterval = 25f;
                this.pingTimeout = 60f;

                On("open",   this.ResponseSocketData);
                On("join",   this.ResponseSocketData);
                On("close",  this.ResponseSocketData);
                On("msg",    this.ResponseSocketData);
                On("channel",    this.ResponseSocketData);
                On("disconnect", this.ResponseSocketData);
                On("guild_msg", this.ResponseSocketData);
                On("guild_no", this.ResponseSocketData);
                On("guild_null", this.ResponseSocketData);
                On("guild", this.ResponseSocketData);

                this._allChatDic = new Dictionary<ChatTabType, List<Chat>>();
                this._allChatDic.Add(ChatTabType.Channel, new List<Chat>());
                this._allChatDic.Add(ChatTabType.Guild, new List<Chat>());
            }
        }

        public void ClearChatDatas()
        {
            this._allChatDic[ChatTabType.Channel].Clear();
            this._allChatDic[ChatTabType.Guild].Clear();
        }

        public void InitUserData()
        {
            this._playerNick = MonoSingleInstance<AccountManager>.Instance.Player.NickName;
            this._playerNo = MonoSingleInstance<AccountManager>.Instance.Player.No.ToString();
        }

        /// <summary>
        /// Sends a request and marks the client as waiting; the next server event clears the flag.
        /// </summary>
        public void SetEmit(string key, Dictionary<string, string> dataDic){
            this.Emit(key, new JSONObject(dataDic));
            this._isConnectIng = true;
        }

        /// <summary>
        /// The saved toggles and the player's nick and number are refreshed before connecting
        /// because the "open" handler sends them in the join request.
        /// </summary>
        public override void Connect()
        {
            UpdateButtonStatusData();
            InitUserData();
            if (this.IsConnected == false){
                base.Connect();
                this._isConnectIng = true;
            }else this.ChatTabType = this.ChatTabType;
        }

        public override void Close()
        {
            base.Close();

            this._isConnectIng = false;
        }

        void ResponseSocketData(SocketIOEvent receveData = null){
            // Any server event ends the waiting state, whichever event it is.
            this._isConnectIng = false;

            JSONObject data = receveData.data;

            switch (receveData.name)
            {
                case "open":
                    {
                        //소켓에 붙었어요. 닉네임이랑 no 를 가지고 조인 요청 합니다. 

                        Dictionary<string, string> sendDic = new Dictionary<string, string>();
                        sendDic["user_no"] = this._playerNo;
                        sendDic["user_nick"] = this._playerNick;

                        this.Emit("join", new JSONObject(sendDic));

                    }
                    break;
                case "close":
                    break;


                case "disconnect":
                    {
                        //접속해제 예상치 못하게 접속이 해제 될때 오는 메지지
                        //서버 에러, 네트워크 에러등등등

                        this.Close();

                        // Stopping by name first keeps a single reconnect poller running if
                        // several disconnects arrive; nothing is started when the object is
                        // inactive.
                        if (cachedGameObject.activeSelf)
                        {
                            this.StopCoroutine("DisconnectCheck");
                            this.StartCoroutine("DisconnectCheck");
                        }
                    }
                    break;

                case "join":
                    {
                        // A successful join always switches back to the channel tab before
                        // applying the channel it was given.
                        this.ChatTabType = ChatTabType.Channel;
                        //접속에 성공하면 오는 부분, 배당된 채널이 넘어 온다.
                        this.SetChangeChannel(receveData.data["channel"].str);
                    }
                    break;

                case "msg":
                    {
                        string jsonChannel = null;

                        if (data["channel"] != null && !data["channel"].IsNull)
                            jsonChannel = data["channel"].str;

                        // System messages are dropped here when the system toggle is off; the
                        // early return also skips the popup refresh and the last-channel update.
                        int msgType = (int)data["type"].n;
                        if (msgType == (int)ChatType.SystemMessage && ChatSystemDBStatus == false)
                            return;
                        // The numeric type is formatted as text and parsed back as ChatType.
                        // Enum.Parse accepts a numeric string, so a number with no named member
                        // still yields a value and reaches the default branch.
                        ChatType chatType = (ChatType)(int)Enum.Parse(typeof(ChatType), CommonNew.StrBuilder2.AppendFormat("{0}", msgType).ToString());
                        // Only user talk is split into lines; other types go through without line
                        // splitting.
                        switch (chatType){                                                                                                          
                            case ChatType.UserTalk: CheckMsgData(chatType,ChatTabType.Channel, data, true); break;
                            default: CheckMsgData(chatType, ChatTabType.Channel, data, false); break;
                        }

                        if (PopupChat != null) PopupChat.setChatList(true);

                        // The channel named in the message becomes the last channel, so a later
                        // join to the same channel keeps this history.
                        if (string.IsNullOrEmpty(jsonChannel) == false)
                            _lastChannel = jsonChannel;

                        break;
                    }

                case "channel":
                    {
                        //채널 변경 결과 알림
                        PopupInstance<Popup_Prevent>.Hide();

                        // A null channel means the change was refused, and the player sees a
                        // failure popup instead.
                        if (!data["channel"].IsNull)
                            SetChangeChannel(data["channel"].str);
                        else
                        {
                            Popup_Confirm popup_Confirm = PopupInstance<Popup_Confirm>.Show();
                            popup_Confirm.setPopupConfirm(null, Color.white, SingleInstance<StringManager>.Instance.getString("ChannelChangeFailed"),
                                SingleInstance<StringManager>.Instance.getString("Confirm"));
                        }
                    }
                    break;      

                case "guild_no":
                    break;

                // The player is out of the guild: the guild state is dropped, guild history
                // cleared and the popup updated.
                case "guild_null":
                    {
                        //길드 팅김
                        MonoSingleInstance<AccountManager>.Instance.Player.GuildDrop();
                        this.AllChatDic[ChatTabType.Guild].Clear();

                        if (PopupChat != null)
                        {
                            PopupChat.UpdateGuildNullLabel();
                            PopupChat.setChatList(true);
                        }
                    }
                    break;

                case "guild_msg":
                    {
                        string jsonChannel = null;

                        if (data["channel"] != null && !data["channel"].IsNull)
                            jsonChannel = data["channel"].str;

                        int msgType = (int)data["type"].n;
                        if (msgType == (int)ChatType.SystemMessage && ChatSystemDBStatus == false)
                            return;
                        ChatType chatType = (ChatType)(int)Enum.Parse(typeof(ChatType), CommonNew.StrBuilder2.AppendFormat("{0}", msgType).ToString());
                        switch (chatType)
                        {
                            case ChatType.UserTalk: CheckMsgData(chatType, ChatTabType.Guild, data, true); break;
                            default: CheckMsgData(chatType, ChatTabType.Guild, data, false); break;
                        }

                        if (PopupChat != null) PopupChat.setChatList(true);

                        if (string.IsNullOrEmpty(jsonChannel) == false)
                            _lastChannel = jsonChannel;

                        break;
                    }


                case "guild":
                    break;
            }
        }

        /// <summary>
        /// Cuts the text into 40-character pieces, the last one holding the remainder. For 95
        /// characters this gives 40, 40 and 15; for exactly 80 it gives two pieces of 40; an empty
        /// string gives one empty piece. strMsg must not be null, since its Length is read.
        /// </summary>
        List<string> CheckLineCheck(string strMsg)
        {
            List<string> returnStrs = new List<string>();
            int currentPos = 0;
            int LineCheckPos= 40;
            
            while (true)
            {
                bool breakStatus = false;
                int getpos = currentPos + LineCheckPos;
                if (getpos >= strMsg.Length)
                {
                    // Past the end, the length becomes whatever is left from currentPos, and this
                    // piece is the last one.
                    getpos = strMsg.Length - currentPos;
                    breakStatus = true;
                }
                else getpos = LineCheckPos;
                string subStr = strMsg.Substring(currentPos, getpos);
                returnStrs.Add(subStr);
                currentPos += LineCheckPos;
                if (breakStatus) break;
            }

            return returnStrs;
        }

        // 최신 순으로 정렬해 (Popup_Chat 과 같은 순서) 앞의 keepCount 개만 남긴다
        void KeepNewest(List<Chat> chatList, int keepCount)
        {
            // Descending comparison on ChetNo puts the highest number first, so RemoveRange drops
            // the lowest-numbered entries past keepCount.
            chatList.Sort((x, y) => y.ChetNo.CompareTo(x.ChetNo));
            chatList.RemoveRange(keepCount, chatList.Count - keepCount);
        }

        /// <summary>
        /// Stores one incoming message in the tab's list and then pushes a one-line preview to the
        /// notification banners. nickname is the sender's nick, read from inside "msg" for system
        /// messages and from the top level otherwise, and is used only to skip the player's own
        /// messages.
        /// </summary>
        void CheckMsgData(ChatType msgType, ChatTabType TabType, JSONObject msgData, bool isLineCheck = true)
        {
            string nickname = string.Empty;

            switch (msgType)
            {
                case ChatType.SystemMessage: nickname = msgData["msg"]["user_nick"].str; break;
                default: { if (msgData["user_nick"].IsNull == false) nickname = msgData["user_nick"].str; } break;
            }

            string msg = msgData["msg"].str;
            string noti = string.Empty;
            if (isLineCheck)
            {
                List<string> Msgs = CheckLineCheck(msg);
                string key = string.Empty;
                if (Msgs.Count > 1)
                {
                    // Room is made for every chunk first. With 49 stored and 3 chunks, 52 exceeds
                    // 50, so 47 are kept and the list ends at 50. Math.Max stops a negative count
                    // when the message alone has more than 50 chunks; then everything is removed.
                    if (_allChatDic[TabType].Count + Msgs.Count > MAX_CELL_COUNT)
                    {
                        KeepNewest(_allChatDic[TabType], Math.Max(0, MAX_CELL_COUNT - Msgs.Count));
                    }

                    for ( int i =0; i < Msgs.Count; i++)
                    {
                        string strMsg = Msgs[i];
                        // Only the last chunk gets the time stamp, so a split message shows its
                        // time once, at the end.
                        if (i == Msgs.Count - 1)
                        {
                            strMsg = AddTime(strMsg);
                        }

                        // The last argument is the chunk's 1-based position; unsplit messages pass
                        // 0.
                        Chat newChat = new Chat(msgType, msgData, strMsg, this._cellOrder++, i + 1);
                        key = newChat.ChatUserTalkData.strTalkerNick;

                        _allChatDic[TabType].Add(newChat);
                    }
                }
                else
                {
                    // At 50 stored, 49 are kept, so adding the single entry brings the tab back to
                    // 50.
                    if (_allChatDic[TabType].Count >= MAX_CELL_COUNT)
                    {
                        KeepNewest(_allChatDic[TabType], MAX_CELL_COUNT - 1);
                    }
                    Chat newChat = new Chat(msgType, msgData, AddTime(Msgs[0]), this._cellOrder++, 0);
                    key = newChat.ChatUserTalkData.strTalkerNick;

                    _allChatDic[TabType].Add(newChat);
                }

                // The preview uses the talker nick from the last created Chat and only the first
                // chunk of text.
                noti = CommonNew.StrBuilder2.AppendFormat("{0} : {1}", key, Msgs[0]).ToString();
            }
            else
            {
                if (_allChatDic[TabType].Count >= MAX_CELL_COUNT)
                {
                    KeepNewest(_allChatDic[TabType], MAX_CELL_COUNT - 1);
                }
                // Non-talk messages get empty text here; their preview comes from the Chat's
                // system message data instead.
                Chat newChat = new Chat(msgType, msgData, string.Empty, this._cellOrder++, 0);
                _allChatDic[TabType].Add(newChat);
                noti = newChat.ChatSystemMessageData.strMsg;
            }

            // Banners are shown only when notifications are on and the chat popup is not visible.
            bool notiCheck = ChatNotiDBStatus;
            
            if (ChatNotiDBStatus)
            {
                if (PopupChat != null)
                {
                    if (PopupChat.cachedGameObject.activeInHierarchy) notiCheck = false;
                }
            }

            // Messages whose sender nick equals the player's nick never raise a banner; an empty
            // preview is not pushed.
            if (notiCheck && nickname.CompareTo(this._playerNick) != 0){
                var notiList = SocketMonoInstance<ChatManager>.Instance.ChatNotiList;
                for (int i = 0; i < notiList.Count; i++)
                {
                    if (string.IsNullOrEmpty(noti) == false) {
                        notiList[i].SetChatNotiText(noti);
                    }
                }
            }
        }

        /// <summary>
        /// Polls reachability once a second and calls Connect once, then exits; while offline it
        /// loops without end.
        /// </summary>
        IEnumerator DisconnectCheck()
        {
            while (true)
            {
                yield return new WaitForSeconds(1.0f);

                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Connect();
                    break;
                }
            }
        }

        /// <summary>
        /// History is cleared only on an actual channel change. With last channel "3", a join to
        /// "3" keeps the list; a join to "5" clears it and records "5". The popup title is
        /// refreshed either way.
        /// </summary>
        void SetChangeChannel(string toChannel)
        {
            bool isCreate = false;
            if ((string.IsNullOrEmpty(_lastChannel) == true) || (this._lastChannel.CompareTo(toChannel) != 0))
            {
                isCreate = true;
            }

            if (isCreate)
            {
                this._allChatDic[ChatTabType.Channel].Clear();
                this._lastChannel = toChannel;
            }

            if (this.PopupChat != null)
            {
                this.PopupChat.UpdatelChannelTitle(_lastChannel);
                PopupChat.setChatList(true);
            }
        }

        #endregion
        /// <summary>
        /// Appends the local time as zero-padded hours and minutes inside subscript and colour
        /// tags, for example "[09:05]" at 9:05.
        /// </summary>
        string AddTime(string addText)
        {
            DateTime now = DateTime.Now;

            return  CommonNew.StrBuilder2.AppendFormat("{0} [sub][D5D5D5]{1}[-][/sub]", addText, string.Format("[{0:d2}:{1:d2}]", now.Hour, now.Minute)).ToString();
        }




        /// <summary>
        /// Returns the input as a double-quoted literal with C-style escapes. The buffer starts at
        /// length plus the two quotes. input must not be null.
        /// </summary>
        public static string ToLiteral(string input)
        {
            var theStringBuilder = new StringBuilder(input.Length + 2);
            theStringBuilder.Append("\"");
            IEnumerator enumerator = input.GetEnumerator();
            while (enumerator.MoveNext())
            {
                char theChar = (char)enumerator.Current;
                UnicodeCategory theUnicode = char.GetUnicodeCategory(theChar);
                switch (theChar)
                {
                    case '\'':
                        theStringBuilder.Append(@"\'");
                        break;
                    case '\"':
                        theStringBuilder.Append("\\\"");
                        break;
                    case '\\':
                        theStringBuilder.Append(@"\\");
                        break;
                    case '\0':
                        theStringBuilder.Append(@"\0");
                        break;
                    case '\a':
                        theStringBuilder.Append(@"\a");
                        break;
                    case '\b':
                        theStringBuilder.Append(@"\b");
                        break;
                    case '\f':
                        theStringBuilder.Append(@"\f");
                        break;
                    case '\n':
                        theStringBuilder.Append(@"\n");
                        break;
                    case '\r':
                        theStringBuilder.Append(@"\r");
                        break;
                    case '\t':
                        theStringBuilder.Append(@"\t");
                        break;
                    case '\v':
                        theStringBuilder.Append(@"\v");
                        break;
                    default:
                        // Escape control characters only.
                        if (theUnicode != UnicodeCategory.Control)
                        {
                            theStringBuilder.Append(theChar);
                        }
                        else
                        {
                            theStringBuilder.Append(@"\u");
                            theStringBuilder.Append(((ushort)theChar).ToString("x4"));
                        }
                        break;
                }
            }
            theStringBuilder.Append("\"");

            return theStringBuilder.ToString();
        }

        /// <summary>
        /// Loads the banner prefab from Resources, attaches it under parent, places it at locatePos
        /// and sets its sorting order. This method does not add it to ChatNotiList.
        /// </summary>
        public void ReadyChatNoti(GameObject parent, Vector3 locatePos, int panelOrder = 999)
        {
            var originNotiObj = Resources.Load("Prefabs/UI/Popup/Popup_Chat/ChatNoti") as GameObject;
            var notiObj = NGUITools.AddChild(parent, originNotiObj).GetComponent<ChatNoti>();
            notiObj.cachedTransform.localPosition = locatePos;
            notiObj.NotiSortingOrder(panelOrder);
        }

    }
}
