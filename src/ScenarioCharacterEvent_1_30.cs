/*
 * Runs one scripted scenario character event, identified by main number 1 and sub number 30. The
 * static EventFunc checks whether a (talkCount, strEventInfo) pair belongs to this event and, if
 * it does, opens the shared popup with the matching setup call. StartEvent builds the scene for
 * "play": background, five spine characters, an item sprite and fire particles.
 * ScenarioEventExecute is a coroutine that runs each step's timed effects, then advances or
 * finishes the scenario through the ScenarioManager singleton's lastExecuteMaker. Every path of it
 * ends with SetOrderInfos.
 */
using System.Collections;
using UnityEngine;

public class ScenarioCharacterEvent_1_30 : ScenarioCharacterEvent
{
	/// <summary>
	/// Sets the prefab path on the generic PopupInstance&lt;ScenarioCharacterBasic&gt;. EventFunc
	/// is a static member, so calling it runs this constructor first, and the path is in place
	/// before Show or Popup is called.
	/// </summary>
	static ScenarioCharacterEvent_1_30()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_30";
	}

	public ScenarioCharacterEvent_1_30()
		: base()
	{
	}

	protected override void onInit()
	{
		base.onInit();
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	/// <summary>
	/// Returns false for any pair this event does not handle, and opens nothing in that case.
	/// Example: (1, "talk") calls SetScenarioTalkEvent(1, 30, 1, "") and returns true, while (1,
	/// "finish") or any talkCount of 2, 3 or 5 returns false.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int num = 1;
		int num2 = 30;
		bool result = true;
		switch (talkCount)
		{
		case 0:
			switch (strEventInfo)
			{
			case "play":
				// Only the opening step goes through Show and SetScenarioPlayEvent. Later steps
				// use Popup with SetScenarioTalkEvent.
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(num, num2, talkCount, strEventInfo, false);
				break;
			default:
				result = false;
				break;
			}
			break;
		case 1:
		case 4:
			switch (strEventInfo)
			{
			case "talk":
				// Steps 1 and 4 pass an empty info string. Step 6 passes strEventInfo itself, so
				// its "talk" and "finish" requests stay distinct.
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(num, num2, talkCount, string.Empty);
				break;
			default:
				result = false;
				break;
			}
			break;
		case 6:
			switch (strEventInfo)
			{
			case "talk":
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(num, num2, talkCount, strEventInfo);
				break;
			case "finish":
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(num, num2, talkCount, strEventInfo);
				break;
			default:
				result = false;
				break;
			}
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	protected override void StartEvent()
	{
		// Only "play" builds scene objects here. Any other info goes straight to base.StartEvent.
		switch (scEventInfo)
		{
		case "play":
			ReadyBg("StageBg1_3_Maker");
			// Slots 1 to 5 must be added before the GetCharacterData calls below, which look the
			// characters up by these slot numbers.
			ReadySpineAdd(1, 4, 1, 0);
			ReadySpineAdd(2, 1303, 2, 0);
			ReadySpineAdd(3, 1204, 1, 0);
			ReadySpineAdd(4, 1403, 2, 0);
			ReadySpineAdd(5, 1208, 3, 0);
			SetTargetPosition(GetCharacterData(1), new Vector3(-200f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-300f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(150f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(100f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(200f, -150f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			// Characters 3, 4 and 5 start in the "dead" animation, while 1 and 2 keep their
			// default.
			GetCharacterData(3).SetAnimation("dead", 1, string.Empty, false);
			GetCharacterData(4).SetAnimation("dead", 1, string.Empty, false);
			GetCharacterData(5).SetAnimation("dead", 1, string.Empty, false);
			// The item sprite sits 400 units right of centre. The fire particles below are
			// parented to it, so they move with it.
			ScenarioEffectObj itemObj = GetAbleSprite("EventItem2Atlas", "item", false, 0, 0);
			itemObj.cachedTransform.localPosition = new Vector3(400f, 0f, 0f);
			// A red colour layer at alpha 0.7 covers the scene.
			ScenarioEffectObj redBg = GetAbleSprite("ColorBg2Atlas", "red", true, -1, 0);
			redBg.ThisSprite.alpha = 0.7f;
			GameObject emberEffect = null;
			string emberPath = "Prefabs/Particle/Flying_Ember_Fire";
			emberEffect = Resources.Load(emberPath) as GameObject;
			// The ember particle hangs from this event's own object. A sorting order five above
			// the character panel draws it in front of the characters.
			emberEffect = NGUITools.AddChild(cachedGameObject, emberEffect);
			ParticleControl emberParticle = emberEffect.GetComponent<ParticleControl>();
			emberParticle.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			emberParticle.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			emberParticle.SetSortingOrder(characterAreaPanel.sortingOrder + 5, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			// The same fire prefab is loaded three times at local offsets (0, 100), (-150, -50)
			// and (50, -100). Each copy sorts one above the item's panel so it shows over the
			// item.
			GameObject fireEffect1 = null;
			string firePath1 = "Prefabs/Particle/ScenarioFireEffect";
			fireEffect1 = Resources.Load(firePath1) as GameObject;
			fireEffect1 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect1);
			ParticleControl itemFire1 = fireEffect1.GetComponent<ParticleControl>();
			itemFire1.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			itemFire1.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			itemFire1.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			GameObject fireEffect2 = null;
			string firePath2 = "Prefabs/Particle/ScenarioFireEffect";
			fireEffect2 = Resources.Load(firePath2) as GameObject;
			fireEffect2 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect2);
			ParticleControl itemFire2 = fireEffect2.GetComponent<ParticleControl>();
			itemFire2.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			itemFire2.cachedTransform.localPosition = new Vector3(-150f, -50f, 0f);
			itemFire2.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			GameObject fireEffect3 = null;
			string firePath3 = "Prefabs/Particle/ScenarioFireEffect";
			fireEffect3 = Resources.Load(firePath3) as GameObject;
			fireEffect3 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect3);
			ParticleControl itemFire3 = fireEffect3.GetComponent<ParticleControl>();
			itemFire3.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			itemFire3.cachedTransform.localPosition = new Vector3(50f, -100f, 0f);
			itemFire3.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			break;
		}
		// Runs for every event info, after the "play" objects above have been created.
		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		switch (talkCount)
		{
		// Step 0 advances at once, but only for "play". Other infos fall through to SetOrderInfos.
		case 0:
			if (!(strEventInfo == "play"))
			{
				break;
			}
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 1:
			// Step 1 holds for 2 seconds before moving on.
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		// Step 4 hides the scenario view and waits 1 second. It then fades in the marker's
		// textComment as a 1000x300 outlined label over 0.5 seconds, holds 2 seconds, fades it out
		// and waits 1 more second. Only then, 4 seconds after starting, does it advance the talk
		// and show the view again.
		case 4:
		{
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			yield return new WaitForSeconds(1f);
			string text = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj targetObj = GetAbleLabel(text, NGUIText.Alignment.Center, 1000);
			targetObj.ThisLabel.color = Giant2Color;
			targetObj.ThisWiget.width = 1000;
			targetObj.ThisWiget.height = 300;
			targetObj.ThisWiget.alpha = 0f;
			targetObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
			targetObj.ThisLabel.effectColor = Color.black;
			targetObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetObj.ThisWiget, 1f, 0f, 0.5f);
			yield return new WaitForSeconds(2f);
			targetObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetObj.ThisWiget, 0f, 0f, 0.5f);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			// The FireMobile particle added to the left illustration here is the one step 6 later
			// fades out via GetComponentsInChildren.
			UISprite targetSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
			GameObject effect = null;
			string bossparticle = "Prefabs/Particle/FireMobile";
			effect = Resources.Load(bossparticle) as GameObject;
			effect = NGUITools.AddChild(targetSprite.cachedGameObject, effect);
			ParticleControl illustFire = effect.GetComponent<ParticleControl>();
			illustFire.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			illustFire.cachedTransform.localPosition = new Vector3(260f, 300f, 0f);
			// Sorts one above the popup manager's current depth, so the flame draws over the popup
			// showing the illustration.
			illustFire.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			// Character 1 plays "damage" and then returns to a looping "idle", at half its
			// animation speed.
			GetCharacterData(1).SetAnimation("damage", 0, "idle", true);
			GetCharacterData(1).spineSkeleton.timeScaleRate = 0.5f;
			GameObject effect2 = null;
			string bossparticle2 = "Prefabs/Particle/ScenarioFireEffect";
			effect2 = Resources.Load(bossparticle2) as GameObject;
			effect2 = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, effect2);
			ParticleControl spineFire = effect2.GetComponent<ParticleControl>();
			spineFire.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			spineFire.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			// Sorts one above the spine renderer so the fire appears on top of character 1.
			spineFire.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			break;
		}
		case 6:
			switch (strEventInfo)
			{
			case "talk":
			{
				// Step 6 "talk" fades every particle under the left illustration to transparent
				// white. It fades in a red-tinted full-screen layer to alpha 0.8 over 2 seconds
				// and shows the marker text as a label. After 1 + 2 + 2 = 5 seconds it hands
				// control back to the player with SetClickNext instead of advancing on its own.
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
				UISprite fireSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
				ParticleControl[] allParticle = fireSprite.GetComponentsInChildren<ParticleControl>();
				Color toColor = new Color(1f, 1f, 1f, 0f);
				for (int i = 0; i < allParticle.Length; i++)
				{
					allParticle[i].SetColor(false, toColor);
				}
				ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas", "white", true, -1, 0);
				targetBg.ThisSprite.alpha = 0f;
				targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0.8f, 0f, 2f);
				targetBg.ThisSprite.color = Color.red;
				yield return new WaitForSeconds(1f);
				string text2 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj targetObj2 = GetAbleLabel(text2, NGUIText.Alignment.Center, 1000);
				targetObj2.ThisLabel.color = Giant1Color;
				targetObj2.ThisWiget.width = 1000;
				targetObj2.ThisWiget.height = 300;
				targetObj2.ThisWiget.alpha = 0f;
				targetObj2.ThisLabel.effectStyle = UILabel.Effect.Outline;
				targetObj2.ThisLabel.effectColor = Color.black;
				targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetObj2.ThisWiget, 1f, 0f, 0.5f);
				yield return new WaitForSeconds(2f);
				targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetObj2.ThisWiget, 0f, 0f, 0.5f);
				yield return new WaitForSeconds(2f);
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
				break;
			}
			case "finish":
				// "finish" waits 1 second and then ends the scenario. Any other info at step 6
				// does nothing before SetOrderInfos.
				yield return new WaitForSeconds(1f);
				SetScenarioFinish();
				break;
			}
			break;
		}
		// Reached after every step, including unmatched talk counts and infos.
		SetOrderInfos();
		yield return null;
	}
}
