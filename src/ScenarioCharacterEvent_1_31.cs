/*
 * Plays the scripted character scene for scenario 1-31. EventFunc is a static gate: it accepts
 * only the talk steps this scene scripts and opens the ScenarioCharacterBasic popup for them.
 * StartEvent lays out the background, nine Spine characters and a fire effect when the event info
 * is "play". ScenarioEventExecute then runs each talk count's timed visuals as a coroutine. Steps
 * share state through the numbered characters from GetCharacterData, effect objects from
 * GetAbleSprite, GetAbleLabel and GetUsedObject, and child objects found again by name, so later
 * steps depend on earlier ones having run in order. Accepted steps move on via CheckScenarioRator,
 * SetClickNext or SetScenarioFinish, except step 8, which leaves that to a Spine event handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class ScenarioCharacterEvent_1_31 : ScenarioCharacterEvent {

	/// <summary>
	/// Stores the prefab path on PopupInstance&lt;ScenarioCharacterBasic&gt;, a static shared by
	/// every class that assigns it, so Show and Popup see whichever assignment ran last. C# runs
	/// this constructor before EventFunc is first called, so EventFunc's own calls see this path.
	/// </summary>
	static ScenarioCharacterEvent_1_31(){
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_31";
	}

	protected override void onInit(){
		base.onInit();
	}

	public override void OnStart(){
		base.OnStart ();
	}

	/// <summary>
	/// Returns true only for pairs this scene scripts, and opens the popup only in those cases:
	/// count 0 with "play", the listed counts with "talk", and 34 with "talk" or "finish". For
	/// example (4, "talk") and (1, "play") both fall to a default and return false without touching
	/// the popup. Every accepted count has a matching case in ScenarioEventExecute.
	/// </summary>
	static public bool EventFunc( int talkCount, string strEventInfo )
	{
		int mainNo = 1;
		int subNo = 31;
		bool ret = true;
		switch (talkCount) {
		case 0:
			switch (strEventInfo) {
			case "play":
				// Only the opening step uses Show and SetScenarioPlayEvent; every later step goes
				// through Popup and SetScenarioTalkEvent.
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent( mainNo, subNo, talkCount, strEventInfo, false);
				break;
			default:
				ret = false;
				break;
			}
			break;
		case 1:
		case 2:
		case 3:
		case 5:
		case 7:
		case 8:
		case 9:
		case 11:
		case 12:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 22:
		case 24:
		case 26:
			switch (strEventInfo) {
			case "talk":
				// These steps pass string.Empty as the last argument, while step 34 passes its own
				// event info through.
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent( mainNo, subNo, talkCount, string.Empty );
				break;
			default:
				ret = false;
				break;
			}
			break;
		case 34:
			switch (strEventInfo) {
			case "talk":
				// ScenarioEventExecute's case 34 branches on these same two strings.
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent( mainNo, subNo, talkCount, "talk" );
				break;
			case "finish":
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent( mainNo, subNo, talkCount, "finish" );
				break;
			default:
				ret = false;
				break;
			}
			break;
		default:
			ret = false;
			break;
		}
		
		return ret;
	}

	/// <summary>
	/// Builds the opening layout only when scEventInfo is "play"; any other value goes straight to
	/// base.StartEvent.
	/// </summary>
	protected override void StartEvent ()
	{
		switch (scEventInfo) {
		case "play":
			ReadyBg("StageBg1_1_Maker");
			// Characters are registered with first arguments 1 to 9. GetCharacterData is called
			// with these same numbers here and in every step, so changing one here changes which
			// character those steps move or animate.
			ReadySpineAdd(1, 4, 1, 0);
			ReadySpineAdd(2, 5, 2, 0);
			ReadySpineAdd(3, 1003, 3, 0);
			ReadySpineAdd(4, 1303, 1, 0);
			ReadySpineAdd(5, 1208, 3, 0);
			ReadySpineAdd(6, 901, 3, 0);
			ReadySpineAdd(7, 902, 3, 0);
			ReadySpineAdd(8, 1204, 1, 0);
			ReadySpineAdd(9, 1403, 2, 0);

			// Only character 1 starts at x 0; the rest start at x -2000 or -3000. Step 17 moves 2,
			// 3, 4, 5, 8 and 9 with SetTargetPosition, while 7 is placed directly through its
			// transform in step 9 and 6 in Event31GiantSummon.
			SetTargetPosition(GetCharacterData(1), new Vector3(0f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-2000f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-2000f, -150f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-2000f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(-2000f, -180f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(6), new Vector3(-3000f, -300f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(7), new Vector3(-3000f, -300f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3(-2000f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3(-2000f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);

			// Character 1 starts at half speed with its sound off; step 9 turns the sound back on
			// and step 18 sets timeScaleRate back to 1.
			GetCharacterData(1).SetAnimation("damage", 0, "idle", true);
			GetCharacterData(1).spineSkeleton.timeScaleRate = 0.5f;

			GetCharacterData(1).soundEvent.SetSoundStatus(false);

			// The fire effect becomes a child of character 1's skeleton object, drawn one sorting
			// step above it. Event31GiantSummon later finds it under the name
			// "ScenarioFireEffect(Clone)", so that lookup depends on the prefab name and on the
			// instance keeping the clone suffix.
			GameObject instanceObjFire = null;
			string assetFire = "Prefabs/Particle/" + "ScenarioFireEffect";
			instanceObjFire = Resources.Load(assetFire) as GameObject;
			instanceObjFire = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, instanceObjFire);
			ParticleControl fireEffect = instanceObjFire.GetComponent<ParticleControl>();
			fireEffect.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			fireEffect.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			fireEffect.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			break;
		}

		// The base call comes after the layout, so the characters, targets and effect are already
		// in place when it runs.
		base.StartEvent ();
	}

	/// <summary>
	/// Coroutine that plays one step's visuals, keyed on talkCount and, for counts 0 and 34, also
	/// on strEventInfo. Cases wait with WaitForSeconds between actions, so SetOrderInfos after the
	/// switch runs only once the whole case has finished waiting. Counts with no case go straight
	/// to SetOrderInfos.
	/// </summary>
	protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute (mainNo, subNo, talkCount, strEventInfo);

		switch (talkCount) {
		case 0:
			switch (strEventInfo) {
			case "play":
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break;
			}
			break;

		case 1:
			ScenarioEffectObj Event_1_1_goAlphaObj = GetAbleSprite("ColorBg1Atlas", "white", true, -1, 0);
			Event_1_1_goAlphaObj.ThisSprite.alpha = 0f;
			Event_1_1_goAlphaObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, Event_1_1_goAlphaObj.ThisWiget, 0.8f, 0f, 0.5f, null, false);
			Event_1_1_goAlphaObj.ThisSprite.color = Color.red;
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

			// FireMobile is parented to the last maker's left illustration and sorted one above
			// PopupNowDepth. Step 7 later fades every ParticleControl under that same
			// illustration, which includes this effect.
			UISprite targetSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;

			GameObject effect = null;
			string assetPath = "Prefabs/Particle/" + "FireMobile";
			effect = Resources.Load(assetPath) as GameObject;
			effect = NGUITools.AddChild(targetSprite.cachedGameObject, effect);
			ParticleControl eggectParticle = effect.GetComponent<ParticleControl>();
			eggectParticle.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			eggectParticle.cachedTransform.localPosition = new Vector3(260f, 300f, 0f);
			eggectParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			break;

		case 2:
			// The panel sits two sorting steps above character 1, one above the StartEvent fire
			// effect, so the black sprite covers both. It fades to 0.9, eases to 0.6, then goes to
			// 1 over 1.5 s; the waits add up to 0.6 + 0.6 + 2 = 3.2 s before the scenario check.
			ScenarioEffectObj Event_1_2_goAlphaObj = GetAbleSprite("ColorBg3Atlas", "black", true, 0, 0);
			Event_1_2_goAlphaObj.ThisSprite.alpha = 0f;
			Event_1_2_goAlphaObj.thisPanel.sortingOrder = GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 2;
			Event_1_2_goAlphaObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, Event_1_2_goAlphaObj.ThisWiget, 0.9f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.6f);
			Event_1_2_goAlphaObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, Event_1_2_goAlphaObj.ThisWiget, 0.6f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.6f);
			Event_1_2_goAlphaObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, Event_1_2_goAlphaObj.ThisWiget, 1f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;

		// Steps 3 and 5 share one script. The maker's textComment is shown as a centered 1000 by
		// 300 label in Giant1Color with a black outline. It fades in, holds 2 s, fades out, and
		// after 2 more seconds the talk info advances before CheckScenarioRator. Steps 7, 8, 9,
		// 11, 12, 14 and 15 repeat this label pattern with the differences noted at each.
		case 3:
		case 5:
			string str3 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj3 = GetAbleLabel(str3, NGUIText.Alignment.Center, 1000);
			labelObj3.ThisLabel.color = Giant1Color;
			labelObj3.ThisWiget.width = 1000;
			labelObj3.ThisWiget.height = 300;
			labelObj3.ThisWiget.alpha = 0f;
			labelObj3.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelObj3.ThisLabel.effectColor = Color.black;
			labelObj3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj3.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj3.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;

		// Same label as steps 3 and 5, but the wait after the fade-out is 1 s and the step ends
		// with SetClickNext instead of advancing the talk info.
		case 7:
			string str7 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj7 = GetAbleLabel(str7, NGUIText.Alignment.Center, 1000);
			labelObj7.ThisLabel.color = Giant1Color;
			labelObj7.ThisWiget.width = 1000;
			labelObj7.ThisWiget.height = 300;
			labelObj7.ThisWiget.alpha = 0f;
			labelObj7.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelObj7.ThisLabel.effectColor = Color.black;
			labelObj7.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj7.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj7.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj7.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(1f);

			// View control is turned off here and is only turned back on at the end of step 9;
			// step 8 leaves it as it is.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			UISprite targetSprite7 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
			ParticleControl[] allParticle = targetSprite7.GetComponentsInChildren<ParticleControl>();
			// Every ParticleControl under the left illustration, the step 1 FireMobile included,
			// gets white at alpha 0; if none exist the loop does nothing.
			Color toColor7 = new Color(1f, 1f, 1f, 0f);
			for(int i = 0; i < allParticle.Length; i++){
				allParticle[i].SetColor(false, toColor7);
			}
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;

		// Shows the label as in step 3 but at 1.2 scale, then starts the giant summon animation.
		// The step returns without CheckScenarioRator or SetClickNext; the scene moves on only
		// through Event31GiantSummon and Event31GiantSummonRator, once the animation raises
		// "actFinish".
		case 8:
			string str8 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj8 = GetAbleLabel(str8, NGUIText.Alignment.Center, 1000);
			labelObj8.ThisLabel.color = Giant1Color;
			labelObj8.ThisWiget.width = 1000;
			labelObj8.ThisWiget.height = 300;
			labelObj8.ThisWiget.alpha = 0f;
			labelObj8.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelObj8.ThisLabel.effectColor = Color.black;
			labelObj8.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
			labelObj8.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj8.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj8.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj8.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);

			string spineAniBody = "SpineAni/SkeletonBody";
			// A new SkeletonBody object is created under this object and switched to the
			// GiantSummonEffect_GiantFace_1 spine. It plays "play" once on track 0, is drawn 100
			// sorting steps above PopupNowDepth, and runs at 0.6 speed.
			GameObject giantSummonObj = NGUITools.AddChild(cachedGameObject, Resources.Load(spineAniBody) as GameObject);
			SkeletonAnimation giantSummonSkeleton = giantSummonObj.GetComponent<SkeletonAnimation>();
			SingleInstance<SpineManager>.Instance.ChangeSpine(giantSummonSkeleton, "GiantSummonEffect_GiantFace_1", "GiantSummonSkeletonData", "play");
			giantSummonSkeleton.state.SetAnimation(0, "play", false);
			giantSummonSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			giantSummonSkeleton.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			giantSummonSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
			giantSummonSkeleton.timeScaleRate = 0.6f;
			// Subscribed in the same frame the animation is set, before the skeleton updates, so
			// the handler receives the animation's events, including "actFinish".
			giantSummonSkeleton.state.Event += Event31GiantSummon;
			SpineSoundEvent spineSound = (SpineSoundEvent)giantSummonObj.AddComponent<SpineSoundEvent>();
			spineSound.SetSpineSoundEvent(giantSummonSkeleton, "Sound_GamePlay_GiantSummonFace_1", 1, true);

			break;

		case 9:
			// GetUsedObject(0)'s current scale is doubled and the object fades out. After 1.5 s it
			// is recolored black at alpha 0 and faded back up to 1 while the view shakes.
			ScenarioEffectObj Event_1_9_alphaObj0 = GetUsedObject(0);
			Event_1_9_alphaObj0.cachedTransform.localScale *= 2f;
			Event_1_9_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_9_alphaObj0.ThisWiget, 0f, 0f, 1f, null, false);
			yield return new WaitForSeconds(1.5f);
			Event_1_9_alphaObj0.ThisSprite.color = Color.black;
			Event_1_9_alphaObj0.ThisSprite.alpha = 0f;
			Event_1_9_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_9_alphaObj0.ThisWiget, 1f, 0f, 1f, null, false);
			SetShake(3f, 20f, true);

			// Character 1's sound, muted in StartEvent, comes back on. Its x scale is set to -1 to
			// mirror it, while Event31GiantSummon sets it to 1.
			GetCharacterData(1).soundEvent.SetSoundStatus(true);

			GetCharacterData(1).spineSkeleton.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);

			// Character 7 is made transparent and faded in over 0.5 s while playing start_motion.
			// It is placed at (500, -250) through its transform rather than SetTargetPosition.
			GetCharacterData(7).spineSkeleton.SpineColor = new Color(1f, 1f, 1f, 0f);
			GetCharacterData(7).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(7).spineSkeleton, 1f, 0f, 0.5f, null, false);
			GetCharacterData(7).SetAnimation("start_motion", 1, "idle", true);
			GetCharacterData(7).spineSkeleton.cachedTransform.localPosition = new Vector3(500f, -250f, 0f);
			GetCharacterData(7).spineSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);

			yield return new WaitForSeconds(3f);

			// The label here uses Giant2Color without an outline and holds 3 s before fading. Then
			// the talk info advances, the scenario check runs, and view control, off since step 7,
			// is turned back on.
			string str9 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj9 = GetAbleLabel(str9, NGUIText.Alignment.Center, 1000);
			labelObj9.ThisLabel.color = Giant2Color;
			labelObj9.ThisWiget.width = 1000;
			labelObj9.ThisWiget.height = 300;
			labelObj9.ThisWiget.alpha = 0f;
			labelObj9.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj9.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(3f);
			labelObj9.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj9.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);

			break;

		case 11:
			// Steps 11, 14 and 15 show the Giant2Color label and end with SetClickNext; step 15
			// holds it 5 s instead of 2 s.
			string str11 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj11 = GetAbleLabel(str11, NGUIText.Alignment.Center, 1000);
			labelObj11.ThisLabel.color = Giant2Color;
			labelObj11.ThisWiget.width = 1000;
			labelObj11.ThisWiget.height = 300;
			labelObj11.ThisWiget.alpha = 0f;
			labelObj11.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj11.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj11.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj11.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;

		case 12:
			// Step 12 shows the same label but advances the talk info and calls CheckScenarioRator
			// instead of waiting for a click.
			string str12 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj12 = GetAbleLabel(str12, NGUIText.Alignment.Center, 1000);
			labelObj12.ThisLabel.color = Giant2Color;
			labelObj12.ThisWiget.width = 1000;
			labelObj12.ThisWiget.height = 300;
			labelObj12.ThisWiget.alpha = 0f;
			labelObj12.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj12.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj12.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj12.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;

		case 14:
			string str14 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj14 = GetAbleLabel(str14, NGUIText.Alignment.Center, 1000);
			labelObj14.ThisLabel.color = Giant2Color;
			labelObj14.ThisWiget.width = 1000;
			labelObj14.ThisWiget.height = 300;
			labelObj14.ThisWiget.alpha = 0f;
			labelObj14.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj14.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(2f);
			labelObj14.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj14.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;

		case 15:
			string str15 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelObj15 = GetAbleLabel(str15, NGUIText.Alignment.Center, 1000);
			labelObj15.ThisLabel.color = Giant2Color;
			labelObj15.ThisWiget.width = 1000;
			labelObj15.ThisWiget.height = 300;
			labelObj15.ThisWiget.alpha = 0f;
			labelObj15.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj15.ThisWiget, 1f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(5f);
			labelObj15.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj15.ThisWiget, 0f, 0f, 1.5f, null, false);
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;

		case 16:
			// Runs scale actions with the vector (0, 20, 0) on character 7 and then character 6,
			// one second apart. It then starts a 1 s fade of character 1 to alpha 0 and calls
			// CheckScenarioRator without waiting for that fade.
			yield return new WaitForSeconds(1f);
			GetCharacterData(7).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(7).commonCached, new Vector3(0f, 20f, 0f), 0f, 0.3f, null, false);
			yield return new WaitForSeconds(1f);
			GetCharacterData(6).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(6).commonCached, new Vector3(0f, 20f, 0f), 0f, 0.3f, null, false);
			yield return new WaitForSeconds(1f);
			GetCharacterData(1).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(1).spineSkeleton, 0f, 0f, 1f, null, false);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;

		case 17:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			// GetUsedObject(0)'s panel is put one sorting step above character 1 before the
			// line-up changes; the same object is faded out near the end of this step.
			GetUsedObject(0).thisPanel.sortingOrder = GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1;
			yield return new WaitForSeconds(1.2f);

			// Characters 4, 3, 2 and 1 move from their start positions to x between -550 and -250.
			// Characters 5, 8 and 9 play "dead" and move to x between 140 and 250.
			SetTargetPosition(GetCharacterData(4), new Vector3(-550f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-450f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-400f, -180f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(1), new Vector3(-250f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);

			GetCharacterData(1).SetAnimation("dead", 1);
			// Step 16 faded character 1 through its skeleton; here its SpineColor is set to
			// Color.white, which has alpha 1.
			GetCharacterData(1).spineSkeleton.SpineColor = Color.white;

			GetCharacterData(5).SetAnimation("dead", 1);
			GetCharacterData(8).SetAnimation("dead", 1);
			GetCharacterData(9).SetAnimation("dead", 1);

			SetTargetPosition(GetCharacterData(5), new Vector3(140f, -120f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3(250f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3(200f, -350f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);

			ScenarioEffectObj Event_1_17_ItemObj = GetAbleSprite("EventItem2Atlas", "item");
			Event_1_17_ItemObj.cachedTransform.localPosition = new Vector3(400f, 0f, 0f);

			yield return new WaitForSeconds(2f);
			ScenarioEffectObj Event_1_17_mkAlphaObj = GetUsedObject(0);
			Event_1_17_mkAlphaObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_17_mkAlphaObj.ThisWiget, 0f, 0f, 1f, null, false);
			yield return new WaitForSeconds(1.5f);

			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);

			break;

		// Character 1 plays scenario_1 then idle_battle at timeScaleRate 1, replacing the 0.5 from
		// StartEvent. View control stays off during the 2 s wait.
		case 18:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			GetCharacterData(1).SetAnimation("scenario_1", 1, "idle_battle");
			GetCharacterData(1).spineSkeleton.timeScaleRate = 1f;
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			break;

		case 22:
			// Moves and zooms the view; the 1.5 zoom set here is set back to 1 in step 26.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			SetViewMoveTo(new Vector3(100f, 0f, 0f), 1f, ScenarioEaseType.easeIn);
			SetViewZoom(ScenarioEaseType.easeIn, 1.5f, 1f);

			// Started by name because Unity's StopCoroutine(string) only stops coroutines started
			// with the string overload, and step 26 stops it that way. Started from an IEnumerator
			// instead, its endless loop would keep running.
			StartCoroutine("Event31_22_Rator");

			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			break;

		case 24:

			// Builds two boxes, each a scenario_view_box sprite sized 200 by 200 at x -30 and 150.
			// Each box has two item sprites parented to its sprite transform, so they move and
			// pulse with it. Reparenting keeps world scale, but the later local 0.8 on each item,
			// under a box already at 0.8, leaves the items at 0.8 × 0.8 = 0.64 of the box's parent
			// scale.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);

			ScenarioEffectObj box0 = GetAbleSprite("Scenario_Box_Atlas", "scenario_view_box", false, 2, 0);
			ScenarioEffectObj boxItem0 = GetAbleSprite("BoxItem10Atlas", "image", false, 4, 0);
			ScenarioEffectObj boxItem1 = GetAbleSprite("BoxItem14Atlas", "image", false, 3, 0);
			boxItem0.cachedTransform.parent = box0.ThisSprite.cachedTransform;
			boxItem1.cachedTransform.parent = box0.ThisSprite.cachedTransform;

			box0.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			boxItem0.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			boxItem1.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);

			ScenarioEffectObj box1 = GetAbleSprite("Scenario_Box_Atlas", "scenario_view_box", false, 2, 0);
			ScenarioEffectObj boxItem2 = GetAbleSprite("BoxItem11Atlas", "image", false, 4, 0);
			ScenarioEffectObj boxItem3 = GetAbleSprite("BoxItem13Atlas", "image", false, 3, 0);
			boxItem2.cachedTransform.parent = box1.ThisSprite.cachedTransform;
			boxItem3.cachedTransform.parent = box1.ThisSprite.cachedTransform;

			box1.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			boxItem2.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			boxItem3.ThisSprite.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);

			box0.ThisSprite.width = 200;
			box0.ThisSprite.height = 200;
			box1.ThisSprite.width = 200;
			box1.ThisSprite.height = 200;

			box0.cachedTransform.localPosition = new Vector3(-30f, 100f, 0f);
			box1.cachedTransform.localPosition = new Vector3(150f, 100f, 0f);

			StaticCoroutine.Instance.PingPong(box0.cachedGameObject);
			StaticCoroutine.Instance.PingPong(box1.cachedGameObject);

			yield return new WaitForSeconds(1.5f);

			// After 1.5 s the first item of each box (BoxItem10 and BoxItem11) fades out. Each box
			// also gets an Electric_Scenario_27_1 particle sorted two steps above its panel.
			boxItem0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, boxItem0.ThisWiget, 0f, 0f, 0.5f, null, false);
			boxItem2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, boxItem2.ThisWiget, 0f, 0f, 0.5f, null, false);
			string strParticle = "Electric_Scenario_27_1";
			ParticleControl eggectParticle0 = null;
			{
				GameObject boxEffect = null;
				string asset = "Prefabs/Particle/" + strParticle;
				boxEffect = Resources.Load(asset) as GameObject;
				boxEffect = NGUITools.AddChild(box0.cachedGameObject, boxEffect);
				eggectParticle0 = boxEffect.GetComponent<ParticleControl>();
			}
			eggectParticle0.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			eggectParticle0.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			eggectParticle0.SetSortingOrder(box0.thisPanel.sortingOrder + 2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			ParticleControl eggectParticle1 = null;
			{
				GameObject boxEffect = null;
				string asset = "Prefabs/Particle/" + strParticle;
				boxEffect = Resources.Load(asset) as GameObject;
				boxEffect = NGUITools.AddChild(box1.cachedGameObject, boxEffect);
				eggectParticle1 = boxEffect.GetComponent<ParticleControl>();
			}
			eggectParticle1.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			eggectParticle1.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			eggectParticle1.SetSortingOrder(box1.thisPanel.sortingOrder + 2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			yield return new WaitForSeconds(1f);

			// CheckScenarioRator and view control come one second before the final fades, so those
			// fades and SetOrderInfos run after them. The step waits 1.5 + 1 + 1 = 3.5 s in all.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);

			yield return new WaitForSeconds(1f);

			boxItem3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, boxItem3.ThisWiget, 0f, 0f, 1f, null, false);
			boxItem1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, boxItem1.ThisWiget, 0f, 0f, 1f, null, false);
			box0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, box0.ThisWiget, 0f, 0f, 1f, null, false);
			box1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, box1.ThisWiget, 0f, 0f, 1f, null, false);
			break;

		case 26:
			// Sets GetUsedObject(0) to panel order 1, tints it red and pulses its alpha 0.8, 0.3,
			// 0.8, 0.3 at 0.5 s intervals while the view shakes.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			SetShake(6f, 8f, true);
			ScenarioEffectObj Event_1_26_alphaObj0 = GetUsedObject(0);
			Event_1_26_alphaObj0.thisPanel.sortingOrder = 1;
			Event_1_26_alphaObj0.ThisSprite.color = Color.red;
			Event_1_26_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_26_alphaObj0.ThisWiget, 0.8f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.5f);
			Event_1_26_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_26_alphaObj0.ThisWiget, 0.3f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.5f);
			Event_1_26_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_26_alphaObj0.ThisWiget, 0.8f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.5f);
			Event_1_26_alphaObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_26_alphaObj0.ThisWiget, 0.3f, 0f, 0.5f, null, false);
			yield return new WaitForSeconds(0.5f);

			GameObject instanceObj26 = null;
			string asset26 = "Prefabs/Particle/" + "BossEffect_3";
			instanceObj26 = Resources.Load(asset26) as GameObject;
			// BossEffect_3 sits one sorting step behind character 5 and has ignoreTimeScale set.
			instanceObj26 = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, instanceObj26);
			ParticleControl bossParticleControl = instanceObj26.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			bossParticleControl.cachedTransform.localPosition = new Vector3(0f, 150f, 0f);
			bossParticleControl.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder - 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			bossParticleControl.ignoreTimeScale = true;

			SetViewZoom(ScenarioEaseType.easeOut, 1f, 1f);

			GetCharacterData(5).SetAnimation("scenario_2", 1, "idle_battle");
			yield return new WaitForSeconds(1f);
			// WhiteValue jumps to 1 and, 0.5 s later, Event31_26_Rator brings it back to 0 over 1
			// s.
			GetCharacterData(5).spineSkeleton.WhiteValue = 1f;
			GetCharacterData(5).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, GetCharacterData(5).commonCached, new Vector3(0f, 20f, 1f), 0f, 0.3f);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(Event31_26_Rator(GetCharacterData(5).spineSkeleton, 0f,	1f));
			GetCharacterData(5).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, GetCharacterData(5).commonCached, new Vector3(1.5f, 1.5f, 1f), 0f, 0.3f);
			SetShake(2f, 30f, true);
			// Stopping by name ends the flicker loop from step 22; the children it named
			// EleParticle1 and EleParticle2 are then deactivated. Find returns null when those
			// children are absent, so this step relies on step 22 having run first.
			StopCoroutine("Event31_22_Rator");
			GetCharacterData(5).spineSkeleton.cachedTransform.Find("EleParticle1").gameObject.SetActive(false);
			GetCharacterData(5).spineSkeleton.cachedTransform.Find("EleParticle2").gameObject.SetActive(false);
			yield return new WaitForSeconds(1f);

			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);

			break;

		case 34:
			// For "talk" only the scenario check runs; for "finish" it waits 1 s, then calls
			// SetScenarioFinish. Any other string does nothing here.
			switch (strEventInfo) {
			case "talk":
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break; 

			case "finish":
				yield return new WaitForSeconds(1f);
				SetScenarioFinish();
				break;
			}
			break;
		}

		// Runs after every case once its waits are over, including talk counts that have no case.
		SetOrderInfos();

		yield return null;
		yield break;
	}

	/// <summary>
	/// Spine event handler attached in step 8, reacting only to the event whose string form is
	/// "actFinish". On that event it hides GetUsedObject(1), flashes a red sprite from alpha 1 to 0
	/// and zooms the view to 1.5 toward (-300, -100). It also places character 6 at (-500, -250),
	/// returns character 1 to idle at scale 1 and hides its fire effect. Finally it starts
	/// Event31GiantSummonRator to restore the view and allow the next click.
	/// </summary>
	public void Event31GiantSummon(Spine.AnimationState state, int trackIndex, Spine.Event e){
		string animationName = state.GetCurrent(trackIndex).animation.name;
		string name = e.ToString();
		switch (name) {
		case "actFinish":

			ScenarioEffectObj Event_1_31_giantSummonObj0 = GetUsedObject(1);
			Event_1_31_giantSummonObj0.ThisSprite.alpha = 0f;
			ScenarioEffectObj Event_1_31_colorBgObj0 = GetAbleSprite("ColorBg2Atlas", "red", true, 100, 0);
			Event_1_31_colorBgObj0.ThisSprite.alpha = 1f;
			Event_1_31_colorBgObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, Event_1_31_colorBgObj0.ThisWiget, 0f, 0f, 1f, null, false);

			SetViewZoom(ScenarioEaseType.easeIn, 1.5f, 0.5f);
			SetViewMoveTo(new Vector3(-300f, -100f, 0f), 0.5f, ScenarioEaseType.easeIn);

			GetCharacterData(6).SetAnimation("start_motion", 1, "idle", true);
			GetCharacterData(6).spineSkeleton.cachedTransform.localPosition = new Vector3(-500f, -250f, 0f);

			SetShake(3f, 20f, true);
			GetCharacterData(1).SetAnimation("idle", 0, "idle", true);
			GetCharacterData(1).spineSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			// Uses the name the StartEvent fire effect carries; if that child is missing or
			// renamed, Find returns null and this line throws.
			GetCharacterData(1).spineSkeleton.cachedTransform.Find("ScenarioFireEffect(Clone)").gameObject.SetActive(false);
			StartCoroutine("Event31GiantSummonRator");

			break;
		}
	}

	/// <summary>
	/// One second after "actFinish" it returns the view to zoom 1 at the origin, and 2 s later
	/// calls SetClickNext, which is how step 8 finishes.
	/// </summary>
	IEnumerator Event31GiantSummonRator(){
		yield return new WaitForSeconds(1f);
		SetViewZoom(ScenarioEaseType.easeIn, 1f, 1f);
		SetViewMoveTo(new Vector3(0f, 0f, 0f), 1f, ScenarioEaseType.easeIn);
		yield return new WaitForSeconds(2f);
		MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
	}

	/// <summary>
	/// Creates two Electric_Scenario_27_1 effects on character 5 at x 200 and 150, one sorting step
	/// above it with ignoreTimeScale set. It names them EleParticle1 and EleParticle2 so step 26
	/// can find them.
	/// </summary>
	IEnumerator Event31_22_Rator(){
		string strParticle = "Electric_Scenario_27_1";
		ParticleControl bossParticleControl1 = null;
		ParticleControl bossParticleControl2 = null;
		{
			GameObject effect = null;
			string asset = "Prefabs/Particle/" + strParticle;
			effect = Resources.Load(asset) as GameObject;
			effect = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, effect);
			bossParticleControl1 = effect.GetComponent<ParticleControl>();
		}
		bossParticleControl1.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		bossParticleControl1.cachedTransform.localPosition = new Vector3(200f, 50f, 0f);
		bossParticleControl1.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		bossParticleControl1.ignoreTimeScale = true;
		bossParticleControl1.cachedGameObject.name = "EleParticle1";
		{
			GameObject effect = null;
			string asset = "Prefabs/Particle/" + strParticle;
			effect = Resources.Load(asset) as GameObject;
			effect = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, effect);
			bossParticleControl2 = effect.GetComponent<ParticleControl>();
		}
		bossParticleControl2.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		bossParticleControl2.cachedTransform.localPosition = new Vector3(150f, 50f, 0f);
		bossParticleControl2.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		bossParticleControl2.ignoreTimeScale = true;
		bossParticleControl2.cachedGameObject.name = "EleParticle2";

		// The loop never exits on its own. It toggles the two effects off and on in turn every 0.2
		// s, so each is toggled every 0.4 s until step 26 stops the coroutine by name.
		while(true){
			yield return new WaitForSeconds(0.2f);
			bossParticleControl1.cachedGameObject.SetActive(false);
			bossParticleControl1.cachedGameObject.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			bossParticleControl2.cachedGameObject.SetActive(false);
			bossParticleControl2.cachedGameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Moves targetSkeleton.WhiteValue in a straight line from its starting value to toWhite over
	/// duration seconds, one update per frame. duration must be above zero since it divides timer.
	/// Example from step 26: start 1, toWhite 0, duration 1; a frame with timer 0.25 writes 0.75,
	/// and the first frame past 1 s writes 0 and exits.
	/// </summary>
	IEnumerator Event31_26_Rator(SkeletonAnimation targetSkeleton, float toWhite, float duration){
		float timer = 0f;
		float startValue = targetSkeleton.WhiteValue;
		while (true) {
			timer += Time.deltaTime;
			bool isFinish = false;
			// Clamping timer to duration on the last frame makes perc exactly 1, so the final
			// value is toWhite before the loop breaks.
			if (timer > duration) {
				timer = duration;
				isFinish = true;
			}
			float perc = timer / duration;
			targetSkeleton.WhiteValue = Mathf.Lerp (startValue, toWhite, perc);
			if (isFinish) {
				break;
			}
			yield return null;
		}
		yield break;
	}
}
