/*
 * Drives the game's scripted tutorials: it decides whether a tutorial should start, plays its
 * steps one at a time and records nothing itself, since completion is read from the player's
 * TutorialData. CheckTutorial scans the table from ClientDataManager.getTutorialDicData, picks the
 * first tutorial whose stage key is cleared and not yet done, chooses a step order for the
 * trigger, and calls ExecuteTutorialStep. Each step shows a talk popup, a focus popup or a network
 * request, then advances an index, and the talk and network callbacks re-enter
 * ExecuteTutorialStep. State lives in four fields shared by all methods, and InitTutorial resets
 * every one of them.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable
/// <summary>
/// One shared instance is reached through SingleInstance&lt;TutorialManager&gt;.Instance, so the
/// tutorial in progress is global to the client.
/// </summary>
public class TutorialManager : SingleInstance<TutorialManager>
{
    #region enum
    //튜토리얼 내 (스테이지/로비)시작 트리거
    public enum TutorialStartTrigger
    {
        /// <summary>
        /// Doing means "continue what is running": it picks no step order, so _tutorialOrder stays
        /// as it was.
        /// </summary>
        Doing,//진행중인 튜토리얼
        WorldMapTrigger,
        ScenarioResultStart,
        StageResultStart,
        LobbyStart
    }

    //튜토리얼 종료트리거는 배틀결과에서만 적용
    //기존 임시저장 튜토리얼 예외 관련
    public enum TutorialExecuteBattleResult
    {
        /// <summary>
        /// CheckTutorial with isCheckBattleResult true starts only tutorials whose value is 0 here;
        /// Win and Lose tutorials are held back on that path.
        /// </summary>
        Always = 0,//아무때나
        Win = 1,// Win
        Lose = 2,// Lose
        /// <summary>
        /// All is the same value as Always (0), so a row marked All passes the same check.
        /// </summary>
        All = Always
    }

    //튜토리얼 번호
    public enum ENUM_TUTORIAL
    {
        /// <summary>
        /// The values equal TutorialInfoData.No, so IsRunningTutorial(ENUM_TUTORIAL) can compare
        /// them with the running tutorial's number.
        /// </summary>
        DRAGGING_CREATURE_INFO2 = 4,
        LONG_PRESS_INFO2 = 15,
    }

    /// <summary>
    /// Values are plain ints kept beside the tutorial numbers; nothing in this class reads this
    /// enum or TUTO_ENABLE_CONTENT.
    /// </summary>
    public enum ENUM_TUTORIAL_GUIDE
    {
        EQUIPMAKE = 5,
        EQUIP_UPGRADE = 13,
        EQUIP_EXTEND = 14,
    }

    public enum TUTO_ENABLE_CONTENT
    {
        UPGRADE = 2,
        REBIRTH = 3,
    }
    #endregion

    #region Info class
    /// <summary>
    /// One row of the tutorial table, turned into typed fields plus per-trigger step orders that
    /// are chosen by tutorial number.
    /// </summary>
    public class TutorialInfoData
    {
        public int No;//튜토리얼 번호
        /// <summary>
        /// Read by CheckTutorial as "chapter-step"; an empty value means no scenario limit.
        /// </summary>
        public string LimitScenario;//튜토리얼 발생 기준점
        /// <summary>
        /// The table key, "stage-clear" with two integers; IsAbleContent also shows its first part
        /// in a message.
        /// </summary>
        public string Key;
        public TutorialExecuteBattleResult BattleResultStatus;// 튜토리얼 발생 조건
        /// <summary>
        /// Sort field used by RecerseDisc_Tutorial; the step flow here does not read it.
        /// </summary>
        public int Order;
        /// <summary>
        /// Each array lists step numbers in play order; ExecuteTutorialStep reads them through
        /// _tutorialOrder by index, so a step missing from an array is skipped for that trigger.
        /// </summary>
        public int[] OrderStageTriggerArr;// Stage시작시점 order
        public int[] OrderLobbyTriggerArr;// Lobby시작시점 order
        public int[] OrderScenarioTriggerArr;// Scenraio시작시점 order
        public SimpleJSON.JSONNode TutorialTargetData;//스타트 조건 대상지점
        /// <summary>
        /// Key is the 1-based group number from focus_target, and the value is the widget list that
        /// ShowFocusPopup(groupNo, ...) highlights together.
        /// </summary>
        public Dictionary<int, List<ScenarioFocusInfo>> FocusTargetDic;//포커스 대상
        /// <summary>
        /// Despite the name, the comparison sorts ascending by Order: 3 before 7.
        /// </summary>
        public class RecerseDisc_Tutorial : System.Collections.IComparer, IComparer<TutorialInfoData>
        {
            public int Compare(TutorialInfoData value1, TutorialInfoData value2)
            {
                return value1.Order.CompareTo(value2.Order);
            }

            /// <summary>
            /// The non-generic form casts both arguments, so anything that is not a
            /// TutorialInfoData throws InvalidCastException.
            /// </summary>
            public int Compare(System.Object value1, System.Object value2)
            {
                return Compare((TutorialInfoData)value1, (TutorialInfoData)value2);
            }
        }

        /// <summary>
        /// Each cast requires the column to hold exactly that type; a missing or differently typed
        /// cell throws here and the row is not built.
        /// </summary>
        public TutorialInfoData(DataRow row)
        {
            No = (int)row["tutorial_no"];
            LimitScenario = (string)row["tutorial_limit_key"];
            Key = (string)row["tutorial_key"];
            TutorialTargetData = SimpleJSON.JSONNode.Parse((string)row["tutorial_target_data"]);
            Order = (int)row["tutorial_order"];
            int executeBattleResult = (int)row["tutorial_execute_battle_result"];
            // The int goes through its string form: 1 becomes Win and 2 becomes Lose, and 0
            // becomes Always, which is also All.
            BattleResultStatus = (TutorialExecuteBattleResult)System.Enum.Parse(typeof(TutorialExecuteBattleResult), executeBattleResult.ToString());

            FocusTargetDic = new Dictionary<int, List<ScenarioFocusInfo>>();
            // A null cell or an empty string leaves FocusTargetDic empty, and any ShowFocusPopup
            // call for this tutorial then finds no group.
            if (row["tutorial_focus_target"] != null)
            {
                string rawData = (string)row["tutorial_focus_target"];

                if (!string.IsNullOrEmpty(rawData))
                {
                    SimpleJSON.JSONNode focui = SimpleJSON.JSON.Parse(rawData);
                    // The expected shape is {"focus_target":[ group, group, ... ]}, where each
                    // group is an array of members and each member is [name, offset?, longTouch?].
                    focui = focui["focus_target"];

                    // Example: [[["btnA",10]],[["btnB",0,false],["btnC"]]] gives key 1 with
                    // (btnA,10,true), and key 2 with (btnB,0,false) and (btnC,0,true).
                    for (int index = 0; index < focui.Count; index++)
                    {
                        List<ScenarioFocusInfo> info = new List<ScenarioFocusInfo>();
                        SimpleJSON.JSONNode nodes = focui[index];
                        for (int memberIdx = 0; memberIdx < nodes.Count; memberIdx++)
                        {
                            string name = nodes[memberIdx][0].Value;
                            int offset = 0;
                            bool useLongTouch = true;
                            // Members can omit trailing fields: offset defaults to 0 and
                            // useLongTouch to true, so a one-item member still works.
                            if (nodes[memberIdx].Count > 1)
                            {
                                offset = nodes[memberIdx][1].AsInt;
                            }
                            if (nodes[memberIdx].Count > 2)
                            {
                                useLongTouch = nodes[memberIdx][2].AsBool;
                            }

                            ScenarioFocusInfo focuiTarget = new ScenarioFocusInfo(name, offset, useLongTouch);
                            info.Add(focuiTarget);
                        }
                        // Group numbers start at 1, which is the focusOrderNo that
                        // ExecuteTutorialStep passes; keys come from the loop index, so Add cannot
                        // see a duplicate.
                        FocusTargetDic.Add(index + 1, info);
                    }
                }

            }
            // order setting
            switch (No)
            {
                // Step orders are set by tutorial number, not read from the row. A number with no
                // case here leaves all three arrays null, so a start for it shows nothing. Stage
                // and lobby orders differ in which early steps they include: for tutorial 1 a
                // lobby start leaves out step 2.
                case 1://1965
                    OrderStageTriggerArr = new int[9] { 1, 2, 4, 5, 6, 7, 8, 9, 10 };
                    OrderLobbyTriggerArr = new int[8] { 1, 4, 5, 6, 7, 8, 9, 10 };
                    break;
                case 2://1966
                    OrderStageTriggerArr = new int[10] { 1, 2, 4, 5, 6, 7, 8, 9, 10, 11 };
                    OrderLobbyTriggerArr = new int[9] { 1, 4, 5, 6, 7, 8, 9, 10, 11 };
                    break;
                case 3://1967
                    OrderStageTriggerArr = new int[9] { 1, 2, 4, 5, 6, 7, 8, 9, 10 };
                    OrderLobbyTriggerArr = new int[8] { 1, 4, 5, 6, 7, 8, 9, 10 };
                    break;
                case 4://1968
                    OrderStageTriggerArr = new int[9] { 1, 2, 4, 5, 6, 7, 8, 9, 10 };
                    OrderLobbyTriggerArr = new int[8] { 1, 4, 5, 6, 7, 8, 9, 10 };
                    break;
                case 5://1969
                    OrderStageTriggerArr = new int[9] { 1, 2, 4, 5, 6, 7, 8, 9, 10 };
                    OrderLobbyTriggerArr = new int[8] { 1, 4, 5, 6, 7, 8, 9, 10 };
                    break;
                // Tutorial 6 has only a lobby order, so a stage or scenario start for it gives a
                // null _tutorialOrder and ExecuteTutorialStep returns without showing anything.
                case 6://1970 챕터 컨텐츠 해금
                    OrderLobbyTriggerArr = new int[14] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
                    break;
                case 7://1971
                    OrderStageTriggerArr = new int[8] { 1, 2, 4, 5, 6, 7, 8, 9 };
                    OrderLobbyTriggerArr = new int[7] { 1, 4, 5, 6, 7, 8, 9 };
                    break;
                case 8://1972
                    OrderStageTriggerArr = new int[11] { 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 12};
                    OrderLobbyTriggerArr = new int[10] { 1, 4, 5, 6, 7, 8, 9, 10, 11, 12};
                    break;
                // Tutorial 9 has a scenario order rather than a stage order; its lobby order
                // leaves out step 3 (focus group 1).
                case 9://1973
                    OrderScenarioTriggerArr = new int[7] { 1, 2, 3, 4, 5, 6, 7 };
                    OrderLobbyTriggerArr = new int[6] { 1, 2, 4, 5, 6, 7} ;
                    break;
                case 10://1974
                    OrderStageTriggerArr = new int[7] { 1, 2, 3, 5, 6, 7, 8 };
                    OrderLobbyTriggerArr = new int[6] { 1, 2, 5, 6, 7, 8 };
                    break;
                case 11://1975
                    OrderStageTriggerArr = new int[6] { 1, 2, 4, 5, 6, 7};
                    OrderLobbyTriggerArr = new int[5] { 1, 2, 5, 6, 7 };
                    break;
                case 12://2192
                    OrderStageTriggerArr = new int[8] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    OrderLobbyTriggerArr = new int[7] { 1, 2, 4, 5, 6, 7, 8 };
                    break;
            }
        }
    }
    #endregion

    #region param
    /// <summary>
    /// Typed overload that forwards the enum's tutorial number.
    /// </summary>
    public bool IsRunningTutorial(ENUM_TUTORIAL tutorial)
    {
        return IsRunningTutorial((int)tutorial);
    }

    /// <summary>
    /// checkValue 0 asks whether any tutorial is running. A non-zero value must also match the
    /// running tutorial's No, and ExecuteTutoData is read only after the running flag is found
    /// true.
    /// </summary>
    public bool IsRunningTutorial(int checkValue = 0)
    {
        return _isRunningTutorial && (checkValue == 0 || ExecuteTutoData.No == checkValue);
    }

    /// <summary>
    /// Read-only access to the running tutorial. It is null whenever none is running and is
    /// replaced by each successful CheckTutorial start.
    /// </summary>
    public TutorialManager.TutorialInfoData ExecuteTutoData
    {
        get
        {
            return _executeTutoData;
        }
    }

    /// <summary>
    /// An index into _tutorialOrder, not a step number. Example: for tutorial 1 started from the
    /// lobby, index 1 reads step 4.
    /// </summary>
    private int _executeStepNo;
    private TutorialManager.TutorialInfoData _executeTutoData;
    private bool _isRunningTutorial;
    /// <summary>
    /// Points at one of the current tutorial's Order…TriggerArr arrays. InitTutorial sets it back
    /// to null, which stops ExecuteTutorialStep.
    /// </summary>
    private int[] _tutorialOrder;
    #endregion

    #region overrides
    /// <summary>
    /// Starts idle, with no tutorial, no step and the running flag off.
    /// </summary>
    public TutorialManager()
        : base()
    {
        _executeStepNo = 0;
        _executeTutoData = null;
        _isRunningTutorial = false;
    }

    #endregion

    #region common
    //네트워크 요청에서 추가로 넘겨야 하는 data 확인하는 로직.
    //request url은 api/에서 뒷부분만
    public void CheckNetworkTutorialData(string strApi, ref Dictionary<string, string> datas)
    {
        // Adds the running tutorial's number as user_tutorial_no to the parameters of every API
        // call except game_user/user_status.php. Dictionary.Add throws if the caller has already
        // put that key in datas.
        switch (strApi)
        {
            case "game_user/user_status.php"://해당 경우는 설명서에도 패스
                break;
            default:

                if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(0))
                {
                    datas.Add("user_tutorial_no", _executeTutoData.No.ToString());
                }
                break;
        }
    }

    // trigger : 어느 단계에서부터 튜토리얼을 시작할것인가
    public bool CheckTutorial(string strKey = "", TutorialStartTrigger trigger = TutorialStartTrigger.Doing, bool isCheckBattleResult = true)
    {
        // A running scenario blocks tutorials entirely, even one already in progress; the caller
        // gets false and no step advances.
        if (MonoSingleInstance<ScenarioManager>.Instance.isRunningStatus)
        {
            // 시나리오 진행중이면 진행 차단
            return false;
        }

        // When a tutorial is running, each call plays exactly one more step and returns true, and
        // the key and trigger arguments are ignored.
        bool bIsStartTutorial = false;
        if (_isRunningTutorial)//진행중인게 있으면
        {
            bIsStartTutorial = true;
            ExecuteTutorialStep();
        }
        else
        {
            TutorialInfoData tutori = null;
            //해당 액션에 튜토리얼이 있는지 확인.
            if (SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(strKey, out tutori))
            {
                // If the requested key names a tutorial the player already finished, the method
                // gives up at once, even if another tutorial would qualify.
                if (MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.ContainsKey(tutori.No.ToString()))
                {
                    return false;
                }
            }

            // The scan below can replace strKey, so a requested key is only a fallback for the
            // case where no table entry qualifies.
            List<string> ltKeys = new List<string>(SingleInstance<ClientDataManager>.Instance.getTutorialDicData().Keys);
            Dictionary<string, string> dicTutorialData = MonoSingleInstance<AccountManager>.Instance.Player.TutorialData;

            // Entries are visited in the dictionary's own order, and the first one found that is
            // cleared and not completed ends the loop.
            for (int i = 0; i < ltKeys.Count; ++i)
            {
                string key = ltKeys[i];
                // Each key must be two integers joined by '-', such as "3-1", or int.Parse throws
                // and the check fails.
                string[] splitKey = key.Split('-');

                int iStage = int.Parse(splitKey[0]);
                int iClear = int.Parse(splitKey[1]);
                TutorialInfoData info = null;
                SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(key, out info);
                // Completion is looked up by tutorial number as a string in the player's
                // TutorialData, the same test IsAbleTutorial and IsAbleContent use.
                if (MonoSingleInstance<AccountManager>.Instance.IsClearStage(0, iStage, iClear) && !dicTutorialData.ContainsKey(info.No.ToString()))
                {
                    //key 검색은 해줬으니... limitScenario 체크
                    //2017.02.16 SRS_02_07 Tutorial_GAME_GUIDE 
                    if (!string.IsNullOrEmpty(info.LimitScenario))
                    {
                        // LimitScenario "3-2" splits into chapter 3 and step 2 and requires the
                        // player to be past that point.
                        int scenarioChapter = int.Parse(info.LimitScenario.Split('-')[0]);
                        int scenarioStep = int.Parse(info.LimitScenario.Split('-')[1]);
                        // Trace for "3-2": ScenarioNo 2 gives no key; ScenarioNo 3 with step 2 or
                        // lower gives no key; ScenarioNo 3 with step 3, or any ScenarioNo 4 or
                        // higher, picks this key.
                        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo >= scenarioChapter)
                        {
                            if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == scenarioChapter
                                && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep <= scenarioStep)
                            {
                                strKey = string.Empty;
                            }
                            else
                            {
                                strKey = key;
                            }
                        }
                        else
                        {
                            strKey = string.Empty;
                        }
                    }
                    else
                    {
                        strKey = key;
                    }


                    // The loop stops at the first qualifying entry even when the scenario limit
                    // cleared strKey, so a later entry is not tried on this call.
                    break;
                }
            }

            // An empty strKey, from the caller or from the scenario limit, means no tutorial
            // starts, and _executeTutoData is cleared below.
            if (!string.IsNullOrEmpty(strKey))
            {
                _executeTutoData = null;
                if (SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(strKey, out _executeTutoData))
                {
                    string strComplte = string.Empty;

                    // _executeTutoData is set by TryGetValue above, so a key missing from the
                    // table leaves it null and bIsStartTutorial false.
                    switch (_executeTutoData.No)
                    {
                        // Tutorial 9 starts without the completion check or the battle-result
                        // check.
                        case 9:
                            bIsStartTutorial = true;
                            break;
                        default:
                            if (MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.TryGetValue(_executeTutoData.No.ToString(), out strComplte))
                            {
                                break;
                            }
                            else
                            {
                                bIsStartTutorial = true;
                                // With the check on, only Always (or All) tutorials start here;
                                // Win and Lose ones need a call with isCheckBattleResult false.
                                if (isCheckBattleResult)
                                {
                                    if (_executeTutoData.BattleResultStatus != TutorialExecuteBattleResult.Always)
                                    {
                                        bIsStartTutorial = false;
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            if (bIsStartTutorial)
            {
                // Starting tutorial 6 empties the player's BuyBuffList before the first step is
                // shown.
                switch(_executeTutoData.No)
                {
                    case 6:
                        MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();
                        break;
                    default:
                        break;
                }

                // The trigger chooses which prebuilt order the steps follow; Doing and
                // WorldMapTrigger fall to default and leave _tutorialOrder unchanged.
                switch (trigger)
                {
                    case TutorialManager.TutorialStartTrigger.StageResultStart:
                        _tutorialOrder = _executeTutoData.OrderStageTriggerArr;
                        break;
                    case TutorialManager.TutorialStartTrigger.LobbyStart:
                        _tutorialOrder = _executeTutoData.OrderLobbyTriggerArr;
                        break;
                    case TutorialManager.TutorialStartTrigger.ScenarioResultStart:
                        _tutorialOrder = _executeTutoData.OrderScenarioTriggerArr;
                        break;
                    default:
                        break;
                }
                // The running flag is set before the first step so that callbacks from that step
                // find the tutorial active.
                _isRunningTutorial = true;
                _executeStepNo = 0;
                ExecuteTutorialStep();
            }
            else
            {
                // A failed start clears the data that TryGetValue may have filled, so
                // ExecuteTutoData stays null while idle.
                _executeTutoData = null;
            }
        }

        return bIsStartTutorial;
    }

    /// <summary>
    /// Closes the popup that holds the last talk ScenarioMaker and clears every tutorial field;
    /// CheckAutoInitTutorial and FinishTutorialInfo use it to stop a run.
    /// </summary>
    public void InitTutorial()
    {
        // The ScenarioMaker is removed through the PopupScript found among its parents, so the
        // whole popup closes and not just the component.
        if (_lastScenarioMaker != null)
        {
            PopupScript popScript = NGUITools.FindInParents<PopupScript>(_lastScenarioMaker.cachedTransform);

            SingleInstance<PopupManager>.Instance.removePopup(popScript, false);

            _lastScenarioMaker = null;
        }

        _isRunningTutorial = false;
        _executeStepNo = 0;
        _executeTutoData = null;
        _tutorialOrder = null;
    }

    /// <summary>
    /// Ends the current tutorial and then lets ScenarioManager check for a scenario with an empty
    /// key; the reset must come first.
    /// </summary>
    private void FinishTutorialInfo()
    {
        InitTutorial();

        // CheckTutorial refuses to run while ScenarioManager reports a running scenario, so a
        // scenario started here holds off new tutorials until it ends.
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
    }
    #endregion

    #region execute
    /// <summary>
    /// The talk popup from the latest talk step, which is closed before the next step and by
    /// InitTutorial.
    /// </summary>
    ScenarioMaker _lastScenarioMaker = null;
    /// <summary>
    /// Plays the step at the current index and advances the index. The talk and network callbacks
    /// both come back here. Focus steps pass no callback, so after them the next step waits for
    /// another call, such as CheckTutorial while a tutorial is running.
    /// </summary>
    private void ExecuteTutorialStep()
    {
        //튜토리얼은 앱의 특정 시점에서 불린다.
        //각 튜토리얼 단계마다 진행해야 하는 팝업들이 다름... 

        if (_tutorialOrder == null)
            return;

        // Once the index passes the end of the order, further calls do nothing, for example when
        // the final step does not call FinishTutorialInfo.
        if (_executeStepNo >= _tutorialOrder.Length)
            return;

        // Only one talk popup is kept open: any earlier one is closed before the new step shows
        // its popup.
        if (_lastScenarioMaker != null)
        {
            PopupScript popScript = NGUITools.FindInParents<PopupScript>(_lastScenarioMaker.cachedTransform);

            SingleInstance<PopupManager>.Instance.removePopup(popScript, false);

            _lastScenarioMaker = null;
        }

        // The index is turned into a step number, and the switches below act on the step number.
        int stepNo = _tutorialOrder[_executeStepNo];
        LogDatas(_executeTutoData.No, stepNo);

        // Steps come in three kinds: a ScenarioMaker talk whose callback is ExecuteTutorialStep, a
        // focus popup for one FocusTargetDic group, or a network request. The final step of most
        // tutorials calls FinishTutorialInfo.
        switch (_executeTutoData.No)
        {
            case 1://메인 메뉴에 대한 튜토리얼
                switch (stepNo)
                {
                    case 1://1965
                        // The three numbers go to SetTutorialTalk together with
                        // ExecuteTutorialStep as its callback, which lets the talk popup move the
                        // tutorial on.
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 1, 1, ExecuteTutorialStep);
                        break;
                    case 2://1965
                        // Step 2 highlights focus group 6, which only the stage order reaches,
                        // because the lobby order leaves this step out.
                        ShowFocusPopup(6, _executeTutoData);
                        break;
                    case 4://1965
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5://1965
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 6://1965
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 7://1965
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 8://1965
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 9:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 1, 2, ExecuteTutorialStep);
                        break;
                    case 10://1965
                        // FinishTutorialInfo resets the index to 0; the increment at the end still
                        // runs, but CheckTutorial sets the index to 0 again before any new run.
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 2://진형에 대한 튜토리얼
                switch (stepNo)
                {
                    case 1:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 2, 1, ExecuteTutorialStep);
                        break;
                    case 2://1966
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 4://1966
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5://1966
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 6:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 2, 2, ExecuteTutorialStep);
                        break;
                    case 7://1966
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 8:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 2, 3, ExecuteTutorialStep);
                        break;
                    case 9://1966
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 10:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 2, 4, ExecuteTutorialStep);
                        break;
                    case 11://1966
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 3://덱셋팅에 대한 튜토리얼
                switch (stepNo)
                {
                    case 1:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 3, 1, ExecuteTutorialStep);
                        break;
                    case 2://1967
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 4://1967
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5://1967
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 6://1967
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 7:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 3, 2, ExecuteTutorialStep);
                        break;
                    case 8://1967
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 9:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 3, 3, ExecuteTutorialStep);
                        break;
                    case 10://1967
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 4://보스강화에 대한 튜토리얼
                    switch (stepNo)
                    {
                        case 1:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(1, 4, 1, ExecuteTutorialStep);
                            break;
                        case 2://1968
                            ShowFocusPopup(4, _executeTutoData);
                            break;
                        case 4://1968
                            ShowFocusPopup(1, _executeTutoData);
                            break;
                        case 5:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(1, 4, 2, ExecuteTutorialStep);
                            break;
                        case 6://1968
                            ShowFocusPopup(2, _executeTutoData);
                            break;
                        case 7:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(1, 4, 3, ExecuteTutorialStep);
                            break;
                        case 8://1968
                            ShowFocusPopup(3, _executeTutoData);
                            break;
                        case 9:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(1, 4, 4, ExecuteTutorialStep);
                            break;
                        case 10://1968
                            FinishTutorialInfo();
                            break;
                    }
                    break;
            case 5://용사강화에 대한 튜토리얼
                switch (stepNo)
                {
                    case 1:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 5, 1, ExecuteTutorialStep);
                        break;
                    case 2://1969
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 4://1969
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 5, 2, ExecuteTutorialStep);
                        break;
                    case 6://1969
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 7:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 5, 3, ExecuteTutorialStep);
                        break;
                    case 8://1969
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 9:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 5, 4, ExecuteTutorialStep);
                        break;
                    case 10://1969
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 6://최초 챕터 던전 컨텐츠 해금에 대한 튜토리얼
                switch (stepNo)
                {
                    case 1://1970
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 2://1970
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 3:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 6, 1, ExecuteTutorialStep);
                        break;
                    case 4://1970
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 5://1970
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 6:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 6, 2, ExecuteTutorialStep);
                        break;
                    case 7://1970
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 8://1970
                        ShowFocusPopup(6, _executeTutoData);
                        break;
                    case 9://1970
                        ShowFocusPopup(7, _executeTutoData);
                        break;
                    case 10://1970
                        ShowFocusPopup(8, _executeTutoData);
                        break;
                    case 11://1970
                        ShowFocusPopup(9, _executeTutoData);
                        break;
                    case 12://1970
                        ShowFocusPopup(10, _executeTutoData);
                        break;
                    case 13://1970
                        ShowFocusPopup(11, _executeTutoData);
                        break;
                    case 14://1970
                        // The last lobby step of tutorial 6 shows nothing and does not finish;
                        // CheckAutoInitTutorial ends the run once the index reaches 13.
                        break;
                }
                break;
            case 12://보스강화에 대한 튜토리얼
                    switch (stepNo)
                    {
                        case 1:
                            // The request's response handler calls ExecuteTutorialStep, so the
                            // next step comes after the server replies and not from this call.
                            ResuestTutorialNetwork();
                            break;
                        case 2:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(2, 3, 1, ExecuteTutorialStep);
                            break;
                        case 3://2192
                            ShowFocusPopup(1, _executeTutoData);
                            break;
                        case 4://2192
                            ShowFocusPopup(2, _executeTutoData);
                            break;
                        case 5:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(2, 3, 2, ExecuteTutorialStep);
                            break;
                        case 6://2192
                            ShowFocusPopup(3, _executeTutoData);
                            break;
                        case 7:
                            _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                            _lastScenarioMaker.SetTutorialTalk(2, 3, 3, ExecuteTutorialStep);
                            break;
                        case 8:
                            FinishTutorialInfo();
                            break;
                    }
                    break;
            case 7:
                switch (stepNo)
                {
                    case 1:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 7, 1, ExecuteTutorialStep);
                        break;
                    case 2://1971
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 4://1971
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5://1971
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 6:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 7, 2, ExecuteTutorialStep);
                        break;
                    case 7:
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 8:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 7, 3, ExecuteTutorialStep);
                        break;
                    case 9:
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 8:
                switch (stepNo)
                {
                    case 1:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 8, 1, ExecuteTutorialStep);
                        break;
                    case 2://1972
                        ShowFocusPopup(6, _executeTutoData);
                        break;
                    case 4://1972
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 5:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 8, 2, ExecuteTutorialStep);
                        break;
                    case 6://1972
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 7://1972
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 8:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 8, 3, ExecuteTutorialStep);
                        break;
                    case 9://1972
                        ShowFocusPopup(4, _executeTutoData);
                        break;
                    case 10:
                        ShowFocusPopup(5, _executeTutoData);
                        break;
                    case 11:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 8, 4, ExecuteTutorialStep);
                        break;
                    case 12://1972
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 9:
                switch (stepNo)
                {
                    case 1:
                        ResuestTutorialNetwork();
                        break;
                    case 2:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 9, 1, ExecuteTutorialStep);
                        break;
                    case 3://1973
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 4://1973
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 5:
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 6:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 9, 2, ExecuteTutorialStep);
                        break;
                    case 7:
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 10:
                switch (stepNo)
                {
                    case 1:
                        ResuestTutorialNetwork();
                        break;
                    case 2:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 10, 1, ExecuteTutorialStep);
                        break;
                    case 3://1974
                        ShowFocusPopup(3, _executeTutoData);
                        break;
                    case 5:
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 6:
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 7:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 10, 2, ExecuteTutorialStep);
                        break;
                    case 8:
                        FinishTutorialInfo();
                        break;
                }
                break;
            case 11:
                switch (stepNo)
                {
                    case 1:
                        ResuestTutorialNetwork();
                        break;
                    case 2:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 1, 1, ExecuteTutorialStep);
                        break;
                    case 3://1975
                        ShowFocusPopup(2, _executeTutoData);
                        break;
                    case 5:
                        ShowFocusPopup(1, _executeTutoData);
                        break;
                    case 6:
                        _lastScenarioMaker = PopupInstance<ScenarioMaker>.Show();
                        _lastScenarioMaker.SetTutorialTalk(1, 1, 1, ExecuteTutorialStep);
                        break;
                    case 7:
                        FinishTutorialInfo();
                        break;
                }
                break;
        }
        // The increment comes after the step has run, including the steps that call back or
        // finish, so each call consumes exactly one order entry.
        _executeStepNo++;
    }

    /// <summary>
    /// Shows one focus group. The callback argument is passed to every highlighted object and is
    /// null at every call here.
    /// </summary>
    private void ShowFocusPopup(int focusOrderNo, TutorialInfoData tutoData, EventDelegate callback = null)
    {
        List<ScenarioFocusInfo> focusInfoList;
        // A group number missing from FocusTargetDic leaves focusInfoList null, and that null is
        // what ScenarioManager receives.
        tutoData.FocusTargetDic.TryGetValue(focusOrderNo, out focusInfoList);

        // Nothing is shown when ScenarioManager returns null, so the tutorial does not move on
        // from this step through this call.
        List<GameObject> forcusObjs = MonoSingleInstance<ScenarioManager>.Instance.getForcusTargetObj(focusInfoList, true);
        if (forcusObjs != null)
        {
            // The popup is fetched and filled with all objects before Show is called.
            Popup_ScenarioFocus popup = PopupInstance<Popup_ScenarioFocus>.Popup();
            for (int i = 0; i < forcusObjs.Count; i++)
            {
                popup.AddObjectForScenario(forcusObjs[i], callback, true, true);
            }
            PopupInstance<Popup_ScenarioFocus>.Show();
        }

    }

    /// <summary>
    /// Sends game_user/user_tutorial.php; the network, tutorial 9 to 12 step 1, advances only when
    /// its response comes back.
    /// </summary>
    private void ResuestTutorialNetwork()
    {
        System.Action<SimpleJSON.JSONNode> response = TutorialNetworkResponseDelegate;
        // The delegate continues the tutorial whatever the response holds, since
        // TutorialNetworkResponseDelegate ignores its data.
        SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_tutorial.php", null, response, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    private void TutorialNetworkResponseDelegate(SimpleJSON.JSONNode data)
    {
        ExecuteTutorialStep();
    }

    /// <summary>
    /// True only when strTutoKey is in the tutorial table and that tutorial's number is not in the
    /// player's completed TutorialData.
    /// </summary>
    private bool IsAbleTutorial(string strTutoKey)
    {
        bool result = false;
        TutorialInfoData info = null;
        if (SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(strTutoKey, out info))
        {
            if (!MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.ContainsKey(info.No.ToString()))
            {
                result = true;
            }
        }

        return result;
    }
    #endregion

    #region extension
    /// <summary>
    /// Tells whether the content tied to tutorialNo may be used, and with IsMessage true it plays a
    /// fail sound and explains why not.
    /// </summary>
    public bool IsAbleContent(int tutorialNo, bool IsMessage = true)
    {
        bool result = false;

        // Content is open while its own tutorial is running, so the tutorial can lead the player
        // into it before it is recorded as complete.
        if (_isRunningTutorial && _executeTutoData.No == tutorialNo)
        {
            result = true;
        }
        else
        {
            result = MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.ContainsKey(tutorialNo.ToString());
        }

        bool IsContentLimit = false;
        // For tutorials 7, 8, 10 and 11 the content is also open once ScenarioNo is above 1, and a
        // refusal for them uses the generic limit message.
        switch (tutorialNo)
        {
            case 7:
            case 8:
            case 10:
            case 11:
                IsContentLimit = true;
                if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo > 1)
                {
                    result = true;
                }
                break;
        }

        // Nothing is shown when access is granted or when IsMessage is false, and the result is
        // returned either way.
        if (false == result && IsMessage)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_popup_in_fail", true, 1f);
            if (IsContentLimit)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ContentLimitCommentTest"));
            }
            else
            {
                //로컬 데이터에 해당 값을 들고 있진 않음... 어떻게 처리할것인가.
                List<TutorialManager.TutorialInfoData> infoList = new List<TutorialInfoData>(SingleInstance<ClientDataManager>.Instance.getTutorialDicData().Values);
                // The table is keyed by stage key, so finding a tutorial by number needs a search
                // over all values; a number with no row shows no message.
                TutorialInfoData data = infoList.Find(target => target.No == tutorialNo);

                if (data != null)
                {
                    // A key of "5-3" fills the format with "5" and "5-3".
                    string[] splitKey = data.Key.Split('-');
                    string str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ContentLimitComment"), splitKey[0], data.Key).ToString();
                    PopupInstance<Popup_Message>.Show().setMessage(str);
                }
            }
        }

        return result;
    }

    private void LogDatas(int tutoNo, int orderNo)
    {
        switch (tutoNo)
        {
            case 1:
                //메뉴에 대한 튜토리얼 끝
                if (orderNo == 8)
                {

                }
                break;
            case 3:
                if (orderNo == 9)
                {

                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only tutorial 6 is reset here, once the index is 13, which means order entries up to step 13
    /// (focus group 11) have run; any other tutorial or step leaves the run as it is.
    /// </summary>
    public void CheckAutoInitTutorial()
    {
        bool IsInitTutorial = false;
        if (_isRunningTutorial)
        {
            switch(_executeTutoData.No)
            {
                case 6:
                    if(_executeStepNo == 13)
                    {
                        IsInitTutorial = true;
                        InitTutorial();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}
