/*
 * Plain data holders for scenario scripts. A ScenarioInfo keeps its steps in a dictionary keyed by
 * int, each ScenarioStepInfo carries the scene, stage conditions, talk text, save point and
 * tutorial settings for one step, and a ScenarioFocusInfo pairs a focus key with an index for the
 * step's target and view lists.
 */
using System.Collections.Generic;

public class ScenarioFocusInfo
{
    public string FocusKey;
    public int FocusIndex;
    public bool IsEnableScenarioManagerAdd = false;

    /// <summary>
    /// Being protected, this constructor lets only subclasses create an instance without a key and
    /// index.
    /// </summary>
    protected ScenarioFocusInfo() { }
    public ScenarioFocusInfo( string _FocusKey, int _FocusIndex, bool _IsEnableScenarioManagerAdd)
    {
        FocusKey = _FocusKey;
        FocusIndex = _FocusIndex;
        IsEnableScenarioManagerAdd = _IsEnableScenarioManagerAdd;
    }
}

public class ScenarioStepInfo
{
    public int stepNo;
    public string scene;
    public string type;
    public string stage;    // cleared, step_min, step_max
    public string condition; // stage_cleared
    public List<ScenarioFocusInfo> focus_target;
    public List<ScenarioFocusInfo> focus_view;
    public bool network;
    public string talk;
    public float talk_delay;
    public string stage_info;
    public string save_point;
    public bool remove_save_point;
    public bool server_data;
    public string execute_key;
    public string execute_tutorial; // 튜토리얼 보여주기. 예. "scenario_0", "scenario_1" (일단 단순 1개만)
    public string tutorial_limit;
    public int execute_battle_result;
    public string isContinueInfo;
    public bool preventPass = false;    // 시나리오 건너뛰어지는 것 방지.

	/// <summary>
	/// Every string field starts as string.Empty rather than null and both focus lists are
	/// allocated, so callers can compare strings or add focus entries without null checks.
	/// </summary>
	public ScenarioStepInfo()
	{
		scene = string.Empty;
		type = string.Empty;
		stage = string.Empty;
		condition = string.Empty;
		focus_target = new List<ScenarioFocusInfo>();
        focus_view = new List<ScenarioFocusInfo>();
        network = false;
		talk = string.Empty;
		talk_delay = 0;
		stage_info = string.Empty;
		save_point = string.Empty;
		remove_save_point = false;
		server_data = false;
		execute_key = string.Empty;
		execute_tutorial = string.Empty;
		tutorial_limit = string.Empty;
		execute_battle_result = 0;
		isContinueInfo = string.Empty;
	}

	~ScenarioStepInfo()
	{
	}
}

class ScenarioInfo
{
	public int no;
	public int level;
	/// <summary>
	/// The constructor leaves this dictionary null, so it must be assigned before any step is added
	/// or looked up.
	/// </summary>
	public Dictionary<int, ScenarioStepInfo> stepDic;

	public ScenarioInfo()
	{
	}

	~ScenarioInfo()
	{
	}
}
