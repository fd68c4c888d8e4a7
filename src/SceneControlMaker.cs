/*
 * Picks and attaches the scene controller for the current battle mode when this object wakes.
 * Awake reads the stage mode from the BattleStageManager singleton and adds the matching
 * SceneControl subclass as a component on this same GameObject. It then hands that controller the
 * inspector-assigned SceneControlData and registers it with BattleDataManager. The stage mode must
 * therefore already be set before this object awakes.
 */
using UnityEngine;

public class SceneControlMaker : Common_Cached
{
	[SerializeField]
	private SceneControlData sceneControlData;

	/// <summary>
	/// At most one of these per-mode fields is assigned, the one matching the stage mode; the rest
	/// stay null.
	/// </summary>
	private SceneControlAdventure adventure;
	private SceneControlArenaBattle arenaBattle;
	private SceneControlRumbleBattle rumbleBattle;
	private SceneControlGiantBattle giantBattle;
	private SceneControlGateDefense gateDefense;
	private SceneControlGuildGreatBattle guildGreatBattle;
	private SceneControlDemoCreature demoCreature;
	private SceneControlTestMode testMode;

	/// <summary>
	/// Holds whichever controller was created; stays null when the mode matches none of the cases.
	/// </summary>
	private SceneControl targetSceneControl;

	#region BASIC_FUNC
	void Awake()
	{
		switch( SingleInstance<BattleStageManager>.Instance.stageMode )
		{
			case BattleStageMode.ADVENTURE :
				adventure = cachedGameObject.AddComponent<SceneControlAdventure>();
				targetSceneControl = adventure;

				break;
			case BattleStageMode.ARENA_BATTLE :
				arenaBattle = cachedGameObject.AddComponent<SceneControlArenaBattle>();
				targetSceneControl = arenaBattle;

				break;
			case BattleStageMode.RUMBLE_BATTLE :
				rumbleBattle = cachedGameObject.AddComponent<SceneControlRumbleBattle>();
				targetSceneControl = rumbleBattle;

				break;
			case BattleStageMode.GIANT_BATTLE :
				giantBattle = cachedGameObject.AddComponent<SceneControlGiantBattle>();
				targetSceneControl = giantBattle;

				break;
			case BattleStageMode.GATE_DEFENSE :
				gateDefense = cachedGameObject.AddComponent<SceneControlGateDefense>();
				targetSceneControl = gateDefense;

				break;
			case BattleStageMode.GUILD_GREAT_BATTLE :
				guildGreatBattle = cachedGameObject.AddComponent<SceneControlGuildGreatBattle>();
				targetSceneControl = guildGreatBattle;

				break;
			case BattleStageMode.DEMO_CREATURE:
				demoCreature = cachedGameObject.AddComponent<SceneControlDemoCreature>();
				targetSceneControl = demoCreature;

				break;
			case BattleStageMode.TEST_MODE:
				testMode = cachedGameObject.AddComponent<SceneControlTestMode>();
				targetSceneControl = testMode;

				break;
		}

		// Null here means the stage mode matched no case, so nothing gets registered and only an
		// error is logged.
		if( targetSceneControl != null)
		{
			targetSceneControl.sceneControlData = sceneControlData;
			SingleInstance<BattleDataManager>.Instance.setSceneControl(targetSceneControl);
		}
		else
		{
			Log.TestError("NullError");
		}
	}
	#endregion // BASIC_FUNC
}
