/*
 * Loads scenario step definitions from the local INFO_SCENARIO table into memory, then decides
 * when the current step may run and plays it. Callers such as CheckScenario or CheckExecute pass a
 * scene name or key to CheckAbleScenario, which gates on scene, player level, tutorial completion,
 * battle result and stage. CheckScenarioInfo then marks the step running, stores the exit callback
 * and starts playback, either through a per-step character event or directly. Talk text appears in
 * a ScenarioMaker popup whose completion calls FinishStepScenario; that method copies the step
 * into lastExecuteScenario, advances the cursor unless the step highlights views, and hands off to
 * one follow-up. executeScenario and lastExecuteScenario are shared with the network hook that
 * adds scenario_no to outgoing requests, and initDatas must run before any lookup because
 * ScenarioDic is only created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class ScenarioManager : MonoSingleInstance<ScenarioManager>
{
    public ScenarioCharacterEvent scenarioCharacterEvent;
    /// <summary>
    /// Coroutine waiting to play the current step; CheckScenarioRator starts it once, clears it,
    /// and always prefers it over scenarioNextRator.
    /// </summary>
    IEnumerator scenarioPlayRator;
    /// <summary>
    /// Fallback coroutine that CheckScenarioRator starts only when no play coroutine is pending;
    /// PlayScenarioStep passes null for it.
    /// </summary>
    IEnumerator scenarioNextRator;
    /// <summary>
    /// Set when a step starts running, then invoked and cleared once in FinishStepScenario; when it
    /// is null, finishing falls through to the scene-specific follow-up instead.
    /// </summary>
    System.Action ExitCallback;

    /// <summary>
    /// Maps a scenario number to its level gate and step table; it is built in initDatas and stays
    /// null until that runs.
    /// </summary>
    Dictionary<int, ScenarioInfo> ScenarioDic;

    public ScenarioMaker lastExecuteMaker;
    /// <summary>
    /// The step currently being checked or run. Its scenarioNo and scenarioStepNo act as the cursor
    /// that IncreaseStep advances and CheckExecute seeds from the account.
    /// </summary>
    public ExecuteScenarioInfo executeScenario;
    /// <summary>
    /// Snapshot of the most recently finished step, refreshed by UpdateLastExecuteInfo.
    /// CheckNetworkScenarioData clears its stepInfo once that step's data has been attached to a
    /// request.
    /// </summary>
    public ExecuteScenarioInfo lastExecuteScenario;

    private bool isFirstScenario = false;

    /// <summary>
    /// Targets resolved from the last finished step's focus_target list; they are kept after the
    /// focus popup is filled.
    /// </summary>
    private List<GameObject> FocusObj = null;

    GameObject preventPopupObj = null;

    /// <summary>
    /// Set from a step's isContinueInfo. It stays unchanged when a step gives no value, so it
    /// carries over from one step to the next.
    /// </summary>
    bool isContinueStatus = false;

    public bool isRunningStatus
    {
        // True while a step is playing, or while the most recent isContinueInfo flag was true;
        // CheckScenario uses this to refuse only-check queries.
        get
        {
            bool result = false;
            if (executeScenario.isRunning || isContinueStatus)
            {
                result = true;
            }
            return result;
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Rebuilds the scenario table and replaces executeScenario with a fresh instance, so calling
    /// it again drops any cursor in progress. Each INFO_SCENARIO row supplies a scenario number, a
    /// required player level and scenario_condition, which is a JSON array with one object per
    /// step.
    /// </summary>
    public void initDatas()
    {
        isFirstScenario = true;

        ScenarioDic = new Dictionary<int, ScenarioInfo>();

        executeScenario = new ExecuteScenarioInfo();

        DataTable table = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_SCENARIO").ToString());
        // A null or empty result leaves ScenarioDic empty, so every later lookup returns null and
        // no step can run.
        if (table != null && table.Rows.Count > 0)
        {
            for (int rowCount = 0; rowCount < table.Rows.Count; rowCount++)
            {
                DataRow row = table.Rows[rowCount];
                ScenarioInfo addensScenarioInfo = new ScenarioInfo();
                addensScenarioInfo.no = (int)row["scenario_no"];
                addensScenarioInfo.level = (int)row["scenario_level"];
                addensScenarioInfo.stepDic = new Dictionary<int, ScenarioStepInfo>();

                // Each element of the parsed array is one step. Its keys are optional, and any key
                // missing from the node falls back to the default given below.
                JSONNode stepNodes = JSON.Parse((string)row["scenario_condition"]);
                for (int conditionCount = 0; conditionCount < stepNodes.AsArray.Count; conditionCount++)
                {
                    ScenarioStepInfo addStepInfo = new ScenarioStepInfo();
                    JSONNode node = stepNodes[conditionCount];

                    // A missing step number defaults to 0, so two unnumbered steps in one scenario
                    // collide on the Add at the end of the loop.
                    if (node["step"] != null)
                    {
                        addStepInfo.stepNo = node["step"].AsInt;
                    }
                    else
                    {
                        addStepInfo.stepNo = 0;
                    }

                    if (node["scene"] != null)
                    {
                        addStepInfo.scene = (string)node["scene"];
                    }
                    else
                    {
                        addStepInfo.scene = string.Empty;
                    }

                    if (node["type"] != null)
                    {
                        addStepInfo.type = (string)node["type"];
                    }
                    else
                    {
                        // A step without a type counts as a talk step, and talk is the only type
                        // that CheckAbleScenario assigns battle callbacks to.
                        addStepInfo.type = "talk";
                    }
                    if (node["condition"] != null)
                    {
                        addStepInfo.condition = (string)node["condition"];
                    }
                    else
                    {
                        addStepInfo.condition = string.Empty;
                    }

                    if (node["stage"] != null)
                    {
                        addStepInfo.stage = (string)node["stage"];
                    }
                    else
                    {
                        addStepInfo.stage = string.Empty;
                    }

                    // Each focus_target entry is an array of a key, an optional index and an
                    // optional manager flag. For example, ["k", 2] gives index 2 with the flag
                    // defaulting to true, and ["k"] gives index 0.
                    if (node["focus_target"] != null)
                    {
                        JSONNode target = node["focus_target"];
                        for (int i = 0; i < target.Count; i++)
                        {
                            string key = target[i][0].Value;
                            int index = 0;
                            bool isManagerAdd = true;
                            if (target[i].Count > 1)
                            {
                                index = target[i][1].AsInt;
                            }
                            if (target[i].Count > 2)
                            {
                                isManagerAdd = target[i][2].AsBool;
                            }
                            ScenarioFocusInfo info = new ScenarioFocusInfo(key, index, isManagerAdd);
                            addStepInfo.focus_target.Add(info);
                        }
                    }

                    // focus_view entries use the same array layout as focus_target, but their
                    // objects are highlighted in place instead of being collected into the focus
                    // popup.
                    if (node["focus_view"] != null)
                    {
                        JSONNode target = node["focus_view"];
                        for (int i = 0; i < target.Count; i++)
                        {
                            string key = target[i][0].Value;
                            int index = 0;
                            bool isManagerAdd = true;
                            if (target[i].Count > 1)
                            {
                                index = target[i][1].AsInt;
                            }
                            if (target[i].Count > 2)
                            {
                                isManagerAdd = target[i][2].AsBool;
                            }
                            ScenarioFocusInfo info = new ScenarioFocusInfo(key, index, isManagerAdd);
                            addStepInfo.focus_view.Add(info);
                        }
                    }

                    // A network step makes CheckScenario ask the server before the step plays;
                    // CheckScenarioInfo clears this flag in memory once the step starts.
                    if (node["network"] != null)
                    {
                        addStepInfo.network = node["network"].AsBool;
                    }
                    else
                    {
                        addStepInfo.network = false;
                    }

                    if (node["talk"] != null)
                    {
                        addStepInfo.talk = (string)node["talk"];
                    }
                    else
                    {
                        addStepInfo.talk = string.Empty;
                    }

                    if (node["talk_delay"] != null)
                    {
                        addStepInfo.talk_delay = node["talk_delay"].AsFloat;
                    }
                    else
                    {
                        addStepInfo.talk_delay = 0.0f;
                    }

                    if (node["save_point"] != null)
                    {
                        // save_point is stored as two comma-joined integers, so [3, 2] becomes
                        // "3,2"; this class only ever tests whether it is empty.
                        addStepInfo.save_point = CommonNew.StrBuilder.AppendFormat("{0},{1}", node["save_point"][0].AsInt, node["save_point"][1].AsInt).ToString();
                    }
                    else
                    {
                        addStepInfo.save_point = string.Empty;
                    }

                    if (node["remove_save_point"] != null)
                    {
                        // When true, UpdateLastExecuteInfo blanks this step's save_point after the
                        // step finishes, which stops the network hook from sending it.
                        addStepInfo.remove_save_point = node["remove_save_point"].AsBool;
                    }
                    else
                    {
                        addStepInfo.remove_save_point = false;
                    }

                    if (node["server_data"] != null)
                    {
                        addStepInfo.server_data = node["server_data"].AsBool;
                    }
                    else
                    {
                        addStepInfo.server_data = false;
                    }

                    if (node["stage_info"] != null)
                    {
                        addStepInfo.stage_info = (string)node["stage_info"];
                    }
                    else
                    {
                        addStepInfo.stage_info = string.Empty;
                    }

                    if (node["execute_key"] != null)
                    {
                        addStepInfo.execute_key = (string)node["execute_key"];
                    }
                    else
                    {
                        addStepInfo.execute_key = string.Empty;
                    }

                    if (node["execute_tutorial"] != null)
                    {
                        addStepInfo.execute_tutorial = (string)node["execute_tutorial"];
                    }
                    else
                    {
                        addStepInfo.execute_tutorial = string.Empty;
                    }

                    if (node["tutorial_limit"] != null)
                    {
                        addStepInfo.tutorial_limit = (string)node["tutorial_limit"];
                    }
                    else
                    {
                        addStepInfo.tutorial_limit = string.Empty;
                    }

                    if (node["execute_battle_result"] != null)
                    {
                        // A value of 0 ignores the battle outcome, 1 requires a win and 2 requires
                        // a loss; CheckAbleScenario checks this only in PlayGameScene.
                        addStepInfo.execute_battle_result = node["execute_battle_result"].AsInt;
                    }
                    else
                    {
                        addStepInfo.execute_battle_result = 0;
                    }

                    if (node["isContinueInfo"] != null)
                    {
                        addStepInfo.isContinueInfo = (string)node["isContinueInfo"];
                    }
                    else
                    {
                        addStepInfo.isContinueInfo = string.Empty;
                    }

                    if (node["prevent_pass"] != null)
                    {
                        addStepInfo.preventPass = node["prevent_pass"].AsBool;
                    }
                    else
                    {
                        addStepInfo.preventPass = false;
                    }
                    // Dictionary.Add throws on a repeated step number, and the Add below throws on
                    // a repeated scenario number, so the table must keep both unique.
                    addensScenarioInfo.stepDic.Add(addStepInfo.stepNo, addStepInfo);
                }
                ScenarioDic.Add(addensScenarioInfo.no, addensScenarioInfo);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown scenario number instead of throwing.
    /// </summary>
    ScenarioInfo GetScenarioInfo(int scenarioNo)
    {
        ScenarioInfo targetinfo = null;
        ScenarioDic.TryGetValue(scenarioNo, out targetinfo);
        return targetinfo;
    }

    /// <summary>
    /// Returns null when either the scenario or the step is missing. The returned object is the
    /// shared instance held in ScenarioDic, so changes made to it persist for later lookups.
    /// </summary>
    ScenarioStepInfo GetScenarioStepInfo(int scenarioNo, int stepNo)
    {
        ScenarioInfo targetinfo = GetScenarioInfo(scenarioNo);
        if (targetinfo != null)
        {
            ScenarioStepInfo stepInfo = null;
            if (targetinfo.stepDic.TryGetValue(stepNo, out stepInfo))
            {
                return stepInfo;
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares the focused scene name without regard to case.
    /// </summary>
    bool IsEqualSceneName(string checkName)
    {

        if (Scene.FocusSceneName.ToLower().CompareTo(checkName.ToLower()) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether a battle_stage request must carry the player's scenario number. The player's
    /// saved step qualifies when it targets the current battle stage, or has no stage, and it has a
    /// save point or server_data. The last executed step qualifies under the same stage rule, but
    /// only through server_data.
    /// </summary>
    bool CheckNextBattleStageScenario()
    {
        // The player's level must reach the scenario's level; otherwise no step of that scenario
        // counts.
        int checklevel = AccountManager.Instance.Player.Level.Value;
        ScenarioInfo insertInfo = GetScenarioInfo(AccountManager.Instance.Player.ScenarioNo);

        if (insertInfo == null || checklevel < insertInfo.level)
        {
            return false;
        }

        //다음 상태
        bool checkNextInfo = false;
        bool lastSceneSaveData = false;

        ScenarioStepInfo resultdata = GetScenarioStepInfo(AccountManager.Instance.Player.ScenarioNo, AccountManager.Instance.Player.ScenarioStep);
        if (resultdata != null)
        {
            bool isEmptySavePoint = string.IsNullOrEmpty(resultdata.save_point);

            if (!string.IsNullOrEmpty(resultdata.stage))
            {
                // Stage is written as big-sub, so "3-2" matches BigStageNo 3 and SubStageNo 2; the
                // value needs both parts.
                string[] stageSplitList = resultdata.stage.Split('-');

                if (int.Parse(stageSplitList[0]) == SingleInstance<BattleStageManager>.Instance.BigStageNo
                    && int.Parse(stageSplitList[1]) == SingleInstance<BattleStageManager>.Instance.SubStageNo)
                {
                    checkNextInfo = true;
                }

                if (checkNextInfo && resultdata != null)
                {
                    //세이브 정보가 있거나, 네트워크로 데이터를 설정하는 경우
                    if (!isEmptySavePoint || resultdata.server_data)
                    {
                        checkNextInfo = true;
                    }
                    else
                    {
                        checkNextInfo = false;
                    }
                }
            }
            else if (resultdata != null)
            {
                //세이브 정보가 있거나, 네트워크로 데이터를 설정하는 경우
                if (!isEmptySavePoint || resultdata.server_data)
                {
                    checkNextInfo = true;
                }
            }
        }
        //다음 상태

        ScenarioStepInfo lastSceneData = GetScenarioStepInfo(ScenarioManager.Instance.lastExecuteScenario.scenarioNo, ScenarioManager.Instance.lastExecuteScenario.scenarioStepNo);
        if (lastSceneData != null)
        {
            // Applies the same test to the last executed step, except that a save point alone does
            // not qualify it.
            bool isEmptySavePoint = string.IsNullOrEmpty(lastSceneData.save_point);

            if (!string.IsNullOrEmpty(lastSceneData.stage))
            {
                string[] stageSplitList = lastSceneData.stage.Split('-');

                if (int.Parse(stageSplitList[0]) == SingleInstance<BattleStageManager>.Instance.BigStageNo
                    && int.Parse(stageSplitList[1]) == SingleInstance<BattleStageManager>.Instance.SubStageNo)
                {
                    lastSceneSaveData = true;
                }

                if (lastSceneSaveData && lastSceneData != null)
                {
                    if (lastSceneData.server_data)
                    {
                        lastSceneSaveData = true;
                    }
                    else
                    {
                        lastSceneSaveData = false;
                    }
                }
            }
            else if (lastSceneData != null)
            {
                if (lastSceneData.server_data)
                {
                    lastSceneSaveData = true;
                }
            }
        }

        if (checkNextInfo || lastSceneSaveData)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hook run on the parameters of an outgoing request, keyed by API path. It may replace
    /// scenario_no in datas so that scenario progress travels with the request. The scenario_update
    /// and user_status paths are left untouched.
    /// </summary>
    public void CheckNetworkScenarioData(string strApi, ref Dictionary<string, string> datas)
    {
        switch (strApi)
        {
            case "game_scenario/scenario_update.php":
                break;

            case "game_user/user_status.php":
                break;

            case "game_battle/battle_stage.php":

                // A battle stage request carries the player's scenario number when
                // CheckNextBattleStageScenario agrees. Clearing lastExecuteScenario.stepInfo
                // afterwards keeps the default branch from sending it again.
                if (ScenarioManager.Instance.CheckNextBattleStageScenario())
                {
                    // The existing key is removed first because Dictionary.Add throws when the key
                    // is already present.
                    if (datas.ContainsKey("scenario_no"))
                    {
                        datas.Remove("scenario_no");
                    }
                    UnityEngine.Debug.Log("AccountManager.Instance.Player.ScenarioNo = " + AccountManager.Instance.Player.ScenarioNo);

                    datas.Add("scenario_no", AccountManager.Instance.Player.ScenarioNo.ToString());
                    lastExecuteScenario.stepInfo = null;
                }

                break;

            // Any other API attaches the last finished scenario number when that step saved
            // progress or needs server data, and only while a current step is also loaded.
            // Clearing stepInfo afterwards makes this a one-time attachment.
            default:

                //인게임의 경우 processAPI를 호출하게 될 경우 체크
                if (lastExecuteScenario.stepInfo != null && executeScenario.stepInfo != null)
                {
                    //마지막 실행된 내용을 체크해야함. 강제로 저장 후 단계를 여는 경우에는 동기화가 안맞음
                    if (!string.IsNullOrEmpty(lastExecuteScenario.stepInfo.save_point) || lastExecuteScenario.stepInfo.server_data)
                    {
                        // Removed before adding for the same reason as in the battle_stage branch.
                        if (datas.ContainsKey("scenario_no"))
                        {
                            datas.Remove("scenario_no");
                        }

                        datas.Add("scenario_no", lastExecuteScenario.scenarioNo.ToString());
                        lastExecuteScenario.stepInfo = null;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Checks whether a given step may run now and picks the callback to fire after it. The step is
    /// able only if the scene is not IntroScene, no step is running (when isRunningCheck is set),
    /// the player meets the scenario level, any tutorial_limit tutorial is done, and the scene or
    /// battle condition matches. A missing step leaves checkScene false, so it is never able.
    /// </summary>
    CheckAbleScenarioValue CheckAbleScenario(string strCondition, int scenarioNo, int stepNo, bool isRunningCheck, System.Action eventCallBack = null, bool isOnlyCheck = false)
    {
        CheckAbleScenarioValue retValue = new CheckAbleScenarioValue();
        retValue.callBack = eventCallBack;
        retValue.isAble = false;
        bool checkScene = false;


        string currentScene = Scene.FocusSceneName;
        //인트로의 경우 스킵!
        if (currentScene.CompareTo("IntroScene") == 0)
        {
            return retValue;
        }

        if (isRunningCheck)
        {
            if (executeScenario.isRunning)
            {
                return retValue;
            }
        }

        int selectSceneNo = scenarioNo;
        int selectStepNo = stepNo;
        if (!isOnlyCheck)
        {
            // Unless isOnlyCheck is set, this clears the step first, so a failed check leaves no
            // step loaded, and CheckNetworkScenarioData's default branch stops attaching data
            // until a step is loaded again.
            executeScenario.stepInfo = null;
        }

        int checklevel = AccountManager.Instance.Player.Level.Value;

        ScenarioInfo insertInfo = GetScenarioInfo(selectSceneNo);

        if (insertInfo == null || checklevel < insertInfo.level)
        {
            return retValue;
        }

        ScenarioStepInfo resultdata = GetScenarioStepInfo(selectSceneNo, selectStepNo);

        // 튜토리얼 수행 체크
        if (resultdata != null && !string.IsNullOrEmpty(resultdata.tutorial_limit))
        {
            // A tutorial_limit names a tutorial that must already be in the player's completed
            // data. If the client tutorial data does not know that name, the limit is not
            // enforced.
            TutorialManager.TutorialInfoData targetTutorialInfo = null;
            SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(resultdata.tutorial_limit, out targetTutorialInfo);
            if (targetTutorialInfo != null)
            {
                if (!AccountManager.Instance.Player.TutorialData.ContainsKey(targetTutorialInfo.No.ToString()))
                {
                    return retValue;
                }
            }
        }

        if (resultdata != null)
        {
            // Outside PlayGameScene the battle result requirement is skipped. Inside it, a value
            // of 2 after a win, for example, rejects the step.
            if (resultdata.execute_battle_result != 0)
            {
                if (currentScene.CompareTo("PlayGameScene") == 0)
                {
                    if ((SingleInstance<BattleDataManager>.Instance.IsBattleWin && resultdata.execute_battle_result == 1) || (!SingleInstance<BattleDataManager>.Instance.IsBattleWin && resultdata.execute_battle_result == 2))
                    {
                    }
                    else
                    {
                        return retValue;
                    }
                }
            }

            // Both condition strings are slash-separated, and their parts [0], [1] and [2] are
            // compared below.
            string[] originalConditions = strCondition.Split('/');
            string[] compareConditions = resultdata.condition.Split('/');
            string realScene = resultdata.scene.ToLower();
            // A step may list several scenes separated by commas; a case-insensitive match on any
            // one of them enables the step outside battle.
            string[] multiScene = realScene.Split(',');

            for (int i = 0; i < multiScene.Length; i++)
            {
                if (currentScene.ToLower().CompareTo(multiScene[i]) == 0)
                {
                    checkScene = true;
                    break;
                }
            }

            // In battle, a step with a multi-part condition ignores its scene list and must match
            // the condition instead.
            if (currentScene.CompareTo("PlayGameScene") == 0 && compareConditions.Length>1)
            {
                checkScene = false;

                bool checkSubCondition = true;

                // 조건 스테이지가 설정되어 있으면 조건을 더 추가
                if (!string.IsNullOrEmpty(resultdata.stage))
                {
                    // A stage restriction, written as big-sub, must equal the current battle
                    // stage; otherwise the condition is not examined.
                    string[] stageSplitList = resultdata.stage.Split('-');

                    if (int.Parse(stageSplitList[0]) != SingleInstance<BattleStageManager>.Instance.BigStageNo
                        || int.Parse(stageSplitList[1]) != SingleInstance<BattleStageManager>.Instance.SubStageNo)
                    {
                        checkSubCondition = false;
                    }
                }

                if (checkSubCondition)
                {
                    // Matches when the step's condition is always with number 0. It also matches
                    // when part 0 is equal, part 1 is equal or is always, and part 2 is equal or
                    // the step's number is 0. For example, a step of a/battle_next/0 accepts
                    // a/battle_next/3, because 0 acts as a wildcard for the number.
                    if ((compareConditions[1].CompareTo("always") == 0 && (int.Parse(compareConditions[2]) == 0)) ||
                        ((originalConditions[0]).CompareTo(compareConditions[0]) == 0 && ((originalConditions[1]).CompareTo(compareConditions[1]) == 0 || compareConditions[1].CompareTo("always") == 0) && ((originalConditions[2]).CompareTo(compareConditions[2]) == 0 || int.Parse(compareConditions[2]) == 0))
                        )
                    {
                        checkScene = true;
                    }
                }

                if (checkScene && resultdata.stage_info.Length > 0)
                {
                    // stage_info uses big:sub, for example "3:2", and narrows an already matched
                    // step to that one stage.
                    string[] stageSplitList = resultdata.stage_info.Split(':');

                    if (checkScene)
                    {
                        if (int.Parse(stageSplitList[0]) != SingleInstance<BattleStageManager>.Instance.BigStageNo)
                        {
                            checkScene = false;
                        }
                    }

                    if (checkScene)
                    {
                        if (int.Parse(stageSplitList[1]) != SingleInstance<BattleStageManager>.Instance.SubStageNo)
                        {
                            checkScene = false;
                        }
                    }
                }


                // For talk steps, the condition's event name chooses which battle scene-control
                // method runs after the talk. always clears the callback, and any other name keeps
                // the caller's eventCallBack.
                if (checkScene && resultdata.type.CompareTo("talk") == 0)
                {
                    switch (compareConditions[1])
                    {
                        case "scene_start":
                            retValue.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().SceneStartFunc;
                            break;
                        case "battle_start":
                            retValue.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().StageStartTitleEffect;
                            break;
                        case "battle_next":
                            retValue.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().BattleStart;
                            break;
                        case "battle_finish":
                            retValue.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().SetWaveMonsterDeadFinish;
                            break;
                        case "always": //상시네
                            retValue.callBack = null;
                            break;
                    }
                }
            }
        }

        retValue.isAble = checkScene;

        return retValue;
    }

    /// <summary>
    /// Runs the current executeScenario step if CheckAbleScenario allows it; with isOnlyCheck it
    /// only reports whether the step would run. Starting a step logs it, loads its info, sets the
    /// continue status and running flag, stores the exit callback and begins playback. When the
    /// step cannot run, the last step's focus views are highlighted again, so highlights return
    /// after a refused check.
    /// </summary>
    public bool CheckScenarioInfo(string strCondition, System.Action eventCallBack = null, bool isOnlyCheck = false, bool isRunningCheck = true)
    {
        CheckAbleScenarioValue checkValue = CheckAbleScenario(strCondition, executeScenario.scenarioNo, executeScenario.scenarioStepNo, isRunningCheck, eventCallBack, isOnlyCheck);
        if (checkValue.isAble)
        {
            if (!isOnlyCheck)
            {
                LogDatas("START_SCENARIO", executeScenario.scenarioNo, executeScenario.scenarioStepNo);
                executeScenario.stepInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
                if (executeScenario.stepInfo.network)
                {
                    // Clearing network on the shared step info means later CheckScenario calls
                    // play this step without another server request.
                    executeScenario.stepInfo.network = false;
                }
                CheckIsContinueStatus(executeScenario.stepInfo.isContinueInfo);
                executeScenario.isRunning = true;
                ExitCallback = checkValue.callBack;
                ReadyPlayScenarioStep(executeScenario, executeScenario.stepInfo.talk_delay);
            }
        }
        else if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0)
        {
            StaticCoroutine.Instance.startStaticCoroutine(FocusViewRator(lastExecuteScenario.stepInfo.focus_view));
        }
        return checkValue.isAble;
    }


    // 실행상황에 따른 강조표시
    private IEnumerator FocusViewRator(List<ScenarioFocusInfo> focus_view)
    {
        // Waits one frame before resolving targets, so the lookup runs on the frame after the
        // coroutine starts; only objects active in the hierarchy are focused.
        yield return null;
        if (focus_view.Count > 0)
        {
            List<ScenarioTargetObj> viewObj = getViewTargetObj(focus_view);
            for (int i = 0; i < viewObj.Count; i++)
            {
                if (viewObj[i].cachedGameObject.activeInHierarchy && viewObj[i].cachedGameObject.activeSelf)
                {
                    viewObj[i].Focus();
                }
            }
        }
    }



    /// <summary>
    /// Shows Popup_Prevent before playback, and FinishStepScenario hides it again. Scenario 0 step
    /// 11 first plays the eye end effect, whose callback starts the step with no talk delay; every
    /// other step uses its own talk_delay. Both branches read executeScenario rather than the
    /// arguments.
    /// </summary>
    void ReadyPlayScenarioStep(ExecuteScenarioInfo executeInfo, float talkDelay)
    {
        PopupInstance<Popup_Prevent>.Show();

        if (executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 11)
        {
            EyeEffect.ShowEffect(EyeEffect.EyeEffectKind.EndEffect, PlayScenarioStepForEyeEffect, true, 1);

        }
        else
        {
            PlayScenarioStep(executeScenario, executeScenario.stepInfo.talk_delay);
        }
    }

    //화면 연출이 수행된 뒤 액션 실행
    public void PlayScenarioStepForEyeEffect()
    {
        // Runs the current step with zero talk delay once the eye effect in ReadyPlayScenarioStep
        // has finished.
        PlayScenarioStep(executeScenario, 0.0f);
    }

    //화면 연출이 수행된 뒤 액션 실행
    public void PlayScenarioStep(ExecuteScenarioInfo executeInfo, float talkDelay)
    {
        // The play coroutine is not started here. CheckScenarioCharacterEvent either starts it at
        // once or leaves it pending while a per-step character event runs.
        scenarioPlayRator = PlayScenarioStepRator(executeInfo, talkDelay);
        CheckScenarioCharacterEvent(executeInfo.scenarioNo, executeInfo.scenarioStepNo, 0, "play", scenarioPlayRator, null, false);
    }

    /// <summary>
    /// Shows the talk popup with FinishStepScenario as its completion callback, or finishes at once
    /// when the step has no talk text.
    /// </summary>
    private IEnumerator PlayScenarioStepRator(ExecuteScenarioInfo executeInfo, float talkDelay)
    {
        if (!string.IsNullOrEmpty(executeInfo.stepInfo.talk))
        {
            lastExecuteMaker = PopupInstance<ScenarioMaker>.Show();
            lastExecuteMaker.SetScenario(executeInfo.stepInfo.talk, FinishStepScenario, false, talkDelay);
            if (executeInfo.stepInfo.preventPass)
            {
                // preventPass hides the pass button, so the talk cannot be skipped.
                lastExecuteMaker.passButton.cachedGameObject.SetActive(false);
            }
        }
        else
        {
            FinishStepScenario();
        }
        yield return null;
    }

    /// <summary>
    /// Lets other code show or hide the same Popup_Prevent that is used while a step plays.
    /// </summary>
    public void SetPreventPopupSetting(bool isOn)
    {
        if (isOn)
        {
            PopupInstance<Popup_Prevent>.Show();
        }
        else
        {
            PopupInstance<Popup_Prevent>.Hide();
        }
    }

    /// <summary>
    /// Copies the cursor and the running flag into lastExecuteScenario and reloads its step info.
    /// It must run before IncreaseStep, so the snapshot names the finished step rather than the
    /// next one.
    /// </summary>
    void UpdateLastExecuteInfo()
    {
        lastExecuteScenario.isRunning = executeScenario.isRunning;
        lastExecuteScenario.scenarioNo = executeScenario.scenarioNo;
        lastExecuteScenario.scenarioStepNo = executeScenario.scenarioStepNo;

        lastExecuteScenario.stepInfo = GetScenarioStepInfo(lastExecuteScenario.scenarioNo, lastExecuteScenario.scenarioStepNo);

        if (lastExecuteScenario.stepInfo.remove_save_point)
        {
            // Blanking save_point on the shared step info stops CheckNetworkScenarioData and
            // CheckNextBattleStageScenario from treating this step as a save again.
            lastExecuteScenario.stepInfo.save_point = string.Empty;
        }
    }


    /// <summary>
    /// Completion handler for a step, called by the talk popup or directly when the step has no
    /// talk. It removes the popup, records the finished step, advances the cursor, clears the
    /// running state and Popup_Prevent, then hands off to exactly one follow-up.
    /// </summary>
    public void FinishStepScenario()
    {
        if (lastExecuteMaker != null)
        {
            SingleInstance<PopupManager>.Instance.removePopup(lastExecuteMaker.popupScript);
            lastExecuteMaker = null;
        }


        UpdateLastExecuteInfo();

        // Steps with focus_view do not advance the cursor here. CheckExecuteKeyScenario, when
        // given a next key, checks the following step for them instead.
        if (executeScenario.stepInfo.focus_view.Count == 0)
        {
            IncreaseStep();
        }

        executeScenario.isRunning = false;
        PopupInstance<Popup_Prevent>.Hide();


        // An exit callback replaces every other follow-up, ContinueScenarioInfo included.
        if (ExitCallback != null)
        {
            ExitCallback();
            ExitCallback = null;
        }
        else
        {
            // Steps whose scene field is exactly PlayGameScene report to the battle scene control.
            // This comparison is case-sensitive, unlike the scene matching in CheckAbleScenario.
            string checkScene = lastExecuteScenario.stepInfo.scene;
            if (checkScene.CompareTo("PlayGameScene") == 0)
            {
                SingleInstance<BattleDataManager>.Instance.getSceneControl().ScenarioFinishExecuteInfo(lastExecuteScenario);
            }
            else
            {
                ScenarioStepFinish(lastExecuteScenario);
            }        

            ContinueScenarioInfo();
        }
    }

    /// <summary>
    /// Chains fixed follow-ups after specific finished steps. After scenario 1 step 34 it
    /// immediately checks the next step, and after scenario 2 step 1 it asks TutorialManager to
    /// check tutorials.
    /// </summary>
    private void ContinueScenarioInfo()
    {
        switch (lastExecuteScenario.scenarioNo)
        {
            case 1:
                if (lastExecuteScenario.scenarioStepNo == 34)
                {
                    CheckScenario();
                }
                break;
            case 2:
                if (lastExecuteScenario.scenarioStepNo == 1)
                {
                    SingleInstance<TutorialManager>.Instance.CheckTutorial();
                }
                break;
        }     
    }

    /// <summary>
    /// Moves the cursor to the next step and rolls over to step 1 of the next scenario when the
    /// number passes the step count, which treats step numbers as running from 1 to Count. For
    /// example, with 34 steps, step 34 becomes step 1 of the following scenario. stepInfo is
    /// replaced only when the new step exists.
    /// </summary>
    private void IncreaseStep()
    {
        executeScenario.scenarioStepNo++;

        if (executeScenario.scenarioStepNo > GetScenarioInfo(executeScenario.scenarioNo).stepDic.Count)
        {
            isFirstScenario = true;
            executeScenario.scenarioNo++;
            executeScenario.scenarioStepNo = 1;
        }

        ScenarioStepInfo newInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
        if (newInfo != null)
        {
            executeScenario.stepInfo = newInfo;
        }
    }   

    /// <summary>
    /// Resolves focus entries to scene objects. With IsManager true, entries whose
    /// IsEnableScenarioManagerAdd is false are skipped. Objects that cannot be found are left out,
    /// so the list can be shorter than the input, and it is empty for null input.
    /// </summary>
    public List<GameObject> getForcusTargetObj(List<ScenarioFocusInfo> focusInfo, bool IsManager = true)
    {
        List<GameObject> resultData = new List<GameObject>();
        if (focusInfo != null)
        {
            for (int i = 0; i < focusInfo.Count; i++)
            {
                if (IsManager)
                {
                    // IsEnableScenarioManagerAdd 가 False 면 override 된 AddForScenarioManager() 를 사용하지 않음을 의미
                    if (!focusInfo[i].IsEnableScenarioManagerAdd)
                    {
                        continue;
                    }
                }

                GameObject obj = findFocus(focusInfo[i]);

                if (obj != null)
                {
                    resultData.Add(obj);
                }
            }
        }
        return resultData;
    }

    /// <summary>
    /// Applies the same filtering as getForcusTargetObj but returns ScenarioTargetObj components,
    /// which FocusViewRator and CheckExecuteKeyScenario switch on and off with Focus.
    /// </summary>
    List<ScenarioTargetObj> getViewTargetObj(List<ScenarioFocusInfo> focusInfo, bool IsManager = true)
    {
        List<ScenarioTargetObj> resultData = new List<ScenarioTargetObj>();
        if (focusInfo != null)
        {
            for (int i = 0; i < focusInfo.Count; i++)
            {
                if (IsManager)
                {
                    // IsEnableScenarioManagerAdd 가 False 면 override 된 AddForScenarioManager() 를 사용하지 않음을 의미
                    if (!focusInfo[i].IsEnableScenarioManagerAdd)
                    {
                        continue;
                    }
                }

                ScenarioTargetObj obj = findViews(focusInfo[i]);

                if (obj != null)
                {
                    resultData.Add(obj);
                }
            }
        }
        return resultData;
    }


    GameObject findFocus(ScenarioFocusInfo focusInfo)
    {
        // Looks up the target registered under the key and index and returns its GameObject.
        return ScenarioTargetObj.ScenarioObj(focusInfo.FocusKey, focusInfo.FocusIndex).cachedGameObject;
    }

    ScenarioTargetObj findViews(ScenarioFocusInfo focusInfo)
    {
        return ScenarioTargetObj.ScenarioObj(focusInfo.FocusKey, focusInfo.FocusIndex);
    }

    /// <summary>
    /// Follow-up for a finished step outside battle when there is no exit callback. Only the first
    /// applicable action runs: focus targets open Popup_ScenarioFocus, otherwise focus views are
    /// highlighted, otherwise the named tutorial starts with the ScenarioResultStart trigger.
    /// </summary>
    void ScenarioStepFinish(ExecuteScenarioInfo lastScenatioInfo)
    {
        if (lastScenatioInfo.stepInfo.focus_target.Count > 0)
        {
            if (lastScenatioInfo.stepInfo != null)
            {
                FocusObj = getForcusTargetObj(lastScenatioInfo.stepInfo.focus_target);
            }

            if (FocusObj != null)
            {
                // Each target is added to the popup before the popup is shown.
                Popup_ScenarioFocus focusPopup = PopupInstance<Popup_ScenarioFocus>.Popup();

                for (int i = 0; i < ((FocusObj != null) ? FocusObj.Count : 0); i++)
                {
                    focusPopup.AddObjectForScenario(FocusObj[i], null, true, true);
                }
                PopupInstance<Popup_ScenarioFocus>.Show();
            }
        }
        else if (lastScenatioInfo.stepInfo.focus_view.Count > 0)
        {
            if (lastScenatioInfo.stepInfo != null)
            {
                StaticCoroutine.Instance.startStaticCoroutine(FocusViewRator(lastExecuteScenario.stepInfo.focus_view));
            }
        }
        else if (!string.IsNullOrEmpty(lastScenatioInfo.stepInfo.execute_tutorial))
        {
            SingleInstance<TutorialManager>.Instance.CheckTutorial(lastScenatioInfo.stepInfo.execute_tutorial, TutorialManager.TutorialStartTrigger.ScenarioResultStart);
        }

    }

    /// <summary>
    /// Decides whether the step named by a key may run and, unless isOnlyCheck is set, moves the
    /// cursor onto it. A key whose first comma-separated part is next checks the step after the
    /// last finished one; any other key checks the current cursor. A step with an execute_key runs
    /// only when the whole key string equals it, so an empty key never triggers such a step.
    /// </summary>
    bool CheckExecuteKeyScenario(string steKey = "", bool isOnlyCheck = false)
    {
        bool checkAble = true;
        ScenarioStepInfo checkStepScenario = null;

        // A 0/0 cursor means nothing has been loaded yet, so nothing can run.
        if (executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 0)
        {
            return false;
        }

        int checkNo = executeScenario.scenarioNo;
        int checkStep = executeScenario.scenarioStepNo;
        //다음 상태 실행인 경우 다음으로 시도
        if (!string.IsNullOrEmpty(steKey))
        {
            string[] multiKeys = steKey.Split(',');
            if (multiKeys[0].CompareTo("next") == 0)
            {
                checkNo = lastExecuteScenario.scenarioNo;
                checkStep = lastExecuteScenario.scenarioStepNo + 1;
                // Rolls over the same way IncreaseStep does: past the last step of scenario 1, the
                // check moves to scenario 2 step 1.
                if (checkStep > GetScenarioInfo(checkNo).stepDic.Count)
                {
                    checkNo++;
                    checkStep = 1;
                }
            }
        }

        // Passes isOnlyCheck as true so this probe does not clear executeScenario.stepInfo.
        if (CheckAbleScenario(string.Empty, checkNo, checkStep, true, null, true).isAble)
        {
            checkStepScenario = GetScenarioStepInfo(checkNo, checkStep);
            if (checkStepScenario != null && !string.IsNullOrEmpty(checkStepScenario.execute_key))
            {
                if (checkStepScenario.execute_key.CompareTo(steKey) != 0)
                {
                    checkAble = false;
                }
                else
                {
                    if (!isOnlyCheck)
                    {
                        executeScenario.scenarioNo = checkNo;
                        executeScenario.scenarioStepNo = checkStep;
                    }

                }
            }

            // Tracks whether the probed step is the one that just finished, which lets a key
            // mismatch still succeed on that same step.
            bool isLastExecuteStep = false;
            if (checkNo == lastExecuteScenario.scenarioNo && checkStep == lastExecuteScenario.scenarioStepNo)
            {
                isLastExecuteStep = true;
            }

            if (checkAble)
            {
                // Once the step is allowed, highlights left by a focus_view step are switched off
                // and the cursor's step info is reloaded. When the last step had no focus views,
                // the same-step exception is dropped.
                if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0)
                {
                    if (!isOnlyCheck)
                    {

                        if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0)
                        {
                            List<ScenarioTargetObj> viewObj = getViewTargetObj(lastExecuteScenario.stepInfo.focus_view);
                            for (int i = 0; i < viewObj.Count; i++)
                            {
                                viewObj[i].Focus(false);
                            }
                        }


                        executeScenario.stepInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
                    }
                }
                else
                {
                    //완료가 되어도 마지막 실행정보가 없음
                    isLastExecuteStep = false;
                }
            }


            // For example, a key mismatch on the step that just finished keeps isLastExecuteStep
            // true and returns true, while the same mismatch on any other step returns false.
            if (checkAble || isLastExecuteStep)
            {
                checkAble = true;
            }
        }
        else
        {
            checkAble = false;
        }

        return checkAble;
    }
    /// <summary>
    /// Sends the scenario number to the server before a network step plays. The reply resumes
    /// through CheckExecute without the running check, because CheckScenario has already set
    /// isRunning.
    /// </summary>
    void RequestNetworkScenario(int userScenarioNo)
    {
        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas.Add("scenario_no", userScenarioNo.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_scenario/scenario_update.php", datas, responseScenarioResult, Popup_Loading.LoadingType.Basic);
    }

    void responseScenarioResult(JSONNode data)
    {
        CheckExecute(false);
    }

    void CheckIsContinueStatus(string info)
    {
        // Only a non-empty value changes isContinueStatus. bool.Parse accepts true or false in any
        // letter case and throws on anything else.
        if (!string.IsNullOrEmpty(info))
        {
            bool checkValue = bool.Parse(info);
            isContinueStatus = checkValue;
        }
    }
    /// <summary>
    /// Main entry point for advancing scenarios. It refuses while a tutorial runs, and refuses
    /// only-check queries while a step runs or continues. Once CheckExecuteKeyScenario accepts, an
    /// only-check returns the CheckExecute probe, a network step marks itself running and waits for
    /// the server reply, and any other step goes straight to CheckExecute.
    /// </summary>
    public bool CheckScenario(string executeKey = "", bool isOnlyCheck = false)
    {
        if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial())
        {
            return false;
        }

        if(isOnlyCheck && isRunningStatus)
        {
            return false;
        }

        bool checkAble = CheckExecuteKeyScenario(executeKey, isOnlyCheck);

        if (checkAble)
        {
            if (isOnlyCheck)
            {
                return CheckExecute(true, true);
            }
            
            
            ScenarioStepInfo resultdata = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
            CheckIsContinueStatus(resultdata != null ? resultdata.isContinueInfo : null);
            if (resultdata != null && resultdata.network)
            {
                executeScenario.isRunning = true;
                RequestNetworkScenario(executeScenario.scenarioNo);
                return true;
            }
            else
            {
                return CheckExecute();
            }
        }
        return false;
    }

    /// <summary>
    /// Fills an unset 0/0 cursor from the player's saved scenario and step, moves 0/14 on to 0/15,
    /// then checks the current step using the focused scene name as the condition.
    /// </summary>
    bool CheckExecute(bool isRunningCheck = true, bool isOnlyCheck = false)
    {
        //튜토리얼 넘기기
        if (ScenarioManager.Instance.executeScenario.scenarioNo == 0 && ScenarioManager.Instance.executeScenario.scenarioStepNo == 0)
        {
            //튜토리얼 넘기기
            ScenarioManager.Instance.executeScenario.scenarioNo = AccountManager.Instance.Player.ScenarioNo;
            ScenarioManager.Instance.executeScenario.scenarioStepNo = AccountManager.Instance.Player.ScenarioStep;
        }

        if (ScenarioManager.Instance.executeScenario.scenarioNo == 0 && ScenarioManager.Instance.executeScenario.scenarioStepNo == 14)
        {
            //튜토리얼 넘기기
            ScenarioManager.Instance.executeScenario.scenarioNo = 0;
            ScenarioManager.Instance.executeScenario.scenarioStepNo = 15;
        }

        return ScenarioManager.Instance.CheckScenarioInfo(Scene.FocusSceneName, null, isOnlyCheck, isRunningCheck);
    }



    /// <summary>
    /// Syncs the cursor with the player's saved progress. While the player is in scenario 0 below
    /// step 11, it sets stage 1-1 wave 1, starts an adventure game from the stage JSON embedded
    /// here and returns true; otherwise it starts nothing and returns false.
    /// </summary>
    public bool CheckTutorialStart()
    {
        bool playTutorial = false;

        ScenarioManager.Instance.executeScenario.scenarioNo = AccountManager.Instance.Player.ScenarioNo;
        ScenarioManager.Instance.executeScenario.scenarioStepNo = AccountManager.Instance.Player.ScenarioStep;

        if (ScenarioManager.Instance.executeScenario.scenarioNo == 0 && ScenarioManager.Instance.executeScenario.scenarioStepNo < 11)
        {
            //클라에서 튜토리얼 보드 그려줌!

            SingleInstance<BattleStageManager>.Instance.BigStageNo = 1;
            SingleInstance<BattleStageManager>.Instance.SubStageNo = 1;
            SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;
            string json = "{\"stage\":{\"stages\":[[[0,[],1001,0,114,-1],[1,[],1103,0,114,-1],[2,[],1403,0,114,-1],[3,[],3003,0,153,-1]],[[7,[],2402,0,152,-1],[8,[],1206,0,176,-1],[9,[],3,1,176,-1]]],\"weight\":[[0.2,1.2,6],[0.2,10,35],[1,1,1]]}}";
            SimpleJSON.JSONNode infoJson = SimpleJSON.JSONNode.Parse(json);
            SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.ADVENTURE, infoJson, null, true, true);
            playTutorial = true;
        }


        return playTutorial;
    }

    /// <summary>
    /// Stores the coroutines to resume. In ScenarioMakerScene it resumes at once without
    /// dispatching character events; in any other scene it starts the dispatcher, which may run a
    /// character event first.
    /// </summary>
    public void CheckScenarioCharacterEvent(int scenarioNo, int stepNo, int talkCount, string strEventInfo, IEnumerator playRator, IEnumerator nextRator, bool isOutEffect = false)
    {
        scenarioPlayRator = playRator;
        scenarioNextRator = nextRator;

        switch (Scene.FocusSceneName)
        {
            case "ScenarioMakerScene":
                CheckScenarioRator();
                break;
            default:
                StartCoroutine(CheckScenarioCharacterEventRator(scenarioNo, stepNo, talkCount, strEventInfo));
                break;
        }
    }

    /// <summary>
    /// Picks the character event class for a scenario and step, and each EventFunc returns whether
    /// it handles the event. When no event exists, the pending coroutine starts immediately; when
    /// one does, the coroutine stays stored until CheckScenarioRator is called.
    /// </summary>
    IEnumerator CheckScenarioCharacterEventRator(int scenarioNo, int stepNo, int talkCount, string strEventInfo)
    {
        bool isExistEvent = true;

        switch (scenarioNo)
        {
            case 0:
                switch (stepNo)
                {
                    case 19:
                        isExistEvent = ScenarioCharacterEvent_0_19.EventFunc(talkCount, strEventInfo);
                        break;
                    default:
                        isExistEvent = false;
                        break;
                }
                break;
            case 1:
                switch (stepNo)
                {
                    case 12:
                        //튜토리얼 조우 몬스터 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_12.EventFunc(talkCount, strEventInfo);
                        break;
                    case 13:
                        //튜토리얼 조우 몬스터 갑옷 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_13.EventFunc(talkCount, strEventInfo);
                        break;
                    case 17:
                        //튜토리얼 조우 즉사기 착용 람보 몬스터 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_17.EventFunc(talkCount, strEventInfo);
                        break;
                    case 19:
                        //스테이터스 수치 튜토리얼 (이지시스 몬스터 등장)
                        isExistEvent = ScenarioCharacterEvent_1_19.EventFunc(talkCount, strEventInfo);
                        break;
                    case 22:
                        //장비 합성 기초 튜토리얼 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_22.EventFunc(talkCount, strEventInfo);
                        break;
                    case 24:
                        //EXP 사용 강화 튜토리얼용 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_24.EventFunc(talkCount, strEventInfo);
                        break;
                    case 26:
                        //룬 시나리오, 선택 수행 방식이라 체크 필요 수행 직전에 빠져나가서 주기 빠름.
                        isExistEvent = ScenarioCharacterEvent_1_26.EventFunc(talkCount, strEventInfo);
                        break;
                    case 27:
                        //Bom 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_27.EventFunc(talkCount, strEventInfo);
                        break;
                    case 28:
                        //EXP 고급 강화 연출.
                        isExistEvent = ScenarioCharacterEvent_1_28.EventFunc(talkCount, strEventInfo);
                        break;
                    case 29:
                        //Hagni 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_29.EventFunc(talkCount, strEventInfo);
                        break;
                    case 30:
                        //Luther 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_30.EventFunc(talkCount, strEventInfo);
                        break;
                    case 31:
                        //CrasherOfStandBy 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_31.EventFunc(talkCount, strEventInfo);
                        break;
                    case 32:
                        //Test 시나리오
                        isExistEvent = ScenarioCharacterEvent_1_32.EventFunc(talkCount, strEventInfo);
                        break;
                    default:
                        isExistEvent = false;
                        break;
                }
                break;
            case 2:
                switch (stepNo)
                {
                    case 2:
                        //공격 방어 튜토리얼 기본 액션
                        isExistEvent = ScenarioCharacterEvent_2_2.EventFunc(talkCount, strEventInfo);
                        break;
                    case 3:
                        //공격 튜토리얼 기본 액션
                        isExistEvent = ScenarioCharacterEvent_2_3.EventFunc(talkCount, strEventInfo);
                        break;
                    case 7:
                        //포탈 튜토리얼 기본 액션
                        isExistEvent = ScenarioCharacterEvent_2_7.EventFunc(talkCount, strEventInfo);
                        break;
                    case 13:
                        //복합 튜토리얼 기본 액션
                        isExistEvent = ScenarioCharacterEvent_2_13.EventFunc(talkCount, strEventInfo);
                        break;
                    case 14:
                        //인시네이터 하드모드 및 전투의 해골 튜토리얼 기본 액션.
                        isExistEvent = ScenarioCharacterEvent_2_14.EventFunc(talkCount, strEventInfo);
                        break;
                    case 21:
                        //볼텍스 (보스) 튜토리얼 기본 액션 풀 애니메이션 비중 적음.
                        isExistEvent = ScenarioCharacterEvent_2_21.EventFunc(talkCount, strEventInfo);
                        break;
                    case 22:
                        //볼텍스 튜토리얼 기본 액션 풀 애니메이션 - 비중 적음.
                        isExistEvent = ScenarioCharacterEvent_2_22.EventFunc(talkCount, strEventInfo);
                        break;
                    case 24:
                        //PvE 튜토리얼 기본 액션.
                        isExistEvent = ScenarioCharacterEvent_2_24.EventFunc(talkCount, strEventInfo);
                        break;
                    case 25:
                        //PvP 튜토리얼 기본 액션.
                        isExistEvent = ScenarioCharacterEvent_2_25.EventFunc(talkCount, strEventInfo);
                        break;
                    default:
                        isExistEvent = false;
                        break;
                }
                break;
            default:
                isExistEvent = false;
                break;
        }

        if (isExistEvent == false)
        {
            CheckScenarioRator();
        }

        yield return null;
    }

    /// <summary>
    /// Starts the pending play coroutine, or otherwise the next coroutine, and clears the one it
    /// started so it cannot run twice. Returns false when neither is pending.
    /// </summary>
    public bool CheckScenarioRator()
    {
        bool checkNext = false;
        if (scenarioPlayRator != null)
        {
            StartCoroutine(scenarioPlayRator);
            scenarioPlayRator = null;
            checkNext = true;
        }
        else if (scenarioNextRator != null)
        {
            StartCoroutine(scenarioNextRator);
            scenarioNextRator = null;
            checkNext = true;
        }

        return checkNext;
    }

    /// <summary>
    /// Stage gate. An empty StageLimitScenario always allows the stage; otherwise it holds a JSON
    /// array of scenario number, step and alert string key. For example, with a limit of scenario 1
    /// step 5, a player at 1/4 is refused and shown the alert, while a player at 1/5 or 2/1 may
    /// enter.
    /// </summary>
    public bool IsAbleScenarioStage(Stage targetStage)
    {
        bool result = false;

        if (string.IsNullOrEmpty(targetStage.StageLimitScenario))
        {
            result = true;
        }
        else
        {
            JSONNode nodeInfo = JSON.Parse(targetStage.StageLimitScenario);

            int scenarioNo = int.Parse(nodeInfo[0]);
            int scenarioStep = int.Parse(nodeInfo[1]);
            string alert = nodeInfo[2].Value;

            if (AccountManager.Instance.Player.ScenarioNo > scenarioNo)
            {
                result = true;
            }
            else if (AccountManager.Instance.Player.ScenarioNo >= scenarioNo && AccountManager.Instance.Player.ScenarioStep >= scenarioStep)
            {
                // Reached only when the scenario numbers are equal, because a larger player
                // scenario number was accepted above.
                result = true;
            }

            if (!result)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString(alert));
            }
        }
        return result;
    }

    //이벤트 체크(배틀 차수 오픈용 시나리오)
    public void CheckScenarioBattleStartEvent(int scenarioNo, int stepNo, int waveNo)
    {
    }

    public void LogDatas(string eventInfo, int scMainNo, int scStepNo)
    {
        switch (eventInfo)
        {
            case "START_SCENARIO":

                switch (scMainNo)
                {
                    case 0:

                        switch (scStepNo)
                        {
                            case 32:
                                break;
                        }
                        break;

                    default:
                        break;
                }
                break;

            default:
                break;
        }

    }
}
