/*
 * Runs the staging for character scenario 1-26, the longest of these events. EventFunc decides
 * which talk and tag pairs open the shared character popup. On "play", StartEvent lays out the
 * background, five Spine characters, an item sprite and two named fire particles.
 * ScenarioEventExecute then stages each accepted step as a coroutine. Talk 1 looks the fire
 * particles up again by name, so the "play" setup in StartEvent must have run first. Characters
 * are fetched with GetCharacterData using the numbers 1 to 5 that were passed first to
 * ReadySpineAdd. Talk 14 "finish" ends the scenario through SetScenarioFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ScenarioCharacterEvent_1_26 : ScenarioCharacterEvent {

	public ScenarioCharacterEvent_1_26() { }

	static ScenarioCharacterEvent_1_26 () 
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_26";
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
    /// Talks 1, 4, 5 and 7 share one branch and pass an empty info string. Only talk 14 accepts two
    /// tags, and it forwards the tag itself, so (14, "finish") reaches the popup as "finish". Any
    /// other pair, such as (2, "talk") or (14, "play"), returns false.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
		int mainNo = 1;
		int subNo = 26;

        bool execute = true;

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, 
                            strEventInfo, false);
                        break;
                    default:
                        execute = false;
                        break;
                }
                break;
            case 1:
            case 4:
            case 5:
            case 7:
                switch (strEventInfo)
                {
                    case "talk":
						PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, 
							string.Empty);
                        break;
                    default:
                        execute = false;
                        break;
                }
                break;
            case 14:
                switch (strEventInfo)
                {
                    case "talk":
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, 
                            "talk");
                        break;
                    case "finish":
                        PopupInstance<ScenarioCharacterBasic>.Popup().SetScenarioTalkEvent(mainNo, subNo, talkCount, 
                            "finish");
                        break;
                    default:
                        execute = false;
                        break;
                }
                break;
            default:
                execute = false;
                break;
        }

        return execute;
    }

    /// <summary>
    /// The scene is laid out only when scEventInfo is "play". base.StartEvent runs afterwards in
    /// every case, once the objects have been readied.
    /// </summary>
    protected override void StartEvent()
    {
        switch (scEventInfo)
        {
            case "play":
                ReadyBg("StageBg1_1_Maker");
                ReadySpineAdd(1, 4, 1, 0);
                ReadySpineAdd(2, 1303, 2, 0);
                ReadySpineAdd(3, 1204, 2, 0);
                ReadySpineAdd(4, 5, 1, 0);
                ReadySpineAdd(5, 1003, 2, 0);
                SetTargetPosition(GetCharacterData(1), new Vector3(-200, -250, 0), 
                    ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2), new Vector3(-400, -150, 0), 
                    ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(3), new Vector3(200, -220, 0), 
                    ScenarioMoveType.moveTo, ScenarioFace.left);
                // Characters 4 and 5 start far off to the left at x = -2000 and are brought in
                // during talk 7.
                SetTargetPosition(GetCharacterData(4), new Vector3(-2000, 0, 0), 
                    ScenarioMoveType.moveTo, ScenarioFace.right);
                SetTargetPosition(GetCharacterData(5), new Vector3(-2000, 0, 0), 
                    ScenarioMoveType.moveTo, ScenarioFace.right);
                ScenarioEffectObj itemObj = GetAbleSprite("EventItem2Atlas", "item", false, 0, 1);
                itemObj.cachedTransform.localPosition = new Vector3(400, 0, 0);
                // Character 3 starts the scene in its "dead" animation.
                GetCharacterData(3).SetAnimation("dead", 1, string.Empty, false);

                // Both fires are parented to the item sprite and sorted one above its panel, so
                // they move and layer with the item.
                GameObject fireEffect1 = null;
                {
                    string targetParticle = "Prefabs/Particle/ScenarioFireEffect";
                    fireEffect1 = Resources.Load(targetParticle) as GameObject;
                }
                fireEffect1 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect1);
                {
                    ParticleControl fireParticle = fireEffect1.GetComponent<ParticleControl>();
                    fireParticle.cachedTransform.localScale = new Vector3(1, 1, 1);
                    fireParticle.cachedTransform.localPosition = new Vector3(0, 100, 0);
                    fireParticle.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 
                        0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }
                // These names are the keys GameObject.Find uses in talk 1; if they change there,
                // the lookup no longer matches.
                fireEffect1.name = "26_1_fire";

                GameObject fireEffect2 = null;
                {
                    string targetParticle = "Prefabs/Particle/ScenarioFireEffect";
                    fireEffect2 = Resources.Load(targetParticle) as GameObject;
                }
                fireEffect2 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect2);
                {
                    ParticleControl fireParticle = fireEffect2.GetComponent<ParticleControl>();
                    fireParticle.cachedTransform.localScale = new Vector3(1, 1, 1);
                    fireParticle.cachedTransform.localPosition = new Vector3(-150, -50, 0);
                    fireParticle.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 
                        0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                }
                fireEffect2.name = "26_2_fire";
                break;
        }
        base.StartEvent();
    }

	protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

		switch (talkCount)
		{
			case 0:
			switch (strEventInfo)
			{
				case "play":
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					break;
			}
			break;
		case 1:
			// Talk 1 plays a sound and drops six water particles onto the object from
			// GetUsedObjectTag(1), spaced 0.15 seconds apart. It then fades out both fires.
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_12", 
				"1_12_1", true, 1f);
			for ( int i = 0 ; i < 6; i++ )
			{
				GameObject effect = null;
				{
					string targetParticle = "Prefabs/Particle/ScenarioWaterEffect";
					effect = Resources.Load(targetParticle) as GameObject;
				}
				effect = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, effect);
				{
					ParticleControl healParticle = effect.GetComponent<ParticleControl>();
					healParticle.SetSortingOrder(
						SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 
						0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );
					healParticle.cachedTransform.localPosition = new Vector3(Random.Range(-150,150), Random.Range(-100,150), 0);
				}
				yield return new WaitForSeconds(0.15f);
			}
			// The loop takes 0.9 seconds (6 x 0.15), so with this 0.6 second wait the fires change
			// colour 1.5 seconds after the sound starts.
			yield return new WaitForSeconds(0.6f);
			ParticleControl fireParticle1 = GameObject.Find("26_1_fire").GetComponent<ParticleControl>();
			ParticleControl fireParticle2 = GameObject.Find("26_2_fire").GetComponent<ParticleControl>();
			// The fires are only recoloured to alpha 0, not destroyed, so both objects stay under
			// the item.
			fireParticle1.SetColor(true, new Color(1, 1, 1, 0));
			fireParticle2.SetColor(true, new Color(1, 1, 1, 0));
			yield return new WaitForSeconds(1f);
			// Only talk 1 calls NextTalkInfoMaker on the last executed maker, and it does so
			// before CheckScenarioRator.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 4:
			// Character 3 steps 100 units left over one second, and the step hands on after that
			// same second.
			SetMoveBy(GetCharacterData(3), new Vector3(-100, 0, 0), 1f, 
				ScenarioEaseType.linear, true);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 5:
			// Character 3 plays "skill". Three seconds later character 1 switches to "dead"
			// together with a shake, and the step hands on after one more second, four seconds in
			// total.
			GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
			yield return new WaitForSeconds(3f);
			GetCharacterData(1).SetAnimation("dead", 1, string.Empty, false);
			SetShake(1, 15, true);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 7:
			// Talk 7 pans and zooms the view while character 3 moves 1000 units right.
			SetViewMoveBy(new Vector3(-500, -50, 0), 1f, ScenarioEaseType.easeInOut);
			SetViewZoom(ScenarioEaseType.easeOut, 1.1f, 1f);
			SetMoveBy(GetCharacterData(3), new Vector3(1000, 0, 0), 2f, 
				ScenarioEaseType.linear, true);
			yield return new WaitForSeconds(1f);
			SetMoveBy(GetCharacterData(2), new Vector3(0, -100, 0), 1f, 
				ScenarioEaseType.linear, true);
			// SetTargetPosition first puts characters 4 and 5 back at x = -2000 on new heights.
			// SetMoveTo then brings them to -650 and -600 over two seconds.
			SetTargetPosition(GetCharacterData(4), new Vector3(-2000, -300, 0), 
				ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(-2000, -200, 0), 
				ScenarioMoveType.moveTo, ScenarioFace.right);
			SetMoveTo(GetCharacterData(4), new Vector3(-650, -300, 0), 2f, 
				ScenarioEaseType.linear, true);
			SetMoveTo(GetCharacterData(5), new Vector3(-600, -200, 0), 2f, 
				ScenarioEaseType.linear, true);
			// These moves start at one second and end at three, but this wait returns control at
			// 2.5 seconds. CheckScenarioRator is therefore called half a second before they
			// arrive.
			yield return new WaitForSeconds(1.5f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 14:
			switch (strEventInfo)
			{
				case "talk":
					// The "talk" tag for talk 14 only calls CheckScenarioRator; all of the closing
					// staging is under "finish".
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					break;
				case "finish":
					// On "finish", character 2 plays "skill" at a 0.6 time scale while characters
					// 4 and 5 move 1500 units right over 2.5 seconds. The three second wait lets
					// those moves finish before SetScenarioFinish.
					GetCharacterData(2).SetAnimation("skill", 0, "idle", true);
					GetCharacterData(2).spineSkeleton.customTimeScale = 0.6f;
					SetMoveBy(GetCharacterData(4), new Vector3(1500, 0, 0), 2.5f, 
						ScenarioEaseType.linear, true);
					SetMoveBy(GetCharacterData(5), new Vector3(1500, 0, 0), 2.5f, 
						ScenarioEaseType.linear, true);
					yield return new WaitForSeconds(3f);
					SetScenarioFinish();
					break;
			}
			break;
		}
		SetOrderInfos();
		yield return null;
	}
}
