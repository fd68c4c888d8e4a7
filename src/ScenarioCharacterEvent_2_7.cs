/*
 * Runs the character event for main 2, sub 7. A left group of characters walks in, then a right
 * group, then three illustrations slide up with electric particles and slide away. EventFunc tells
 * the scenario flow which talk steps this event handles. StartEvent stages the background,
 * characters and hidden illustrations for the play info, and ScenarioEventExecute runs each step
 * as a coroutine. Steps 0 and 6 end by calling ScenarioManager.CheckScenarioRator, and step 12
 * either does the same or finishes the scenario.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class ScenarioCharacterEvent_2_7 : ScenarioCharacterEvent
{
    /// <summary>
    /// Assigns this event's prefab path to _PopupName before the class is first used.
    /// </summary>
    static ScenarioCharacterEvent_2_7()
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_7";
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
	/// Returns true only for talk counts 0, 6 and 12, and for 12 only with the info talk or finish;
	/// e.g. (12, "play") and (3, anything) return false. Count 0 opens the event through Show()
	/// with the play setup, while 6 and 12 go through Popup() and SetScenarioTalkEvent.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
        int mainNo = 2;
        int subNo = 7;

        bool isNext = true;
        switch (talkCount)
        {
            case 0:
                Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                break;
            case 6:
                Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount);
                break;
            case 12:
                switch (strEventInfo)
                {
                    case "talk":
                        Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    case "finish":
                        Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    default:
                        isNext = false;
                        break;
                }
                break;
            default:
                isNext = false;
                break;
        }

        return isNext;
	}

	/// <summary>
	/// Staging runs only when scEventInfo is play, and base.StartEvent is called afterwards
	/// whatever the info is.
	/// </summary>
	protected override void StartEvent()
	{
        switch (scEventInfo)
        {
            case "play":
                //BG
                ReadyBg("StageBg2_2_Maker");

                // Adds seven spine characters in slots 1 to 7. Slots 1 to 4 form the left group
                // moved in step 0, and slots 5 to 7 form the right group moved in step 6.
                ReadySpineAdd(1, 4, 1);
                ReadySpineAdd(2, 5, 3);
                ReadySpineAdd(3, 1303, 2);
                ReadySpineAdd(4, 2104, 2);

                ReadySpineAdd(5, 2101, 1);
                ReadySpineAdd(6, 2103, 2);
                ReadySpineAdd(7, 2202, 3);

                // These moveBy offsets shift the left group 700 to 850 units left, facing right,
                // and the right group 1000 units right, facing left, so steps 0 and 6 can walk
                // them to their marks.
                SetTargetPosition(GetCharacterData(1), new Vector3(-700.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2), new Vector3(-750.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(3), new Vector3(-800.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(4), new Vector3(-850.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);

                SetTargetPosition(GetCharacterData(5), new Vector3(1000.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(6), new Vector3(1000.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                SetTargetPosition(GetCharacterData(7), new Vector3(1000.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);

                // All three illustrations start fully transparent; step 6 sets the objects from
                // GetUsedObjectTag(1) to (3) to full alpha.
                AbleSprite illust1 = GetAbleSprite("IllustBattle_2101_Atlas", "illust_battle", false, 10, 1);
                AbleSprite illust2 = GetAbleSprite("IllustBattle_2103_Atlas", "illust_battle", false, 11, 2);
                AbleSprite illust3 = GetAbleSprite("IllustBattle_2202_Atlas", "illust_battle", false, 12, 3);
                illust1.ThisSprite.alpha = 0.0f;
                illust2.ThisSprite.alpha = 0.0f;
                illust3.ThisSprite.alpha = 0.0f;
                break;
        }
        base.StartEvent();
	}

	/// <summary>
	/// Each case yields on its waits, and the flow moves on only when a case calls
	/// CheckScenarioRator or SetScenarioFinish. SetOrderInfos runs after whichever case ran,
	/// unmatched ones included.
	/// </summary>
	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // Walks the left group in at different speeds while keeping each
                        // character's current y: x targets -300, -500, -400 and 0 over 2.5, 2.2,
                        // 2.1 and 2.7 seconds.
                        SetMoveTo(GetCharacterData(1), new Vector3(-300.0f, GetCharacterData(1).spineTransform.localPosition.y, 0.0f), 2.5f, ScenarioEaseType.linear, true);
                        SetMoveTo(GetCharacterData(2), new Vector3(-500.0f, GetCharacterData(2).spineTransform.localPosition.y, 0.0f), 2.2f, ScenarioEaseType.linear, true);
                        SetMoveTo(GetCharacterData(3), new Vector3(-400.0f, GetCharacterData(3).spineTransform.localPosition.y, 0.0f), 2.1f, ScenarioEaseType.linear, true);
                        SetMoveTo(GetCharacterData(4), new Vector3( 0.0f, GetCharacterData(4).spineTransform.localPosition.y, 0.0f), 2.7f, ScenarioEaseType.linear, true);
                        // The 3.5 second wait outlasts the slowest 2.7 second move before the
                        // scenario advances.
                        yield return new WaitForSeconds(3.5f);
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;
            case 6:
                //이펙트
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                // View control is switched off above for the whole effect and restored at the end.
                // The right group walks to x 300, 500 and 400; the slowest takes 2.5 seconds,
                // inside the 3 second wait that follows.
                SetMoveTo(GetCharacterData(5), new Vector3(300.0f, GetCharacterData(5).spineTransform.localPosition.y, 0.0f), 2.5f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(6), new Vector3(500.0f, GetCharacterData(6).spineTransform.localPosition.y, 0.0f), 2.2f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(7), new Vector3(400.0f, GetCharacterData(7).spineTransform.localPosition.y, 0.0f), 2.1f, ScenarioEaseType.linear, true);

                yield return new WaitForSeconds(3.0f);

                ScenarioEffectObj illust1 = GetUsedObjectTag(1);
                ScenarioEffectObj illust2 = GetUsedObjectTag(2);
                ScenarioEffectObj illust3 = GetUsedObjectTag(3);

                illust1.ThisSprite.alpha = 1.0f;
                illust2.ThisSprite.alpha = 1.0f;
                illust3.ThisSprite.alpha = 1.0f;

                // With a bottom pivot, each illustration sits at y -800, spread across x -450, 0
                // and 450, and is scaled 1.5 on x and y.
                illust1.ThisSprite.pivot = UIWidget.Pivot.Bottom;
				illust2.ThisSprite.pivot = UIWidget.Pivot.Bottom;
				illust3.ThisSprite.pivot = UIWidget.Pivot.Bottom;
				illust1.cachedTransform.localPosition = new Vector3(-450.0f, -800.0f, 0.0f);
				illust2.cachedTransform.localPosition = new Vector3( 0.0f, -800.0f, 0.0f);
				illust3.cachedTransform.localPosition = new Vector3( 450.0f, -800.0f, 0.0f);
                illust1.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                illust2.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                illust3.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                
                // Each illustration slides up by 800 to y 0 over 0.5 seconds, started 0.2 seconds
                // apart, so the third starts at 0.4 seconds and lands at 0.9.
                illust1.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust1, new Vector3(0.0f, 800.0f, 0.0f), 0.0f, 0.5f);
                yield return new WaitForSeconds(0.2f);
                illust2.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust2, new Vector3(0.0f, 800.0f, 0.0f), 0.0f, 0.5f);
                yield return new WaitForSeconds(0.2f);
                illust3.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust3, new Vector3(0.0f, 800.0f, 0.0f), 0.0f, 0.5f);

                GameObject obj = null;
                string eyeEffect = string.Empty;
                eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                // The same particle prefab is loaded before each copy. Five copies are added in
                // all: two on the first illustration, one on the second and two on the third.
                obj = Resources.Load(eyeEffect) as GameObject;

                //obj1
                obj = NGUITools.AddChild(illust1.cachedGameObject, obj);
                {
                    // Each copy gets unit scale, a local offset on its illustration, and a sorting
                    // order above characterAreaPanel: +11 on the first illustration, +12 on the
                    // second and +13 on the third.
                    ParticleControl obj_ParticleControl = obj.GetComponent<ParticleControl>();
                    obj_ParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    obj_ParticleControl.cachedTransform.localPosition = new Vector3(-5.0f, 141.0f, 0.0f);

                    obj_ParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder + 11, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }

                obj = null;
                eyeEffect = string.Empty;
                eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                obj = Resources.Load(eyeEffect) as GameObject;

                obj = NGUITools.AddChild(illust1.cachedGameObject, obj);
                {
                    ParticleControl obj_ParticleControl = obj.GetComponent<ParticleControl>();
                    obj_ParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    obj_ParticleControl.cachedTransform.localPosition = new Vector3(42.0f, 133.0f, 0.0f);

                    obj_ParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder + 11, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }

                //obj2
                obj = null;
                eyeEffect = string.Empty;
                eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                obj = Resources.Load(eyeEffect) as GameObject;

                obj = NGUITools.AddChild(illust2.cachedGameObject, obj);
                {
                    ParticleControl obj_ParticleControl = obj.GetComponent<ParticleControl>();
                    obj_ParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    obj_ParticleControl.cachedTransform.localPosition = new Vector3(60.0f, 110.0f, 0.0f);

                    obj_ParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder + 12, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }

                //obj3
                obj = null;
                eyeEffect = string.Empty;
                eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                obj = Resources.Load(eyeEffect) as GameObject;

                obj = NGUITools.AddChild(illust3.cachedGameObject, obj);
                {
                    ParticleControl obj_ParticleControl = obj.GetComponent<ParticleControl>();
                    obj_ParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    obj_ParticleControl.cachedTransform.localPosition = new Vector3(3.0f, -14.0f, 0.0f);

                    obj_ParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder + 13, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }

                obj = null;
                eyeEffect = string.Empty;
                eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                obj = Resources.Load(eyeEffect) as GameObject;

                obj = NGUITools.AddChild(illust3.cachedGameObject, obj);
                {
                    ParticleControl obj_ParticleControl = obj.GetComponent<ParticleControl>();
                    obj_ParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    obj_ParticleControl.cachedTransform.localPosition = new Vector3(43.0f, -11.0f, 0.0f);

                    obj_ParticleControl.SetSortingOrder(characterAreaPanel.sortingOrder + 13, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }

                // The illustrations and their particles hold on screen for 2.5 seconds.
                yield return new WaitForSeconds(2.5f);

                // Each illustration slides back down by 800 in 0.3 seconds, with the same 0.2
                // second stagger; the 0.5 second wait after the third starts outlasts its move.
                illust1.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust1, new Vector3(0.0f, -800.0f, 0.0f), 0.0f, 0.3f);
                yield return new WaitForSeconds(0.2f);
                illust2.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust2, new Vector3(0.0f, -800.0f, 0.0f), 0.0f, 0.3f);
                yield return new WaitForSeconds(0.2f);
                illust3.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust3, new Vector3(0.0f, -800.0f, 0.0f), 0.0f, 0.3f);

                yield return new WaitForSeconds(0.5f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

                // Restores the view control that was switched off at the start of step 6, after
                // the next step has been signalled.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;
            case 12:
                switch(strEventInfo)
                {
                    case "talk":
                        // talk advances at once, while finish waits one second and ends the
                        // scenario instead of advancing.
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                    case "finish":
                        yield return new WaitForSeconds(1.0f);
                        SetScenarioFinish();
                        break;
                }
                break;
        }

        SetOrderInfos();

        yield return null;
    }   
}
