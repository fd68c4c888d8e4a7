/*
 * Holds the client's guild state in one shared instance. It turns server JSON into GuildData, User
 * and GuildMemberData objects, keeps guild lists, the lobby master and close-vote info, and shows
 * popups for error and status codes. GetGuildNewDataList and GetGuildDataList both parse through
 * GetGuildParseDataList and then flag the guilds the player has asked to join. CheckGuildJson and
 * ResponseGuildJson share the close-date field. ExitGuildScene and GuildLobbyDataUpdate act only
 * when GuildLobbyScene is the focused scene, and they rely on GuildLobbySceneObj.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GuildManager : SingleInstance<GuildManager>{

    //해체투표 용
    public bool                         IsGuildCloseVote = false;
    public string                       GuildCloseText;
    public string                       GuildCloseDate;

    /// <summary>
    /// Filled by GetGuildNewDataList. Stays null when the response has no "guild_request_list" key.
    /// </summary>
    public List<GuildData>              GuildNew_UserRequestedGuildList;   //길드생성 신청 or 길드가입 요청 한 길드 리스트
    public List<GuildData>              GuildNew_AllGuildList;             //모든 길드 리스트
    private GuildData                   _PlayerGuildData = null;            // 바른길드 정보
    private UserGuild                   _PlayerUserData = null;              //현재 로그인한 유저의 정보
    /// <summary>
    /// Class-change code saved when the notice arrives outside the lobby. Zero means nothing is
    /// pending, and ResponseGuildJson resets it to zero before it decides.
    /// </summary>
    public int                          UserGuildClassChange = 0;           //길드클래스 변경
    public Cell_GuildList               Cell_GuildListArea = null;          //길드리스트 area scroll
    public Cell_GuildInfo               Cell_GuildInfoArea = null;          //길드인포 area scroll
    public Area_GuildShowInfo           AreaGuildShowInfo = null;           //길드 개인 및 전체 전적 정보
    /// <summary>
    /// ExitGuildScene clears this when it pops the lobby, so GuildLobbyDataUpdate stops sending
    /// requests for that object.
    /// </summary>
    public GuildLobbyObj                GuildLobbySceneObj = null;          //현재 path의 길드 오브젝트
    //길드나토전
    private List<int>                   _GreatBattleLastAttackSquad = null;
    private List<List<User>>            _GuildGreatBattleTotalUsersList = null;

    //길드생성시 튜토리얼 문구 출력
    public bool                         _GuildCreateUser = false;

    /// <summary>
    /// Set only by SetGuildLobbyMasterUser, and kept across calls whose JSON has no master entry.
    /// </summary>
    private User _GuildLobbyMasterUser = null;

    /// <summary>
    /// Created empty on first read. Later reads return the same list.
    /// </summary>
    public List<int> GreatBattleLastAttackSquad{
        get{
            if(null == _GreatBattleLastAttackSquad){
                _GreatBattleLastAttackSquad = new List<int>();
            }
            return _GreatBattleLastAttackSquad;
        }
    }

    /// <summary>
    /// Created empty on first read. setGuildGreatBattleUsers adds to this same list.
    /// </summary>
    public List<List<User>> GuildGreatBattleTotalUsersList{
        get{
            if(null == _GuildGreatBattleTotalUsersList){
                _GuildGreatBattleTotalUsersList = new List<List<User>>();
            }
            return _GuildGreatBattleTotalUsersList;
        }
    }

    //자신이 소속되어있는 길드 정보 가져오기 (로그인에 사용하지 않기에 로그인 후 설정)
    public GuildData PlayerGuildData{
        get{
            if(null == _PlayerGuildData){
                // Built once from the account player's guild data on first access. Later reads
                // return the cached object, so assignments such as the master user stay on it.
                _PlayerGuildData = new GuildData(MonoSingleInstance<AccountManager>.Instance.Player.GuildData);
            }
            return _PlayerGuildData;
        }
    }

    //길드 지역 설정
    public void SetGuildRegion(UILabel regionLabel, string regionMain, string regionSub)
    {
        // The label reads "main sub", with each region code turned into its display string. The
        // label is then coloured gray and its GameObject is turned off.
        regionLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", StringManager.Instance.getGuildRegionString(regionMain), StringManager.Instance.getGuildRegionString(regionSub)).ToString();
        regionLabel.color = Color.gray;
        regionLabel.cachedGameObject.SetActive(false);
    }

    public bool IsGuildCreateUserStatus{
        get{
            // Read-once flag. After SetGuildCreateUser, the first read returns true and any later
            // read returns false until the flag is set again.
            bool state = _GuildCreateUser;
            _GuildCreateUser = false;
            return state;            
        }
    }

    public User GuildLobbyMasterUser{
        get{
            return _GuildLobbyMasterUser;
        }
    }

    public void SetGuildCreateUser(){
        _GuildCreateUser = true;
    }

    //guild info
    public GuildData GetGuildData(JSONNode json){
        GuildData tdata = null;
        // Returns null when the response has no "guild" entry.
        JSONNode tempJson = json["guild"];
        if (tempJson != null){
            Guild guild = new Guild();
            guild.setJsonData(tempJson);
            tdata = new GuildData(guild);
        }
       return tdata; 
    }

    /**
     * guild_top 길드 유저정보
     */
    public List<GuildMemberData> GetGuildMemberDataList(JSONNode json){
        List<GuildMemberData> memberList = new List<GuildMemberData>();        
        JSONNode tempJson = json["guild_top"];
        for (int i = 0; i < tempJson.Count; i++) {
            User user = new User();
            user.setJsonData(tempJson[i]);
            // The rank is the position in the array plus one, so the first "guild_top" entry
            // becomes rank 1.
            GuildMemberData data = new GuildMemberData(user, i + 1);
            memberList.Add(data);
        }       
        return memberList;
    }

    //길드신청후 요청정보 최신화
    public List<GuildData> GetGuildNewDataList(JSONNode json)
    {
        // Both lists are kept in the public fields, and the returned list is the same object as
        // GuildNew_AllGuildList.
        GuildNew_UserRequestedGuildList = GetGuildParseDataList(json, "guild_request_list", "guild_request_master_user_list");
        GuildNew_AllGuildList = GetGuildParseDataList(json, "guild_list", "guild_master_user_list");
        //유저가 신청하고 있는길드 체크 및 신청했다면 요청중으로 상태 전환.
        if (GuildNew_UserRequestedGuildList != null)
        {
            for (int i = 0; i < GuildNew_UserRequestedGuildList.Count; i++)
            {
                // Matches by guild number. Example: requested guild 7 with all guilds 3, 7 and 9
                // flags guild 7 in the full list.
                GuildData tGuildData = GuildNew_AllGuildList.Find((GuildData target) =>
                {
                    return target.GuildInfo.No == GuildNew_UserRequestedGuildList[i].GuildInfo.No;
                });

                if (tGuildData != null)
                    tGuildData.IsRequestJoinStatus = true;

                // The requested entry is flagged too, even when no guild in the full list matches
                // it.
                GuildNew_UserRequestedGuildList[i].IsRequestJoinStatus = true;             
            }
        }

        return GuildNew_AllGuildList;
    }

    /**
     * guild_request_list 내가 요청하고 있는 길드 리스트
     * guild_list 길드 전체 리스트
     */
    public List<GuildData> GetGuildDataList(JSONNode json){

        
        // Same matching as GetGuildNewDataList, but the lists stay local, the fields are left
        // alone and requested entries are not flagged.
        List<GuildData> UserRequestedGuildList = GetGuildParseDataList(json,"guild_request_list","guild_request_master_user_list");
        List<GuildData> dataList = GetGuildParseDataList(json,"guild_list","guild_master_user_list");
        //유저가 신청하고 있는길드 체크
        if (UserRequestedGuildList != null) {
            for (int i = 0; i < UserRequestedGuildList.Count; i++) {
                GuildData tGuildData = dataList.Find((GuildData target) => {
                    return target.GuildInfo.No == UserRequestedGuildList[i].GuildInfo.No;
                });

                if (tGuildData != null)
                    tGuildData.IsRequestJoinStatus = true;
            }
        }

        return dataList; 
    }

    //데이터를 길드 리스트 코드로 파싱.
    List<GuildData> GetGuildParseDataList(JSONNode json, string guildJson, string masterJson)
    {
        List<GuildData> list = null;
        JSONNode tempJson = json[guildJson]; //길드리스트
        JSONNode masterUserJson = json[masterJson]; //매니저(유저)
        // Master users keyed by User.No. Dictionary.Add throws if two users in the response share
        // a number.
        Dictionary<int, User> masterUserDic = new Dictionary<int, User> ();
      
        if (masterUserJson != null) {
            for (int i = 0; i < masterUserJson.Count; i++) {
                User user = new User();
                user.setJsonData(masterUserJson[i]);
                masterUserDic.Add(user.No, user);
            }
        }
        // Returns null when the guild key is missing, and an empty list when the key is present
        // but holds no entries.
        if (tempJson != null){
            list = new List<GuildData>();
            for (int i = 0; i < tempJson.Count; i++){
                Guild guild = new Guild();                
                guild.setJsonData(tempJson[i]);
                GuildData data = new GuildData(guild);
                User user = null;
                // A guild whose MasterNo has no matching user keeps the master user its
                // constructor gave it.
                if(masterUserDic.TryGetValue(data.GuildInfo.MasterNo, out user))
                {
                    data.GuildMasterUser = user;
                }
                
                list.Add(data);              
            }
        }
       
        return list;

    }

    //길드정보 로비의 매니저 유저 정보
    public void SetGuildLobbyMasterUser(JSONNode json) {
        JSONNode guildMasterUserJson = json["guild_master_user"];
        // If "guild_master_user" is missing, the earlier master stays in place, and that value
        // (possibly null) is still copied onto PlayerGuildData.
        if (guildMasterUserJson != null){
            _GuildLobbyMasterUser = new User();
            _GuildLobbyMasterUser.setJsonData(guildMasterUserJson);
        }
        SingleInstance<GuildManager>.Instance.PlayerGuildData.GuildMasterUser = _GuildLobbyMasterUser;
    }

    public void SetGuildMemberCount(UILabel label, int count)
    {
        // The count is shown with a colour tag against a fixed 30.
        label.text = CommonNew.StrBuilder2.AppendFormat("[FFF001]{0}[-]/{1}", count, 30).ToString();
    }

    //길드신청 실패시 메세지 출력 및 화면 갱신 여부
    public bool ResponseGuildRequestData(JSONNode json){
        bool IsUpDateAction = false;
        // Returns true only when there is no "error" key. Any error returns false, and codes not
        // listed below show no popup.
        if (json["error"] != null){

            switch ((string)json["error"]){
                case "guild_drop":
                    //길드가 해체되었습니다.
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(StringManager.Instance.getString("GuildDrop"), null, null, null, StringManager.Instance.getString("ConFirm"));
                    break;
                case "guild_already_request":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(StringManager.Instance.getString("GuildAlreadyRequest"), null, null, null, StringManager.Instance.getString("ConFirm"));
                    //이미 신청중인 길드입니다.
                    break;
                case "guild_requested_max":
                    //해당 길드에 신청이 최대수를 초과했습니다.
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(StringManager.Instance.getString("GuildRequestedMax"), null, null, null, StringManager.Instance.getString("ConFirm"));
                    break;
                case "user_request_max":
                    //유저가 요청할수있는길드 5건을 초과하였습니다
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(StringManager.Instance.getString("GuildUserRequestMax"), null, null, null, StringManager.Instance.getString("ConFirm"));
                    break;
                case "guild_already_join":
                    //이미 가입되어있는 길드입니다
                    System.Action HideAction = GuildNewHide;
                    PopupInstance<Popup_Message>.Show().setPopupCencel(StringManager.Instance.getString("GuildAlreadyJoin"), HideAction, null);
                    
                    break;
            }
        }
        else{
            IsUpDateAction = true;
        }
        return IsUpDateAction;
    }


    void GuildNewHide(){

        PopupInstance<Popup_GuildNew>.Hide();
    }

    public void ExitGuildScene() {
        // Does nothing unless the lobby is the focused scene. The object reference is cleared
        // before the scene is popped.
        if (Scene.FocusScene.SceneName.CompareTo("GuildLobbyScene") == 0) {
            //추방 당하는 경우.
            GuildLobbySceneObj = null;
            Scene.PopScene();
        }
    }

    public void GuildLobbyDataUpdate(){
        // Asks for fresh guild info only when the lobby object exists, its scene is focused and
        // its GameObject is active.
        if (GuildLobbySceneObj != null && Scene.FocusSceneName.CompareTo("GuildLobbyScene") == 0 && GuildLobbySceneObj.cachedGameObject.activeInHierarchy) {
            Dictionary<string, string> objParam = new Dictionary<string, string>();
            System.Action<JSONNode> action = GuildLobbySceneObj.responseGuildInfo;
            // Sends no parameters. The response goes straight to the lobby's responseGuildInfo.
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", objParam, action, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
        }
    }

    public void SetUserLevelData(UILabel levelLabel, int level, UISprite levelMark = null){
        // Only the label text is set, for example "Lv.12" for level 12.
        levelLabel.text = CommonNew.StrBuilder2.AppendFormat("Lv.{0}", level).ToString();
    }

    //길드 강퇴및 클래스 변경 체크 항목
    public void CheckGuildJson(JSONNode data) {
        IsGuildCloseVote = false;
        GuildCloseText = string.Empty;
        GuildCloseDate = string.Empty;
        if (data["guild_closed_vote"] != null){            
           IsGuildCloseVote = true;
           // The close text comes from the node's ToString, while the date is read with a string
           // cast.
           GuildCloseText = data["guild_closed_vote"].ToString();           
       }

         if (data["guild_closed_date"] != null){            
             GuildCloseDate = (string)data["guild_closed_date"];            
         }
    }
    //길드 바로해체, 해체에대한 정보(time)갱신 
    public bool ResponseGuildJson(JSONNode data) {
        bool IsNoDataProduce = true;
        // The close date is only overwritten here, never cleared when the key is missing.
        if (data["guild_closed_date"] != null){         
            GuildCloseDate = (string)data["guild_closed_date"];
        }
        // Returns false only in this branch. Because of the else-if, a class change in the same
        // response is ignored.
        if (data["compulsion_drop"] != null) {
            //game_guild/guild_info 정보로 판단.compulsion_drop 0이면 정상 1이면 강퇴 처리
            IsNoDataProduce = false;
            JSONNode compulsion_drop = data["compulsion_drop"];
            // "compulsion_drop" is read as an array: element 0 is the kind as an int and element 1
            // is the name.
            int compulsion_dropKind = compulsion_drop[0].AsInt;
            string compulsion_dropName = (string)compulsion_drop[1]; 
            PopupInstance<Popup_GuildBanNoti>.Show().SetGuildBanNoti(compulsion_dropKind, compulsion_dropName);
        } else if (data["guild_class_change"] != null) {
            UserGuildClassChange = 0;
            if (Scene.FocusScene.SceneName.CompareTo("GuildLobbyScene") == 0) {
                // In the lobby the notice shows at once, and the code picks the string key by
                // value. For example "2" gives key GuildClassChange2, and UserGuildClassChange
                // stays 0.
                string strresult = StringManager.Instance.getString(CommonNew.StrBuilder2.AppendFormat("GuildClassChange{0}", int.Parse((string)data["guild_class_change"])).ToString());
                PopupInstance<Popup_Message>.Show().setPopupConfirm(strresult, null, null, null, null);
            }
            else
            {
                // Outside the lobby the code is only stored for later.
                UserGuildClassChange = data["guild_class_change"].AsInt;
            }
        }
        return IsNoDataProduce;
    }

    public void setGuildGreatBattleUsers(JSONNode json){
        // Same lazy creation as the GuildGreatBattleTotalUsersList property.
        if(null == _GuildGreatBattleTotalUsersList){
            _GuildGreatBattleTotalUsersList = new List<List<User>>();
        }

        JSONNode tempJson = json["user_nantoo"];
        JSONNode tempJson2 = tempJson["battle_list"];

        // Adds the "user_nantoo" battle list first and the "target_nantoo" battle list second. The
        // list is never cleared here, so each call adds two more entries.
        List<User> tempUserList = new List<User>();
        for(int i=0;i<tempJson2.Count;++i) {

            User user = new User();
            user.setJsonData(tempJson2[i]);
            tempUserList.Add(user);
        }
        _GuildGreatBattleTotalUsersList.Add(tempUserList);

        tempUserList = new List<User>();
        tempJson = json["target_nantoo"];
        tempJson2 = tempJson["battle_list"];
        for(int i=0;i<tempJson2.Count;++i){
            User user = new User();
            user.setJsonData(tempJson2[i]);
            tempUserList.Add(user);
        }
        _GuildGreatBattleTotalUsersList.Add(tempUserList);
    }
}
