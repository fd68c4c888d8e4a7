/*
 * Marks the asset bundle manager as initialised, loads string resources, and opens the scenario
 * popup at scenario "0_0".
 */
using UnityEngine;

public class ScenarioReady : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		MonoSingleInstance<AssetBundleManager>.Instance.IsInit = true;
		
		GameManager manager = SingleInstance<GameManager>.Instance;
		SingleInstance<StringManager>.Instance.InitResourceBundle();

		ScenarioMaker scenarioPopup = PopupInstance<ScenarioMaker>.Show();
		
		scenarioPopup.SetScenario("0_0",null,true);
	}
}
