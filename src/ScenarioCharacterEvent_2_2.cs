/*
 * Plays the timed scenario scene for main number 2, sub number 2. The static EventFunc passes talk
 * steps to a ScenarioCharacterBasic popup. StartEvent places thirteen spine characters and three
 * transparent illustration sprites, and ScenarioEventExecute runs each step as a coroutine. Steps
 * 11 and 21 switch the lastExecuteMaker's view control off while they play. Step 11 switches it
 * back on itself. Step 21 leaves that, and its CheckScenarioRator call, to
 * Effect_2_21_DelegateRator, which only starts when the red flash's fade-in action finishes. The
 * sprites are fetched again by tag numbers 1 to 4 through GetUsedObjectTag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_2_2 : ScenarioCharacterEvent {
	public ScenarioCharacterEvent_2_2(){
	}
	
	/// <summary>
	/// Runs once, before EventFunc is first called or an instance is first built, so the prefab
	/// path is in place when Show or Popup is reached.
	/// </summary>
	static ScenarioCharacterEvent_2_2() {
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_2";
	}
	
	protected override void onInit() {
		base.onInit ();
	}
	
	public override void OnStart() {
		base.OnStart();
	}
	
	/// <summary>
	/// Returns true only for the handled steps: 0, 11 and 21 with any info, and 32 with "talk" or
	/// "finish". Steps 11 and 21 call SetScenarioTalkEvent without an info string, so (21, "x")
	/// returns true while (32, "x") returns false.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo){
		int mainNo = 2;
		int subNo = 2;
		
		bool isString = true;
		
		switch(talkCount)
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>.Show()
				.SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
			break;
		case 11:
		case 21:
			PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount);
			break;
		case 32:
			switch(strEventInfo){
			case "talk" :
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
				break;
			case "finish" :
				PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
				break;
			default:
				isString = false;
				break;
			}
			break;
		default:
			isString = false;
			break;
		}
		
		return isString;
	}
	
	/// <summary>
	/// Only scEventInfo "play" places anything, and base.StartEvent is called after it in every
	/// case.
	/// </summary>
	protected override void StartEvent (){
		switch(scEventInfo){
		case "play" :
			ReadyBg("StageBg2_1_Maker");
			
			ReadySpineAdd(1, 4);
			ReadySpineAdd(2, 5,2);
			ReadySpineAdd(3, 1303,3);
			ReadySpineAdd(4, 2104,2);
			ReadySpineAdd(5, 2002);
			ReadySpineAdd(6, 2003,2);
			ReadySpineAdd(7, 2004,3);
			
			ReadySpineAdd(8, 2901);
			ReadySpineAdd(9, 2902,2);
			ReadySpineAdd(10, 2903,3);
			
			ReadySpineAdd(11, 2001,3);
			
			ReadySpineAdd(12, 2206,2);
			ReadySpineAdd(13, 2205);

			// Characters 1 to 4 start offset to the left, facing right. Characters 5 to 13 start
			// 1000 units to the right, facing left, and walk in during step 11 and the step 21
			// delegate.
			SetTargetPosition(GetCharacterData(1), new Vector3(-700, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-750, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-800, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-850, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
			
			SetTargetPosition(GetCharacterData(5), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(6), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(7), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(8), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(9), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(10), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			
			SetTargetPosition(GetCharacterData(11), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			
			SetTargetPosition(GetCharacterData(12), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(13), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);

			// The sprites start fully transparent. Their last arguments, 1 to 3, match the tags
			// that GetUsedObjectTag reads in steps 11 and 21 and in the delegate coroutine.
			GetAbleSprite("IllustBattle_2002_Atlas", "illust_battle", false, 10, 1).ThisSprite.alpha = 0;
			GetAbleSprite("IllustBattle_2003_Atlas", "illust_battle", false, 11, 2).ThisSprite.alpha = 0;
			GetAbleSprite("IllustBattle_2004_Atlas", "illust_battle", false, 12, 3).ThisSprite.alpha = 0;
			break;
		}
		
		base.StartEvent ();
	}
	
	/// <summary>
	/// Every path ends with SetOrderInfos and a one-frame yield. This includes step 21, which
	/// reaches them right after starting the red fade rather than after its finish callback.
	/// </summary>
	protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute (mainNo, subNo, talkCount, strEventInfo);
		
		switch(talkCount)
		{
		case 0:
			switch(strEventInfo){
			case "play" :
				// Step 0: four characters walk in on their own timings. Character 4 heads past the
				// group to x 100, steps back to -100 after 3.5 s, and settles at 0 after another
				// 1.5 s. CheckScenarioRator follows 1.7 s later, 6.7 s in all.
				SetMoveTo(GetCharacterData(1), new Vector3(-300, GetCharacterData(1).spineTransform.localPosition.y, 0)
				          , 2.5f, ScenarioEaseType.linear);
				SetMoveTo(GetCharacterData(2), new Vector3(-500, GetCharacterData(2).spineTransform.localPosition.y, 0)
				          , 2.2f, ScenarioEaseType.linear);
				SetMoveTo(GetCharacterData(3), new Vector3(-400, GetCharacterData(3).spineTransform.localPosition.y, 0)
				          , 2.1f, ScenarioEaseType.linear);
				SetMoveTo(GetCharacterData(4), new Vector3(100, GetCharacterData(4).spineTransform.localPosition.y, 0)
				          , 2.7f, ScenarioEaseType.linear);
				
				yield return new WaitForSeconds(3.5f);
				
				SetMoveTo(GetCharacterData(4), new Vector3(-100, GetCharacterData(4).spineTransform.localPosition.y, 0)
				          , 1.0f, ScenarioEaseType.linear);
				
				yield return new WaitForSeconds(1.5f);
				SetMoveTo(GetCharacterData(4), new Vector3(0, GetCharacterData(4).spineTransform.localPosition.y, 0)
				          , 1.0f, ScenarioEaseType.linear);
				
				yield return new WaitForSeconds(1.7f);
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			}
			break;
		case 11:
			// View control stays off through this step and is switched back on only after
			// CheckScenarioRator at its end.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			SetMoveTo(GetCharacterData(5), new Vector3(300, GetCharacterData(5).spineTransform.localPosition.y, 0)
			          , 2.5f, ScenarioEaseType.linear);
			SetMoveTo(GetCharacterData(6), new Vector3(500, GetCharacterData(6).spineTransform.localPosition.y, 0)
			          , 2.2f, ScenarioEaseType.linear);
			SetMoveTo(GetCharacterData(7), new Vector3(400, GetCharacterData(7).spineTransform.localPosition.y, 0)
			          , 2.1f, ScenarioEaseType.linear);
			
			yield return new WaitForSeconds(3.0f);
			
			// Tags 1 to 3 are the illustration sprites that StartEvent placed transparent.
			ScenarioEffectObj targetObj1 = GetUsedObjectTag(1);
			ScenarioEffectObj targetObj2 = GetUsedObjectTag(2);
			ScenarioEffectObj targetObj3 = GetUsedObjectTag(3);
			
			targetObj1.ThisSprite.alpha = 1.0f;
			targetObj2.ThisSprite.alpha = 1.0f;
			targetObj3.ThisSprite.alpha = 1.0f;
			
			// With a bottom pivot, each 1.5x sprite starts at y -800. The moveBy of 800 below
			// raises it to y 0, and the later -800 move puts it back.
			targetObj1.ThisSprite.pivot = UIWidget.Pivot.Bottom;
			targetObj2.ThisSprite.pivot = UIWidget.Pivot.Bottom;
			targetObj3.ThisSprite.pivot = UIWidget.Pivot.Bottom;
			targetObj1.cachedTransform.localPosition = new Vector3(-450, -800, 0);
			targetObj2.cachedTransform.localPosition = new Vector3(0, -800, 0);
			targetObj3.cachedTransform.localPosition = new Vector3(450, -800, 0);
			targetObj1.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1);
			targetObj2.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1);
			targetObj3.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1);
			
			// Each sprite starts rising 0.2 s after the one before, so they arrive staggered from
			// left to right.
			targetObj1.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj1, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetObj2.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj2, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetObj3.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj3, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			
			
			string eyeEffect = string.Empty;
			eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
			
			// The electric particles are parented to the sprites so they move with them: one on
			// sprite 1 and two each on sprites 2 and 3. Sorting offsets 11, 12 and 13 above
			// characterAreaPanel layer each sprite's particles over those of the sprite before.
			GameObject effect = Resources.Load (eyeEffect) as GameObject;
			effect = NGUITools.AddChild(targetObj1.cachedGameObject, effect);
			ParticleControl bossParticleControl = effect.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
			bossParticleControl.cachedTransform.localPosition = new Vector3(75, 120, 0);
			bossParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder+11, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			effect = Resources.Load (eyeEffect) as GameObject;
			effect = NGUITools.AddChild(targetObj2.cachedGameObject, effect);
			bossParticleControl = effect.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
			bossParticleControl.cachedTransform.localPosition = new Vector3(45, 125, 0);
			bossParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder+12, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			effect = Resources.Load (eyeEffect) as GameObject;
			effect = NGUITools.AddChild(targetObj2.cachedGameObject, effect);
			bossParticleControl = effect.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
			bossParticleControl.cachedTransform.localPosition = new Vector3(90, 125, 0);
			bossParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder+12, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			effect = Resources.Load (eyeEffect) as GameObject;
			effect = NGUITools.AddChild(targetObj3.cachedGameObject, effect);
			bossParticleControl = effect.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
			bossParticleControl.cachedTransform.localPosition = new Vector3(-20, 140, 0);
			bossParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder+13, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			effect = Resources.Load (eyeEffect) as GameObject;
			effect = NGUITools.AddChild(targetObj3.cachedGameObject, effect);
			bossParticleControl = effect.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1, 1, 1);
			bossParticleControl.cachedTransform.localPosition = new Vector3(30, 140, 0);
			bossParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder+13, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			// The sprites hold for 2.5 s after the last particle is added, then drop back by 800
			// in the same staggered order.
			yield return new WaitForSeconds(2.5f);

			targetObj1.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj1, new Vector3(0, -800, 0), 0, 0.3f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetObj2.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj2, new Vector3(0, -800, 0), 0, 0.3f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetObj3.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                       targetObj3, new Vector3(0, -800, 0), 0, 0.3f, null, false);
			
			
			yield return new WaitForSeconds(0.5f);
			ScenarioManager.Instance.CheckScenarioRator();
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
			break;
		case 21:
			// Raises the sprites by 800 from wherever step 11 left them, then starts the red
			// flash.
			ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false);
			ScenarioEffectObj targetBoss1 = GetUsedObjectTag(1);
			ScenarioEffectObj targetBoss2 = GetUsedObjectTag(2);
			ScenarioEffectObj targetBoss3 = GetUsedObjectTag(3);
			
			targetBoss1.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                        targetBoss1, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetBoss2.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                        targetBoss2, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			yield return new WaitForSeconds(0.2f);
			targetBoss3.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut,
			                                        targetBoss3, new Vector3(0, 800, 0), 0, 0.5f, null, false);
			
			yield return new WaitForSeconds(1.0f);
			// Effect_2_21_Delegate is passed as the fade's finish delegate, so the rest of the
			// sequence continues from there and this step never calls CheckScenarioRator itself.
			ActionFinishDelegate finishDelegate = Effect_2_21_Delegate;
			// A white sprite tinted red, scaled 2x and started at alpha 0. Tag 4 lets the delegate
			// coroutine fetch it again to fade it out.
			ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas", "white", true, 14, 4);
			targetBg.ThisSprite.color = Color.red;
			targetBg.ThisSprite.alpha = 0.0f;
			targetBg.cachedTransform.localScale = new Vector3(2, 2, 1);
			
			targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget,
			                                      1.0f, 0.0f, 0.5f, finishDelegate);
			break;
		case 32:
			// "talk" only calls CheckScenarioRator; "finish" waits one second, then calls
			// SetScenarioFinish.
			switch(strEventInfo){
			case "talk" :
				ScenarioManager.Instance.CheckScenarioRator();
				break;
			case "finish" :
				yield return new WaitForSeconds(1.0f);
				SetScenarioFinish();
				break;
			}
			break;
		}
		
		SetOrderInfos();
		yield return null;
	}
	
	/// <summary>
	/// Matches the ActionFinishDelegate signature and ignores the object passed in. The rest runs
	/// as a coroutine so that it can wait.
	/// </summary>
	private void Effect_2_21_Delegate(GameObject targetObj){
		StartCoroutine(Effect_2_21_DelegateRator());
	}
	
	/// <summary>
	/// Fades the red flash back to alpha 0, hides the three illustration sprites, pans the view,
	/// and brings characters 8 to 13 in to x 530 to 720. The 2.5 s wait matches the longest timing
	/// given to these moves. Only then does it call CheckScenarioRator and switch view control back
	/// on, undoing the switch-off made in step 21.
	/// </summary>
	private IEnumerator Effect_2_21_DelegateRator(){
		ScenarioEffectObj targetBg = GetUsedObjectTag(4);
		targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget,
		                                      0.0f, 0.0f, 0.5f);
		GetUsedObjectTag(1).cachedGameObject.SetActive(false);
		GetUsedObjectTag(2).cachedGameObject.SetActive(false);
		GetUsedObjectTag(3).cachedGameObject.SetActive(false);
		
		SetViewMoveBy(new Vector3(150, 0, 0), 1.0f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(8), new Vector3(570, GetCharacterData(8).spineTransform.localPosition.y, 0)
		          , 2.2f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(9), new Vector3(600, GetCharacterData(9).spineTransform.localPosition.y, 0)
		          , 2.3f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(10), new Vector3(530, GetCharacterData(10).spineTransform.localPosition.y, 0)
		          , 2.1f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(11), new Vector3(720, GetCharacterData(11).spineTransform.localPosition.y, 0)
		          , 2.4f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(12), new Vector3(700, GetCharacterData(12).spineTransform.localPosition.y, 0)
		          , 2.5f, ScenarioEaseType.linear);
		SetMoveTo(GetCharacterData(13), new Vector3(660, GetCharacterData(13).spineTransform.localPosition.y, 0)
		          , 2.4f, ScenarioEaseType.linear);
		
		yield return new WaitForSeconds(2.5f);
		ScenarioManager.Instance.CheckScenarioRator();
		ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true);
	}
}
