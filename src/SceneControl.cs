/*
 * Runs one battle scene from load to result. It exposes the scene's UI and camera objects from
 * sceneControlData, runs a startup chain, tracks front, back and tank creatures, fills the giant
 * gauges and summon timers, plays the giant enter and exit effects, steps through tutorial
 * scenario triggers, and moves the battle from wave to wave until a win or a loss. Startup goes
 * onInit, then onEnter, then StartSceneTrigger, SceneStartFunc, a camera move, a monster alert,
 * StageStartBattle and finally BattleStart. A wave ends through NoneCustomEnemyDeadStatus,
 * SetWaveMonsterDead and SetWaveMonsterDeadFinish, which either starts the next wave or sends the
 * allies to a win pose. State is shared through the BattleDataManager, BattleStageManager and
 * CreateCharacterManager singletons. Many coroutines are started and stopped by their method name
 * as a string, so renaming them breaks the calls without a compile error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Abstract base for the battle scenes. Subclasses must supply CreateStageMonsterData and may
/// replace the virtual hooks (InitInterface, SceneCharacterReady, subStageMonsterActiveOn,
/// autoControlReActive, UpdateBattleDBStatus, requestModeFinishNetwork and others), several of
/// which are empty or minimal here.
/// </summary>
public abstract class SceneControl : SceneObj {
	/// <summary>
	/// Backing object for nearly every property below, which reads through it on each access. It
	/// must be assigned before onEnter, because InitSceneControlDatas at once uses followCamera and
	/// several buttons taken from it; a null here throws on the first property read.
	/// </summary>
	public SceneControlData sceneControlData;
	[HideInInspector]
	public GateDefenseInterface GateDefenseInterfaceInfo;
	[HideInInspector]
	public Rumble_Interface RumbleInterface;
	[HideInInspector]
	public WaveArea waveArea;
	/// <summary>
	/// From here on most properties are read-only pass-throughs to the matching field of
	/// sceneControlData, so a value changed on that data object is seen at once through the
	/// property; stageBgEffect is the only one that also has a setter.
	/// </summary>
	public BattleChainEffect battleChainEffect {
		get {return sceneControlData.battleChainEffect;}
	}
	public UIGrid UserBuffGrid {
		get {return sceneControlData.UserBuffGrid;}
	}
	public UISprite[] UserBuffSprite {
		get {return sceneControlData.UserBuffSprite;}
	}
	public CreatureBasic [] readyCreatureArr {
		get {return sceneControlData.readyCreatureArr;}
	}	
	public ThrowObject [] readyThrowArr {
		get {return sceneControlData.readyThrowArr;}
	}	
	public DamageLabelScript [] readyDamageLabelArr {
		get {return sceneControlData.readyDamageLabelArr;}
	}	
	public Transform RewardItemsArea {
		get {return sceneControlData.RewardItemsArea;}
	}
	public GameObject UICameraArea {
		get {return sceneControlData.UICameraArea;}
	}
	public UIPanel battleStatusAreaPanel {
		get {return sceneControlData.battleStatusAreaPanel;}
	}
	public BossHpArea bossHpArea {
		get {return sceneControlData.bossHpArea;}
	}
	public MonsterInfoAlert monsterAlertInfo {
		get {return sceneControlData.monsterAlertInfo;}
	}
	public UILabel alertLabel {
		get {return sceneControlData.alertLabel;}
	}
	public UIButton burningButton {
		get {return sceneControlData.burningButton;}
	}
	public UISprite burningSprite {
		get {return sceneControlData.burningSprite;}
	}
	public UILabel burningLabel {
		get {return sceneControlData.burningLabel;}
	}
	public StageTitle stageTitle {
		get {return sceneControlData.stageTitle;}
	}
	public ColorEffect colorEffect {
		get {return sceneControlData.colorEffect;}
	}
	public UIPanel colorSpritePanel {
		get {return sceneControlData.colorSpritePanel;}
	}
	public UIPanel damageLabelPanel {
		get {return sceneControlData.damageLabelPanel;}
	}
	public CutinPlay cutinPlay {
		get {return sceneControlData.cutinPlay;}
	}
	public GiantStartEffect giantStartEffect {
		get {return sceneControlData.giantStartEffect;}
	}
	public FastButton fastButton {
		get {return sceneControlData.fastButton;}
	}
	public UIPanel UiAreaPanel {
		get {return sceneControlData.UiAreaPanel;}
	}
	public CharacterEnter characterEnter {
		get {return sceneControlData.characterEnter;}
	}
	/// <summary>
	/// Signature of GiantSummonStart, which receives the side and the position where the giant is
	/// placed before its start motion.
	/// </summary>
	public delegate void GiantStartDelegate (bool isAliance , Vector3 frontMyTeamPos);
	/// <summary>
	/// Callback type used by CreatureWhileEffectRator, invoked once with the faded creature when
	/// its white value reaches the target.
	/// </summary>
	public delegate void CreatureWhiteEffectDelegate(CreatureBasic targetObj);
	/// <summary>
	/// Created once by readyBattleTextEvent during startup, then moved, re-parented and replayed by
	/// StartBattleTextEventInfo for each battle text event; BattleStart hides it again.
	/// </summary>
	private SkeletonAnimation battleTextEventSpine;
	public FollowCamera followCamera {
		get {return sceneControlData.followCamera;}
	}
	public MonsterSpawn monsterSpawn {
		get {return sceneControlData.monsterSpawn;}
	}
	public InterFace InterfacePlayer {
		get {return sceneControlData.InterfacePlayer;}
	}
	public Common_Cached LimitAreaLeft {
		get {return sceneControlData.LimitAreaLeft;}
	}
	public Common_Cached LimitAreaRight {
		get {return sceneControlData.LimitAreaRight;}
	}
	public UISprite colorBlackSprite {
		get {return sceneControlData.colorBlackSprite;}
	}
	public Common_Cached buffAreaCached {
		get {return sceneControlData.buffAreaCached;}
	}	
	public UIButton HealButton {
		get {return sceneControlData.HealButton;}
	}
    public UILabel HealButtonLabel{
		get {return sceneControlData.HealButtonLabel;}
	}
	public UIAnchor UITopAnchor {
		get {return sceneControlData.UITopAnchor;}
	}
	public UIAnchor UIBottomCenterAnchor {
		get {return sceneControlData.UIBottomCenterAnchor;}
	}
	public Remover remover {
		get {return sceneControlData.remover;}
	}
	public Common_Cached CameraTargetCached {
		get {return sceneControlData.CameraTargetCached;}
	}
	public Common_Cached LimitAreaCached {
		get {return sceneControlData.LimitAreaCached;}
	}
	public GameObject demoCreatureInfo {
		get {return sceneControlData.demoCreatureInfo;}
	}
	public UILabel demoCreatureInfoLabel{
		get {return sceneControlData.demoCreatureInfoLabel;}
	}
	public UIGrid demoCreatureInfoGrid {
		get {return sceneControlData.demoCreatureInfoGrid;}
	}
	public GameObject[] demoCreatureInfoStar {
		get {return sceneControlData.demoCreatureInfoStar;}
	}
	public GameObject CenterAnchorObject {
		get {return sceneControlData.CenterAnchorObject;}
	}	
	public Transform CenterAnchorTransform {
		get {return sceneControlData.CenterAnchorTransform;}
	}
	public Common_Cached DropBoxArea {
		get {return sceneControlData.DropBoxArea;}
	}
	public UILabel[]  DropBoxLabels {
		get {return sceneControlData.DropBoxLabels;}
	}
	public SkillRangeEffect skillRangeEffect {
		get {return sceneControlData.skillRangeEffect;}
	}
	public GiantCameraAction giantCameraAction {
		get {return sceneControlData.giantCameraAction;}
	}
	public SkillCameraAction skillCameraAction {
		get {return sceneControlData.skillCameraAction;}
	}
	public GiantBehindArea giantBehindArea {
		get {return sceneControlData.giantBehindArea;}
	}
	public Transform EffectObjectArea {
		get {return sceneControlData.EffectObjectArea;}
	}
	public Transform EffectPanelTransform {
		get {return sceneControlData.EffectPanelTransform;}
	}
	public UIButton ChatButton {
		get {return sceneControlData.ChatButton;}
	}
	public BattleTimer battleTimer {
		get {return sceneControlData.battleTimer;}
	}
	public StageAutoPause StageAuto {
		get {return sceneControlData.StageAuto;}
	}
	public BoxCollider StageAutoCol {
		get {return sceneControlData.StageAutoCol;}
	}
	public GameObject StagePause {
		get {return sceneControlData.StagePause;}
	}
	public BoxCollider StagePauseCol {
		get {return sceneControlData.StagePauseCol;}
	}
	public ActionNameArea actionNameAreaAliance {
		get {return sceneControlData.actionNameAreaAliance;}
	}
	public ActionNameArea actionNameAreaEnemy {
		get {return sceneControlData.actionNameAreaEnemy;}
	}
	public UISprite BossDeadEffect {
		get {return sceneControlData.BossDeadEffect;}
	}
	public Transform shadowAreaTransrofm {
		get {return sceneControlData.shadowAreaTransrofm;}
	}
	public UIButton giantButton {
		get {return sceneControlData.giantButton;}
	}
	public StageBgEffect stageBgEffect {
		get {return sceneControlData.stageBgEffect;}
		// Writes through to sceneControlData, so every reader of the data object sees the
		// replacement, not only this class.
		set {sceneControlData.stageBgEffect = value;}
	}
	/// <summary>
	/// Caches filled only by CheckAbleAllCreature. A null cache makes the next FindFrontBack call
	/// recompute all four, and SetStartGiantMode nulls frontAliance to force that after a giant
	/// appears.
	/// </summary>
	private CreatureBasic frontAliance, frontEnemy;
	private CreatureBasic backAliance, backEnemy;
	/// <summary>
	/// Tank caches filled by CheckTankerCreature, one per side.
	/// </summary>
	private CreatureBasic alianceTanker, enemyTanker;
	/// <summary>
	/// Returns the cached ally front or back creature and recomputes only when isInit is true or
	/// that cache is null. The flags isWithGiant and isWithAi matter only on a recompute, so a
	/// cached answer may come from a scan made with other flags; a recompute also refreshes the
	/// enemy caches. The result is null when no ally passes the filters.
	/// </summary>
	public CreatureBasic FindFrontBackAliance(bool isFront, bool isWithGiant = true, bool isInit = false, bool isWithAi = true){
		if(isFront){
			if(isInit || frontAliance == null){
				CheckAbleAllCreature(isWithGiant, isWithAi);
			}
			return frontAliance;
		}else{
			if(isInit || backAliance == null){
				CheckAbleAllCreature(isWithGiant, isWithAi);
			}
			return backAliance;
		}		
	}
	/// <summary>
	/// Enemy counterpart of FindFrontBackAliance; a recompute here always uses the default isWithAi
	/// of true.
	/// </summary>
	public CreatureBasic FindFrontBackEnemy(bool isFront, bool isWithGiant = true, bool isInit = false){
		if(isFront){
			if(isInit || frontEnemy == null){
				CheckAbleAllCreature(isWithGiant);
			}
			return frontEnemy;
		}else{
			if(isInit || backEnemy == null){
				CheckAbleAllCreature(isWithGiant);
			}
			return backEnemy;
		}		
	}
	/// <summary>
	/// Returns the cached ally tank and calls CheckTankerCreature(true) under the conditions below;
	/// the returned value can be null when no active, living FRONTER ally exists.
	/// </summary>
	public CreatureBasic FindAlianceTanker {
		get{
			if(alianceTanker == null || alianceTanker.cachedGameObject.activeSelf || alianceTanker.IsDead){
				CheckTankerCreature(true);
			}
			return alianceTanker;	
		}
	}
	public CreatureBasic FindEnemyTanker {
		get{
			if(enemyTanker == null || enemyTanker.cachedGameObject.activeSelf || enemyTanker.IsDead){
				CheckTankerCreature(false);
			}
			return enemyTanker;	
		}
	}
	/// <summary>
	/// Scans the side's list in order and keeps the first creature that is active, alive and of
	/// type FRONTER; the break stops at that first match. A null list or no match stores null, and
	/// only the requested side's cache is written.
	/// </summary>
	private void CheckTankerCreature(bool isAliance){
		List<CreatureBasic> targetCreatureList = null;
		CreatureBasic targetTanker = null;

		if(isAliance){
			// Allies come from the character list and enemies from the monster list; summons and
			// giants are not considered as tanks.
			targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
		}else{
			targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
		}

		if(targetCreatureList != null){
			for(int i = 0 ; i < targetCreatureList.Count ; i++){
				CreatureBasic targetCreature = targetCreatureList[i];
				if(targetCreature.cachedGameObject.activeSelf && !targetCreature.IsDead){
					switch(targetCreature.ability.mInfo.CharType){
					case ENUM_CREATURE_TYPE.FRONTER:
						targetTanker = targetCreature;
						break;
					}
					if(targetTanker != null){
						break;
					}
				}
			}
		}
		if(isAliance){
			alianceTanker = targetTanker;
		}else{
			enemyTanker = targetTanker;
		}
	}
	/// <summary>
	/// Snapshot of every creature gathered by the last CheckAbleAllCreature, rebuilt from empty on
	/// each call and emptied by CancelCheckAbleAllCreature, so readers see the last scan or
	/// nothing.
	/// </summary>
	public List<CreatureBasic> CheckBattleAllCreatures = new List<CreatureBasic>();
	/// <summary>
	/// Builds the snapshot in this order: team-0 characters, the auto-controlled giants that are in
	/// giant mode (when isWithGiant), all monsters, then all summons. It then picks front and back
	/// per side by local x, skipping inactive, dead and, when isWithAi, AI-off creatures.
	/// </summary>
	private void CheckAbleAllCreature(bool isWithGiant = true, bool isWithAi = true){
		CheckBattleAllCreatures.Clear();
		int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
		for(int i=0 ; i < targetCount ; i++){
			// Character slots are 1-based, so slots 1 to targetCount are read; empty slots are
			// skipped by the null check.
			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i+1);
			if(targetCreature != null){
				CheckBattleAllCreatures.Add(targetCreature);
			}
		}
		if(isWithGiant){
			CreatureBasic GiantAliance = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
			CreatureBasic GiantEnemy = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);
			// A giant joins only while it is both auto-controlled and in giant mode, so an idle
			// giant is never picked as front or back.
			if(GiantAliance != null && GiantAliance.IsAutoControl && GiantAliance.isGiantModeOn){
				CheckBattleAllCreatures.Add(GiantAliance);
			}
			if(GiantEnemy != null && GiantEnemy.IsAutoControl && GiantEnemy.isGiantModeOn){
				CheckBattleAllCreatures.Add(GiantEnemy);
			}
		}

		List<CreatureBasic> monsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
		List<CreatureBasic> summoned = SingleInstance<CreateCharacterManager>.Instance.getListSummon();
		for(int i = 0 ; i < monsters.Count ; i ++){
			CheckBattleAllCreatures.Add(monsters[i]);
		}
		for(int i = 0 ; i < summoned.Count ; i ++){
			CheckBattleAllCreatures.Add(summoned[i]);
		}

		CreatureBasic aliance_front = null;
		CreatureBasic enemy_front = null;	
		CreatureBasic aliance_back = null;
		CreatureBasic enemy_back = null;	
		// Allies advance toward +x and enemies toward -x. For allies, front is the largest x and
		// back the smallest; for enemies it is the reverse. Example: allies at 100, 250 and 40
		// give front 250 and back 40; enemies at 600 and 420 give front 420 and back 600.
		for(int i = 0 ; i < CheckBattleAllCreatures.Count ; i++){
			CreatureBasic targetCreature = CheckBattleAllCreatures[i];
			if(!targetCreature.cachedGameObject.activeSelf || targetCreature.IsDead || (isWithAi && !SingleInstance<BattleDataManager>.Instance.GetBattleAiStatus(targetCreature))){
				continue;
			}
			// Side is decided by isOriginAliance, so a summon or giant is counted with whichever
			// side it originates from.
			if(targetCreature.isOriginAliance()){
				if(aliance_front == null || targetCreature.creatureTransform.localPosition.x > aliance_front.creatureTransform.localPosition.x){
					aliance_front = targetCreature;
				}
				if(aliance_back == null || targetCreature.creatureTransform.localPosition.x < aliance_back.creatureTransform.localPosition.x){
					aliance_back = targetCreature;
				}
			}else{
				if(enemy_front == null || targetCreature.creatureTransform.localPosition.x < enemy_front.creatureTransform.localPosition.x){
					enemy_front = targetCreature;
				}
				if(enemy_back == null || targetCreature.creatureTransform.localPosition.x > enemy_back.creatureTransform.localPosition.x){
					enemy_back = targetCreature;
				}
			}
		}
		// All four caches are written even when null, so a side with no eligible creature clears
		// its cache and the next Find call scans again.
		frontAliance = aliance_front;
		frontEnemy = enemy_front;
		backAliance = aliance_back;
		backEnemy = enemy_back;
	}
	/// <summary>
	/// Per-side lists of the living, auto-controlled creatures taken by getGiantCreatures when a
	/// giant starts; they are kept between calls and refilled only on the next start.
	/// </summary>
	private List<CreatureBasic> alianceGiantCreaturesList = new List<CreatureBasic>();
	private List<CreatureBasic> enemyGiantCreatureList = new List<CreatureBasic>();
	/// <summary>
	/// Unscaled real time at the last BattleStart, so slow motion and pauses do not affect it.
	/// </summary>
	private float battleStartTime;
	public float BattleStartTime {
		get {return battleStartTime;}
	}

	#region GiantGaugeControl
	public float GiantGageAliance {
		get {return giantGageAliance;}
	}
	/// <summary>
	/// Clamps into the range 0 to 0.9, with 0.9 reachable; for example 1.3 is stored as 0.9 and
	/// -0.2 as 0.
	/// </summary>
	public void SetGiantGageAliance(float value){
		float toValue = value;
		if(toValue >= 0.9f){
			toValue = 0.9f;
		}else if(toValue < 0f){
			toValue = 0f;
		}
		giantGageAliance = toValue;
	}
	public float GiantGageEnemy {
		get {return giantGageEnemy;}
	}
	/// <summary>
	/// Clamps the same way as the ally setter. A rise is always applied. An equal or lower value is
	/// applied when isChained; otherwise it is applied once and then further non-chained drops are
	/// ignored for 0.5 s. Example: the gauge is 0.6 and a call with 0.4 is applied and locks; a
	/// call with 0.3 inside 0.5 s is dropped, but a call with 0.7 is still applied because it is a
	/// rise.
	/// </summary>
	public void SetGiantGageEnemy(float value, bool isChained = false){
		float toValue = value;
		if(toValue >= 0.9f){
			toValue = 0.9f;
		}else if(toValue < 0f){
			toValue = 0f;
		}
		if(giantGageEnemy < toValue){
			giantGageEnemy = toValue;
		}else{
			if(isChained){
				giantGageEnemy = toValue;
			}else{
				if(!isPreventGiantGageEnemy){
					isPreventGiantGageEnemy = true;
					giantGageEnemy = toValue;
					// giantGagePreventRator(false) clears the enemy lock after 0.5 s of scaled
					// time.
					StartCoroutine(giantGagePreventRator(false));
				}				
			}
		}
	}
	private GameObject GiantSkillAliance, GiantSkillEnemy;
	private float giantGageAliance, giantGageEnemy;
	private bool isPreventGiantGageAliance, isPreventGiantGageEnemy;
	#endregion

	public float TestGiantGageSoul = 0f;

	private bool isBurningStatus;
	private bool isChainPreventStatus;
	private bool isChainPreventTouchStatus;
	private bool isAbleCheckBattleAbleStatus = false;	
	/// <summary>
	/// Grows by scaled deltaTime while ChackBattleDurationTimer runs. Nothing here resets it, so it
	/// keeps adding across waves, and it stops growing while the time scale is zero.
	/// </summary>
	public float battleDurationTimer = 0f;
	private BattleStageMode battleMode;
	#region  BATTLE_EVENT
	public BattleEvent battleEvent;
	/// <summary>
	/// The win flow sets moveMaxCount to the number of creatures sent to win positions;
	/// setBasicMovingFinish counts arrivals in moveFinishCount and acts when the two are equal,
	/// then sets the count back to zero.
	/// </summary>
	public int moveMaxCount;
	public int moveFinishCount;
	/// <summary>
	/// Potion counts loaded by initData from the user buffs and reduced on each use that works;
	/// both are shown on their buttons.
	/// </summary>
	private int healCount;
	private int revivePotionCount;	
	private int viewGiantNo = 0;
	/// <summary>
	/// Setting a nonzero value widens the camera's side margin to 350 and zero sets it back to 50.
	/// BasicStageMonsterActive stores a giant monster's CharNo here when that monster starts its
	/// AI, and a wave change or finished move resets it.
	/// </summary>
	public int giantViewMonsterNo {
		get {return viewGiantNo;}
		set {
			viewGiantNo = value;	
			if(viewGiantNo != 0){
				followCamera.cameraSideFixTumAddValue = 350f;
			}else{
				followCamera.cameraSideFixTumAddValue = 50f;
			}
		}
	}
	#endregion //BATTLE_EVENT


	private GiantSummonMaker giantSummonMaker;
	private Common_Action alertLabelAction;
	private List<UISprite> ableBuffImageList = new List<UISprite>();
	private List<CreatureBasic> removeViewCreature;
	private GiantStartDelegate giantStartDelegate;
	/// <summary>
	/// checkTimer is stamped first. BattleDataManager's stage data is reset before this scene is
	/// registered, and the registration is what the many getSceneControl() calls in this class
	/// resolve to.
	/// </summary>
	protected override void onInit (){
		checkTimer = Time.realtimeSinceStartup;
		base.onInit();
		SingleInstance<BattleDataManager>.Instance.StageStartInitDatas();
		System.WeakReference targetReference = new System.WeakReference(this);
		SingleInstance<BattleDataManager>.Instance.setSceneControl(targetReference.Target as SceneControl);
	}
	/// <summary>
	/// The buttons are wired before the start chain so their handlers exist once the prevent popup
	/// shown by SceneStartRator is hidden.
	/// </summary>
	protected override void onEnter (){		
		base.onEnter ();
		InitSceneControlDatas();
		SceneStartRator();
	}
	private float checkTimer;
	private float prevTimer;
	private void InitSceneControlDatas(){
		Vector3 basicWayPoint = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
		// Puts the camera half of the creatures' entry move to the left of the wave-1 base point.
		// Example: StartCreaturesMoveValue 800 and base (1000,0,0) give a camera at (600,0,0).
		followCamera.cachedTransform.localPosition = new Vector3 (-SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue*0.5f  , 0 , 0) + basicWayPoint;
		followCamera.isFollowMarginFree = true;

		EventDelegate ED = new EventDelegate();
		// NGUI EventDelegate binds by method name, so ClickChat, ClickBurningButton,
		// ClickHealPotion and ClickGiantButton must keep these exact names even though they are
		// private.
		ED.Set (this , "ClickChat");
		ChatButton.onClick.Add(ED);

		ED = new EventDelegate();
		ED.Set (this , "ClickBurningButton");
		burningButton.onClick.Add(ED);

		ED = new EventDelegate();
        ED.Set(this, "ClickHealPotion");
        HealButton.onClick.Add(ED);

		ED = new EventDelegate();
		ED.Set (this , "ClickGiantButton");
		giantButton.onClick.Add(ED);
	}

	/// <summary>
	/// Runs every load step synchronously in a fixed order behind a prevent popup that
	/// StartSceneTrigger hides later. SceneStartScenarioEffectEvent is called midway, but in the
	/// non-tutorial path it only starts a coroutine that waits for a fixed update, so all later
	/// steps here finish before the battle start logic runs.
	/// </summary>
	private void SceneStartRator(){
		PopupInstance<Popup_Prevent>.Show();
		prevTimer = Time.realtimeSinceStartup;
		// initData must run first: it sets up alertLabelAction, the potion counts, the buff
		// sprites and BattleWaveNo = 1, which the later steps and ShowAlertLabel rely on.
		initData ();

		InitInterface();
		prevTimer = Time.realtimeSinceStartup;
		SingleInstance<BattleStageManager>.Instance.PreloadPlayGameDatas();
		prevTimer = Time.realtimeSinceStartup;
		readyCameraTarget ();

		characterEnter.GamePlayReady();
		prevTimer = Time.realtimeSinceStartup;
		// Prepares the monsters for wave 1 only; later waves are prepared by nextBattle through
		// NextBattleMonsterReady.
		characterEnter.MonsterReady(1);
		prevTimer = Time.realtimeSinceStartup;
		readyBattleTextEvent();

		characterEnter.ReadyPrefabs();

		playStageBgSound ();
		SceneStartScenarioEffectEvent();
		SceneCharacterReady();
		// Passive combination setup runs after SceneCharacterReady so the characters it reads
		// already exist.
		SceneCreatureCombiSetting();
		SceneGiantReady();
		SceneChainEffectReady();
		// In GATE_DEFENSE this puts the timer info saved at the end of the previous wave back on
		// the ally giant; it looks the giant up through GetGiantCreature and does nothing when
		// that returns null.
		CheckSaveData();		
		SingleInstance<BattleDataManager>.Instance.CreateEtcEffectOption();

		followCamera.InitIn3D();
		CallLoadSceneTime();
	}
	/// <summary>
	/// Virtual hook; the base version places characters for the current stage mode.
	/// </summary>
	protected virtual void SceneCharacterReady(){
		characterEnter.CharacterReady(SingleInstance<BattleStageManager>.Instance.stageMode);
	}
	/// <summary>
	/// Virtual hook applying creature passive and combination data through BattleDataManager.
	/// </summary>
	protected virtual void SceneCreatureCombiSetting(){
		SingleInstance<BattleDataManager>.Instance.CreaturePassiveSetting();
	}
	/// <summary>
	/// Sets up the giants and their minimi figures. In DEMO_CREATURE the first character is read by
	/// index 0, so that list must not be empty, and a demo of a GIANT-type creature skips the
	/// setup.
	/// </summary>
	protected virtual void SceneGiantReady(){
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.DEMO_CREATURE:			
			CreatureBasic demoCreature =  SingleInstance<CreateCharacterManager>.Instance.getListCharacter()[0];
			if(demoCreature.ability.mInfo.CharType != ENUM_CREATURE_TYPE.GIANT){
				characterEnter.GiantReady();
				characterEnter.GiantMinimiReady();
			}
			break;
		default:
			characterEnter.GiantReady();
			characterEnter.GiantMinimiReady();
			break;
		}
	}
	/// <summary>
	/// Skipped in GIANT_BATTLE. Otherwise it collects the ability of every ally that has
	/// combination partners or area chaining and sets each flag once any ally has that trait.
	/// Example: A has two combination partners, B has area chain and C has neither; the list is [A,
	/// B] and both flags are true.
	/// </summary>
	protected virtual void SceneChainEffectReady(){
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GIANT_BATTLE:
			break;
		default:
			List<Ability> targetAbility = new List<Ability>();
			List<CreatureBasic> alianceCreatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
			bool isTargetChaining = false;
			bool isAreaChaining = false;
			for (int i = 0; i < alianceCreatures.Count; i++) {
				if (!isTargetChaining) {
					isTargetChaining = (alianceCreatures [i].combiCreatureList.Count > 0);
				}
				if (!isAreaChaining) {
					isAreaChaining = (alianceCreatures [i].IsAreaChainStatus);
				}
				if ((alianceCreatures [i].combiCreatureList.Count > 0) || (alianceCreatures [i].IsAreaChainStatus)) {
					targetAbility.Add (alianceCreatures [i].ability);
				}
			}
			battleChainEffect.ReadyChainInfo (targetAbility, isTargetChaining , isAreaChaining);
			break;
		}
	}
	/// <summary>
	/// Virtual hook run from SceneStartFunc; the base version only hides the demo creature panel.
	/// </summary>
	protected virtual void SceneReadyBattleMode(){
		demoCreatureInfo.SetActive (false);
	}	
	/// <summary>
	/// Runs about 3.3 s after SceneStartFunc (1.5 s wait, 1.5 s camera move, 0.3 s delay).
	/// GATE_DEFENSE hands control to its own interface; every other mode shows the monster alert,
	/// which then calls StageStartBattle.
	/// </summary>
	protected virtual void StartCameraMoveFinishFinc(){
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GATE_DEFENSE:
			GateDefenseInterfaceInfo.GateMonsterStartEvent ();
			break;
		default:
			StartCameraMoveFinishBasic ();
			break;
		}
	}
	/// <summary>
	/// The alert lists the boss, rare and giant monsters of the current wave from
	/// CheckNextMonsterInfo, and StageStartBattle is its completion callback.
	/// </summary>
	protected void StartCameraMoveFinishBasic () {
		List<MonsterInfo> targetMonsterInfo = CheckNextMonsterInfo ();
		MonsterInfoAlert.MonsterInfoDelegate cd = new MonsterInfoAlert.MonsterInfoDelegate (StageStartBattle);
		monsterAlertInfo.StartMonsterInfo (targetMonsterInfo, cd);
	}

	/// <summary>
	/// The tutorial opening is taken only when the executing scenario is number 0 at step 1. In
	/// that case auto skill is switched off and speed is set to 1 in the saved client data before
	/// the eye effect runs StartSceneFunc as its callback; otherwise StartSceneFunc runs at once.
	/// </summary>
	private void SceneStartScenarioEffectEvent(){
		bool isTutorialStart = true;
		if(MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo != 0){
			isTutorialStart = false;
		}else if(MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo != 1){
			isTutorialStart = false;
		}
		if(isTutorialStart){
			SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleAutoSkill", "off");
			SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleSpeed", "1");
			EyeEffect.ShowEffect (EyeEffect.EyeEffectKind.EndEffect, StartSceneFunc,false,2);
		}else{
			StartSceneFunc();
		}
	}
	private void StartSceneFunc(){
		// Started by name, so the target method must stay named StartSceneTrigger.
		StartCoroutine("StartSceneTrigger");
	}
	private IEnumerator StartSceneTrigger(){
		// Waiting one fixed update lets the rest of SceneStartRator and the first physics step
		// finish before the popup is hidden.
		yield return new WaitForFixedUpdate();
		PopupInstance<Popup_Prevent>.Hide();
		SingleInstance<TutorialManager>.Instance.CheckAutoInitTutorial();
		// A "scene_start" scenario takes over the flow when one exists; only without it does the
		// normal start continue here.
		if(!CheckBattleScenarioInfo("scene_start")){
			SceneStartFunc();
		}
	}
	#region stage start
	/// <summary>
	/// GATE_DEFENSE only: restores the ally giant's summon timer saved by SaveBattleDaTa at the end
	/// of the previous wave, then clears isSaveData through the giant's timer info so the saved
	/// data is applied once.
	/// </summary>
	private void CheckSaveData(){
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GATE_DEFENSE:
        {
			CreatureBasic targetGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
			if(targetGiant != null){
				if(SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.isSaveData){
                    targetGiant.summonGiantTimerInfo = SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo;
					targetGiant.summonGiantTimerInfo.isSaveData = false;
				}
			}
        }
			break;	
		}
	}	
	/// <summary>
	/// Starts the battle lead-in. Active allies walk to their positions, wave-1 monsters are
	/// prepared at once, the chain effect shows after 0.5 s, and the camera move starts after 1.5
	/// s. It may be reached from StartSceneTrigger or, after a scene_start scenario, from outside.
	/// </summary>
	public void SceneStartFunc(){
		
		// Virtual hook for refreshing saved battle settings; the base version is empty.
		UpdateBattleDBStatus();

		List<CreatureBasic> targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
		if (targetCreatureList != null) {
			for (int i = 0; i < targetCreatureList.Count; i++) {
				// Inactive characters, such as the ones hidden by StageCreaturesStartSetting, are
				// not moved.
				if(targetCreatureList[i].cachedGameObject.activeSelf){
					targetCreatureList[i].StartGoToRemotePosition();
				}
			}
		}

		StartCoroutine(startMonsterSpawnDelay(0f));
		StartCoroutine("BattleChainEffectShow");
		SceneReadyBattleMode ();
		StartCoroutine("startCameraWator");
	}
	/// <summary>
	/// Shows the chain info set up by SceneChainEffectReady, with the same GIANT_BATTLE exclusion.
	/// </summary>
	private IEnumerator BattleChainEffectShow(){
		yield return new WaitForSeconds(0.5f);
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GIANT_BATTLE:
			break;
		default:
			battleChainEffect.StartChainInfo();
			break;
		}

	}
	/// <summary>
	/// Moves the camera to the wave-1 base point over 1.5 s with ease-out, keeping the camera's own
	/// z depth, and calls fixedCameraMoveFinish at the end.
	/// </summary>
	private IEnumerator startCameraWator(){
		yield return new WaitForSeconds (1.5f);
		Vector3 cameraStartPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
        ActionFinishDelegate moveFinishEvent = new ActionFinishDelegate(fixedCameraMoveFinish);

        cameraStartPos.z = followCamera.fZcam;
        followCamera.commonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut,
            followCamera, cameraStartPos, 0f, 1.5f, moveFinishEvent,false,true);
	}
	/// <summary>
	/// Drops whatever the camera was following so it stays still during the 0.3 s pause before the
	/// mode handler runs.
	/// </summary>
	private void fixedCameraMoveFinish(GameObject targetObj){
		followCamera.clearFollowInfo ();
		StartCoroutine (startCameraMoveFinish (0.3f));
	}
	private IEnumerator startCameraMoveFinish(float delay){
		yield return new WaitForSeconds (delay);
		StartCameraMoveFinishFinc ();
	}
	/// <summary>
	/// Resets per-scene state. The limit walls stay hidden until the first wave starts, potion
	/// counts are loaded, wave 1 is set, the buff icons are laid out, and the UI panel starts
	/// transparent so BattleStart can fade it in.
	/// </summary>
	private void initData(){
		SetLimitAreaOnOff (false);

		giantStartDelegate = new GiantStartDelegate (GiantSummonStart);
		removeViewCreature = new List<CreatureBasic> ();
		healCount = 0;
		revivePotionCount = 0;
		if (SingleInstance<BattleStageManager>.Instance.userBuffList != null) {		
			// Find returns the first buff of each type, so only one HP potion buff and one revive
			// buff count.
			Buff healBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find (target => target.BuffType == Buff.ENUM_BUFF_TYPE.HP_POTION);
			Buff reviveBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find (target => target.BuffType == Buff.ENUM_BUFF_TYPE.REVIVE_POTION);
			if (healBuff != null) {
				healCount = healBuff.BuffCount;
				switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
				case BattleStageMode.GATE_DEFENSE:
					// In GATE_DEFENSE, potions used in earlier waves are carried in
					// PlayGameManager. Example: a buff count of 5 with 2 used earlier leaves
					// healCount at 3.
					healCount -= SingleInstance<PlayGameManager>.Instance.useHealPotionCount;
					break;
				default:
					break;
				}
			}
			if (reviveBuff != null) {
				revivePotionCount = reviveBuff.BuffCount;
				switch(SingleInstance<BattleStageManager>.Instance.stageMode){
				case BattleStageMode.GATE_DEFENSE:
					revivePotionCount -= SingleInstance<PlayGameManager>.Instance.useRevivePotionCount;
					break;
				default:
					break;

				}
			}
		}
		updateHealPotionText ();
		InterfacePlayer.updateRevivePotionText (revivePotionCount);
		SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;

		UserBuffGrid.cachedTransform.localPosition = new Vector3(0 , 300f , 0);
		ableBuffImageList.Clear();
		List<Buff> targetBuffList = SingleInstance<BattleStageManager>.Instance.userBuffList;
		if(targetBuffList != null){
			int targetCount = 0;
			// Every buff sprite is hidden first, so slots with no buff to show stay hidden.
			for(int i = 0 ; i < this.UserBuffSprite.Length ; i++ ){
				UserBuffSprite[i].cachedGameObject.SetActive(false);
			}
			for(int i  = 0 ; i < targetBuffList.Count ; i ++){
				if(targetBuffList[i].BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.NONE){
					// Only buffs with detail type NONE get a slot, in list order, up to the sprite
					// array length. Example: 4 sprites and 6 such buffs show the first 4 and drop
					// the rest.
					if(this.UserBuffSprite.Length > targetCount){
						SingleInstance<GameManager>.Instance.setItemImage(UserBuffSprite[targetCount] , targetBuffList[i] , true);
						UserBuffSprite[targetCount].cachedGameObject.SetActive(true);
						UserBuffSprite[targetCount].cachedTransform.localScale = new Vector3(1,1,1);
						ableBuffImageList.Add(UserBuffSprite[targetCount]);
						targetCount++;
					}
				}
			}
			this.UserBuffGrid.Reposition();
			// Parks the buff area at the small corner position and 0.35 scale used as its resting
			// layout.
			this.buffAreaCached.cachedTransform.localPosition = new Vector3(-585f , 255f , 0);
			this.buffAreaCached.cachedTransform.localScale = new Vector3(0.35f , 0.35f,1);

		}else{
			this.UserBuffGrid.cachedGameObject.SetActive(false);
		}

		alertLabel.text = string.Empty;
		stageTitle.SetStateTitle ();
		// The black overlay is sized to twice the screen on each axis so it still covers the view
		// when moved or scaled.
		colorBlackSprite.width = (int)(SingleInstance<PopupManager>.Instance.ScreenSize.x * 2f);
		colorBlackSprite.height = (int)(SingleInstance<PopupManager>.Instance.ScreenSize.y * 2f);
		UiAreaPanel.alpha = 0f;

		skillRangeEffect.SetSkillRangeBasic ();
		// ShowAlertLabel uses this action component, so an alert shown before initData has run has
		// no action to play.
		alertLabelAction = NGUITools.AddMissingComponent<Common_Action>(alertLabel.cachedGameObject);

    }
	/// <summary>
	/// Turning on places the limit area at the current wave's base point and resizes its walls and
	/// removers; turning off only hides them. The remover is always toggled together with the limit
	/// area.
	/// </summary>
	private void SetLimitAreaOnOff(bool isOn){
		if(isOn){
			LimitAreaCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
			SetLimitAreaResize ();
		}
		LimitAreaCached.cachedGameObject.SetActive(isOn);
		remover.cachedGameObject.SetActive (isOn);
	}
	private IEnumerator LimitAreaToSmallRator(){
		float timer = 0f;
		float duration = 2f;
		float size = 100f;
		Vector3 leftPos = LimitAreaLeft.cachedTransform.localPosition;
		Vector3 rightPos = LimitAreaRight.cachedTransform.localPosition;
		while (true) {
			bool isFinish = false;
			timer += Time.deltaTime;
			if(timer > duration){
				timer = duration;
				isFinish = true;
			}
			float perc = timer / duration;
			float toValue = Mathf.Lerp (0 , size , perc);
			LimitAreaLeft.cachedTransform.localPosition = leftPos + new Vector3 (toValue , 0 , 0);
			LimitAreaRight.cachedTransform.localPosition = rightPos + new Vector3 (-toValue , 0 , 0);
			if(isFinish){
				break;
			}
			yield return null;
		}
	}
	void SetLimitAreaResize (){	
		// The walls sit at plus and minus half of RimitAreaSize from the area's center. The ground
		// remover is 1.3 times that width, and the side removers sit at its edges 1000 up.
		// Example: size 2000 gives walls at ±1000, a ground 2600 wide and side offsets of ±1300.
		LimitAreaLeft.cachedTransform.localPosition = new Vector3 (-SingleInstance<BattleDataManager>.Instance.RimitAreaSize*0.5f,0,0);
		LimitAreaRight.cachedTransform.localPosition = new Vector3 (SingleInstance<BattleDataManager>.Instance.RimitAreaSize*0.5f,0,0);
		Vector3 removerStartPos = LimitAreaCached.cachedTransform.localPosition;
		removerStartPos.y = -600f;
		
		remover.groundRemover.size = new Vector2(SingleInstance<BattleDataManager>.Instance.RimitAreaSize*1.3f,100);
		remover.leftRemover.offset = new Vector2(-remover.groundRemover.size.x*0.5f,1000f);
		remover.rightRemover.offset = new Vector2(remover.groundRemover.size.x*0.5f,1000f);	
		// The camera re-reads the area size after the resize so its limits match the new walls.
		followCamera.AreaHalfSizeCheck ();
	}
	/// <summary>
	/// Clears the gauge-drop lock for one side after 0.5 s of scaled time.
	/// </summary>
	private IEnumerator giantGagePreventRator(bool isAliance){
		yield return new WaitForSeconds (0.5f);
		if(isAliance){
			isPreventGiantGageAliance = false;
		}else{
			isPreventGiantGageEnemy = false;
		}
	}
	public delegate void FlyFinishDelegate(GameObject targetObj);

	/// <summary>
	/// Loads the PvP title prefab under the UI camera area and keeps it hidden. It must run before
	/// readyPvpFightSpine and playPvpFightSpine, which use pvpTitleArea.
	/// </summary>
	protected void ReadyPvpTitle(){
		GameObject loadObject = Resources.Load("Prefabs/PlayGame/PvpTitleArea") as GameObject;	
		loadObject = NGUITools.AddChild(UICameraArea , loadObject); 
		pvpTitleArea = loadObject.GetComponent<PvpTitleArea>();
		loadObject.SetActive(false);
	}
	protected PvpTitleArea pvpTitleArea;
	/// <summary>
	/// Virtual. The base version hides chat and burning; BattleStart shows chat again later when
	/// its conditions hold.
	/// </summary>
	protected virtual void InitInterface(){
		ChatButton.cachedGameObject.SetActive(false);
		burningButton.cachedGameObject.SetActive (false);
	}
	#endregion // Inits

	#region Battle_Text_Event

	/// <summary>
	/// Loads the battle text Spine object from its asset bundle under the center anchor, sets
	/// sorting order 2 and a neutral transform, and keeps it hidden until StartBattleTextEventInfo
	/// plays an event.
	/// </summary>
	private void readyBattleTextEvent(){

		string bundleKey = "BattleTextEvent_Spine";
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundleKey , bundleKey, true ,false);
		GameObject loadObject = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundleKey, bundleKey,true ,false);	
		loadObject = NGUITools.AddChild(CenterAnchorObject , loadObject); 

		battleTextEventSpine = loadObject.GetComponent<SkeletonAnimation>();
		battleTextEventSpine = loadObject.GetComponent<SkeletonAnimation>();						
		battleTextEventSpine.cachedRenderer.sortingOrder = 2;
		battleTextEventSpine.cachedTransform.localScale = new Vector3(1 , 1 ,1);
		battleTextEventSpine.cachedTransform.localPosition = new Vector3(0 , 0 , 0);
		battleTextEventSpine.cachedGameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// Picks the parent, layer, position and animation for the event and plays it once.
	/// BATTLE_START and BATTLE_BOSS sit on the center anchor on layer 11; BATTLE_NEXT_IN sits in
	/// the world 400 to the right of the camera at y 0, so a camera at x 1200 places it at x 1600.
	/// BATTLE_NEXT_OUT keeps the previous parent and position so the out animation plays where the
	/// in animation was.
	/// </summary>
	public void StartBattleTextEventInfo(BattleTextEvent info){
		Transform parentTransform = null;
		Vector3 posInfo = new Vector3(0 , 0 , 0);
		int vLayer = 0;
		int textOrder = 2;
		string aniName = string.Empty;
		bool isTextChanging = true;
		switch(info){
		case BattleTextEvent.BATTLE_START:
			parentTransform = CenterAnchorTransform;
			aniName = "battle_start";
			vLayer = 11;
			SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic" , "151108_battle_start" , true , 1f);
			break;
		case BattleTextEvent.BATTLE_NEXT_IN:
			parentTransform = characterEnter.thisTransrofm;
			posInfo = followCamera.cachedTransform.localPosition;
			posInfo.x += 400f;
			posInfo.y = 0;
			aniName = "next_wave_in";			
			break;
		case BattleTextEvent.BATTLE_NEXT_OUT:
			isTextChanging = false;
			aniName = "next_wave_out";
			break;
		case BattleTextEvent.BATTLE_BOSS:
			SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic" , "battleBoss", true,true);
			parentTransform = CenterAnchorTransform;			
			aniName = "boss_battle";
			vLayer = 11;
			break;		
		}
		battleTextEventSpine.cachedGameObject.SetActive(true);
		// Only the events that change placement re-parent the object and reset the skeleton; the
		// out event continues on the existing setup.
		if(isTextChanging){
			battleTextEventSpine.cachedTransform.parent = parentTransform;
			battleTextEventSpine.cachedGameObject.layer = vLayer;
			battleTextEventSpine.cachedTransform.localPosition = posInfo;
			battleTextEventSpine.Reset();
		}

		// Scale and sorting order are set again each time because the object may have moved
		// between parents.
		battleTextEventSpine.cachedTransform.localScale = new Vector3(1.2f , 1.2f , 1);
		battleTextEventSpine.cachedGameObject.GetComponent<Renderer>().sortingOrder = textOrder;
		battleTextEventSpine.state.SetAnimation(0 , aniName , false);
		// The text animates on unscaled time, so it still plays while the game is slowed or
		// stopped.
		battleTextEventSpine.IgnoreTimeScale = true;
	}
	#endregion // Battle_Text_Event

	#region battle_Progress
	#region giantSkill
	/// <summary>
	/// Clicks the giant button start giant skill.
	/// </summary>
	public void ClickGiantButton(){
		// The ping-pong click feedback runs before any check, so it shows even when the click is
		// refused. A summon needs the battle running, no skill-ready freeze, a nonzero game time
		// scale, and a living ally giant not already in giant mode. Unless test data status is on,
		// the mode and wave rule must allow a summon, except in scenario 0 step 8. If the soul
		// gauge is not full the click goes to the minimi figure instead.
		StaticCoroutine.Instance.PingPong(InterfacePlayer.interfaceGiantArea.GiantClickEffectArea);
		if(!SingleInstance<BattleDataManager>.Instance.isBattleStatus){
			return;
		}
		if(SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0){
			return;
		}			
		CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
		if(creature == null || creature.IsDead || creature.isGiantModeOn){
			return;
		}
		// isTestDataStatus is set by ClickBurningButton, so after one burning click this
		// permission check is skipped for the rest of the battle.
		if (!SingleInstance<BattleDataManager>.Instance.isTestDataStatus) {
			if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0
				&& MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 8) {
			}else{
				if(!SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode , SingleInstance<BattleStageManager>.Instance.BattleWaveNo)){					
					switch(SingleInstance<BattleStageManager>.Instance.stageMode){
					case BattleStageMode.ARENA_BATTLE:
						SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("GiantLimitBattleModeComment"), Color.yellow, 50);
						break;
					default:
						SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("GiantLimitComment"), Color.yellow, 50);
						break;
					}			

					return;
				}
			}
		}

		// Exact equality works because every code path that fills the soul count clamps it to the
		// total.
		if(creature.summonGiantTimerInfo.giantSummonSoulCount != creature.summonGiantTimerInfo.giantSummonSoulTotal){
			GiantMinimi minimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi();
			if(minimi != null){
				if(minimi.ClickGiantMinimiValue()){
					InterfacePlayer.interfaceGiantArea.SetTouchGuideEffect(false);
				}
			}
			return;
		}
		
		// Both flags are raised before the minimi effect runs; SetStartGiantMode clears
		// isSkillReadyStopIng again once the giant is in play.
		SingleInstance<BattleDataManager>.Instance.IsExecuteGiantSummon = true;
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
		SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi().SetMinimiToGiantEffect(StartPlayerGiantEffect);
	}
	/// <summary>
	/// Callback from the minimi-to-giant effect: freezes the field and starts the giant summon
	/// presentation, then switches the giant interface on.
	/// </summary>
	public void StartPlayerGiantEffect(){
		GiantEffectCreatures (true, true);
		InterfacePlayer.interfaceGiantArea.StartGiantInterface (true);
	}
	/// <summary>
	/// Puts the giant into play after its intro. The soul count goes to zero, duration to full,
	/// colliders and damage on and its AI on. frontAliance is cleared so the next front lookup
	/// includes the giant. The freeze set by GiantEffectCreatures is released, and the giant's
	/// skeleton goes back to scaled time.
	/// </summary>
	public void SetStartGiantMode(CreatureBasic targetGiant){
		frontAliance = null;
		targetGiant.summonGiantTimerInfo.giantSummonSoulCount = 0f;
		targetGiant.summonGiantTimerInfo.giantDurationAmount = 1f;
		targetGiant.isGiantModeOn = true;		
		targetGiant.PhysicCol.enabled = true;		
		targetGiant.CreatureCol.enabled = true;
		targetGiant.IsImmuneDamageStatus = false;
		targetGiant.setCreatureOn(true);
		followCamera.isFollowMarginFree = false;
		setAutoTargetCamera();
		targetGiant.skeletonAnimation.IgnoreTimeScale = false;
		targetGiant.skeletonAnimation.isSkeletonForceStop = false;
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
		SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
		SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.setGiantButtonOn(true);
	}
	/// <summary>
	/// Removes the giant, stops all creatures for the exit presentation and plays the end effects;
	/// isWaveFinish is passed on as the all-waves-finished flag.
	/// </summary>
	public void SetFinishGiantMode(CreatureBasic targetGiant , bool isWaveFinish){
		GiantBattleOff(targetGiant);
		SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
		GiantEffectCreatures(targetGiant.isOriginAliance() , false,isWaveFinish);
	}
	/// <summary>
	/// Unless forced, a giant in battle that is playing action1 to action4 or has a skill ready is
	/// not removed yet: the deferral flag is set on its timer info and it stays in play. Otherwise
	/// its AI and giant mode are switched off, a FORCE_REMOVE option is applied, its colliders are
	/// disabled, it becomes immune and the white fade-out starts.
	/// </summary>
	public void GiantBattleOff(CreatureBasic targetGiant , bool isForce = false){
		bool isAbleGiantOff = true;	
		if(!isForce){	
			if(SingleInstance<BattleDataManager>.Instance.isBattleStatus){
				bool isPrevent = false;
				switch(targetGiant.skeletonAnimation.AnimationName){
				case "action1":
				case "action2":
				case "action3":
				case "action4":
					isPrevent = true;
					break;
				}
				if(isPrevent || targetGiant.isSkillReady){
					isAbleGiantOff = false;	
					targetGiant.summonGiantTimerInfo.isGiantActionFinishListener = true;
				}
			}			
		}
		if(isAbleGiantOff){	
			targetGiant.summonGiantTimerInfo.isGiantActionFinishListener = false;
			targetGiant.AutoControl(false);		
			targetGiant.isGiantModeOn = false;	
			EtcOption etcOption = new EtcOption(EtcOption.ENUM_ETC_TYPE.FORCE_REMOVE,1f , 0f , 0f , EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT , false);
			SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(etcOption, targetGiant);
			targetGiant.PhysicCol.enabled = false;
			targetGiant.CreatureCol.enabled = false;	
			targetGiant.IsImmuneDamageStatus = true;
			SetTargetGiantOutEffect(targetGiant);
		}
	}
	/// <summary>
	/// Exit sequence: fade to full white over 1 s, then SetTargetGiantOutEffectFinish squashes it,
	/// then the side-specific handler turns it back into its minimi.
	/// </summary>
	private void SetTargetGiantOutEffect(CreatureBasic targetGiant){
		CreatureWhiteEffectDelegate toWhileFishControl = new CreatureWhiteEffectDelegate (SetTargetGiantOutEffectFinish);
		StartCoroutine (CreatureWhileEffectRator (targetGiant, 1f, 1f, toWhileFishControl));
	}
	/// <summary>
	/// Squashes the skeleton to zero width and 20 times height over 0.2 s; each side gets its own
	/// finish handler because the callback receives only a GameObject, not the side.
	/// </summary>
	private void SetTargetGiantOutEffectFinish(CreatureBasic targetCreature){
		if(targetCreature.isOriginAliance()){
			targetCreature.skeletonAction.ActionScale(ActionKind.scale , ActionType.actionTo ,ActionEaseType.linear , targetCreature.skeletonAnimation ,  new Vector3(0f , 20f , 1f) , 0f , 0.2f ,SetAlianceGiantSceleEffectFinish,true);		
		}else{
			targetCreature.skeletonAction.ActionScale(ActionKind.scale , ActionType.actionTo ,ActionEaseType.linear , targetCreature.skeletonAnimation , new Vector3(0f , 20f , 1f) ,0f ,0.2f ,SetEnemyGiantSceleEffectFinish,true);
		}		
	}
	/// <summary>
	/// Ally side: turns the giant back into its minimi and restores the giant's look for the next
	/// summon.
	/// </summary>
	private void SetAlianceGiantSceleEffectFinish(GameObject targetObj){
		bool isAliance = true;
		GiantMinimi alianceGiantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);
		if(alianceGiantMinimi != null){
			alianceGiantMinimi.SetGiantToMinimiEffect();
		}
		RecoverGiantBasicInfo(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance));
	}
	private void SetEnemyGiantSceleEffectFinish(GameObject targetObj){
		bool isAliance = false;
		GiantMinimi enemyGiantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);
		if(enemyGiantMinimi != null){
			enemyGiantMinimi.SetGiantToMinimiEffect();
		}
		RecoverGiantBasicInfo(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance));
	}
	/// <summary>
	/// Clears the white tint and damage flash, leaves the giant fully transparent and restores its
	/// normal scale from GiantScaleInfo, so the next summon can fade it in from alpha 0.
	/// </summary>
	private void RecoverGiantBasicInfo(CreatureBasic targetGiant){
		if(targetGiant != null){
			targetGiant.StopDamageWhiteEffect();
			targetGiant.skeletonAnimation.SpineColor = new Color(1f,1f,1f,0f);
			targetGiant.skeletonAnimation.cachedTransform.localScale = SingleInstance<CreateCharacterManager>.Instance.GiantScaleInfo(targetGiant.ability.mInfo.CharNo);
			targetGiant.skeletonAnimation.WhiteValue = 0;
		}
	}
	/// <summary>
	/// Lerps the white value linearly from its current value to toValue over duration seconds of
	/// unscaled time, so it runs during freezes and pauses. On the last step it snaps to the exact
	/// target and then calls the callback. Example: from 0.2 to 1 over 1 s gives 0.6 after 0.5 s.
	/// </summary>
	public IEnumerator CreatureWhileEffectRator(CreatureBasic targetCreature , float toValue , float duration , CreatureWhiteEffectDelegate finishCallback){
		targetCreature.StopDamageWhiteEffect();
		float startValue = targetCreature.skeletonAnimation.WhiteValue;
		float timer = 0f;
		float lerpTime = duration;
		while (true) {
			timer += Time.unscaledDeltaTime;
			bool isFinish = false;
			if (timer > lerpTime) {
				timer = lerpTime;
				isFinish = true;
			}
			float t = timer / lerpTime;
			targetCreature.skeletonAnimation.WhiteValue = Mathf.Lerp(startValue, toValue, t);
			if (isFinish) {
				targetCreature.skeletonAnimation.WhiteValue = toValue; 
				if(finishCallback != null){
					finishCallback.Invoke(targetCreature);
				}
				break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// On start it freezes every creature, makes the giant transparent and lets its skeleton run on
	/// unscaled time so it can animate while the rest is stopped. Both start and end toggle the
	/// light and background effects. On start the creature snapshot is refreshed and the minimi
	/// passive is switched off.
	/// </summary>
	public void GiantEffectCreatures(bool isAliance, bool isStart , bool isAllWaveFinish = false){
		if (isStart) {
			SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
			followCamera.clearFollowInfo ();
			SingleInstance<BattleDataManager>.Instance.SetAllStop (true);
			CreatureBasic targetGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
			targetGiant.skeletonAnimation.SpineColor = new Color (1f,1f,1f,0f);
			targetGiant.skeletonAnimation.IgnoreTimeScale = true;
		}
		SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartLightEffect(isStart);
		SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.StartStageBgLayerEffect(isStart);
		// isStart doubles as the refresh flag, so the end phase reuses the list captured at start.
		List<CreatureBasic> targetCreatureList = getGiantCreatures(isAliance ,isStart);
		GiantCreatureRator(targetCreatureList , isAliance , isStart , isAllWaveFinish);
		if(isStart){
			GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);
			if(giantMinimi != null){
				giantMinimi.IsGiantPassiveOn = false;
				giantMinimi.ClearMinimiStatusEvent();
			}
		}
	}
	/// <summary>
	/// Returns the stored side list itself, not a new list. With isInit it is refilled from
	/// characters (ally) or monsters (enemy), keeping only living, auto-controlled ones.
	/// </summary>
	private List<CreatureBasic> getGiantCreatures(bool isAliance , bool isInit = false){
		List<CreatureBasic> targetCreatureList = null;
		if (isAliance) {
			targetCreatureList = alianceGiantCreaturesList;
		}else{
			targetCreatureList = enemyGiantCreatureList;
		}
		if (isInit) {
			targetCreatureList.Clear ();
			List<CreatureBasic> normalCreatures = null;
			if (isAliance) {
				normalCreatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter ();
			} else {
				normalCreatures = SingleInstance<CreateCharacterManager>.Instance.getListMonster ();
			}
			for (int i = 0; i < normalCreatures.Count; i++) {
				if (!normalCreatures [i].IsDead && normalCreatures [i].IsAutoControl) {
					targetCreatureList.Add (normalCreatures [i]);
				}
			}
		}	
		return targetCreatureList;
	}
	/// <summary>
	/// Places and shows the giant, then runs the giant start camera motion on it.
	/// </summary>
	private void GiantSummonStart(bool isAliance , Vector3 frontMyTeamPos){
		StageGiantEvent (isAliance , frontMyTeamPos);
		giantCameraAction.SetBasicStartMotionCamera(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance) , true);
	}
	/// <summary>
	/// Start phase: picks where the giant appears. For an ally it is the front ally without giants;
	/// for an enemy it is the front enemy, or in scenario 0 step 8 the first monster whose CharNo
	/// is 3 (the position stays zero if there is none). Ally summons go through the summon maker
	/// when the effect is enabled. End phase: the cleanup coroutine runs a frame later.
	/// </summary>
	private void GiantCreatureRator(List<CreatureBasic> listCreatures , bool isAliance , bool isStart, bool isAllWaveFinish){
		if (isStart) {
			Vector3 frontMyTeamPos = new Vector3 ();
			if (isAliance) {				
				// FindFrontBackAliance returns its cache when set, so the isWithGiant false flag
				// applies only if a rescan happens.
				frontMyTeamPos = FindFrontBackAliance (true, false).creatureTransform.localPosition;

			} else {
				bool isForceFirstGiant = false;
				int lastScenarioNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioNo;
				int lastScenarioStep = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;
				switch (lastScenarioNo) {
				case 0:
					switch (lastScenarioStep) {
					case 8:
						isForceFirstGiant = true;
                        List<CreatureBasic> targetList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
                        for(int i = 0 ; i < targetList.Count ; i ++){
							if(targetList [i].ability.mInfo.CharNo == 3){
								frontMyTeamPos = targetList [i].creatureTransform.localPosition;
                                break;
                            }
                        }                                               
						break;
					}
					break;
				}
				if (!isForceFirstGiant) {
					frontMyTeamPos = FindFrontBackEnemy(true , false).creatureTransform.localPosition;
				}
			}			
			bool isGiantEffect = SingleInstance<GameManager>.Instance.IsGiantEffect;
			// Players still on scenario 0 always see the summon effect, whatever the setting says.
			if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0) {
				isGiantEffect = true;
			}
			if (isAliance) {				
				if (isGiantEffect) {
					// The summon maker is created the first time it is needed and reused for later
					// summons.
					if (giantSummonMaker == null) {
						GameObject loadObject = Resources.Load ("Prefabs/PlayGame/GiantSummonMaker") as GameObject;
						loadObject = NGUITools.AddChild (cachedGameObject, loadObject);
						giantSummonMaker = loadObject.GetComponent<GiantSummonMaker> ();
					}
					CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature (isAliance);
					// The giant index passed to the summon maker is the giant's CharNo minus 900,
					// the same offset used in readyGiantSkill.
					int giantViewSpawn = giantCreature.ability.mInfo.CharNo - 900;
					giantSummonMaker.SetGiantSummonInfo (giantViewSpawn, GiantSummonStart, isAliance, frontMyTeamPos);
					giantSummonMaker.SetGiantStartEffect ();
				} else {
					GiantSummonStart (isAliance, frontMyTeamPos);
				}
			} else {
				GiantSummonStart (isAliance, frontMyTeamPos);
			}
		} else {
			StartCoroutine(WaitFrameForFinishbool(listCreatures , isAliance));
		}
	}
	private void CreatureGiantFlyFinish(CreatureBasic targetCreature){
		targetCreature.GetComponent<Rigidbody2D> ().gravityScale = 0;
		targetCreature.CreatureCol.enabled = false;
	}
	/// <summary>
	/// Switches the giant's AI off for the intro, runs its skeleton on unscaled time, puts it on
	/// the ground line at the chosen x, fades it in and plays the start motion with its particles.
	/// </summary>
	private void StageGiantEvent(bool isAliance , Vector3 frontMyTeamPos){
		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
		giantCreature.setCreatureOn(false);
		giantCreature.skeletonAnimation.IgnoreTimeScale = true;
		giantCreature.skeletonAnimation.isSkeletonForceStop = false;
		frontMyTeamPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
		giantCreature.cachedTransform.localPosition = frontMyTeamPos;
		StartCoroutine(GiantSpineAlphaOn(giantCreature));
		giantCreature.SetAnimation(0 , "start_motion" , false , BattleInfos.EnumAction.NoneAction);

		giantBehindArea.SetGiantStartParticle(giantCreature.ability.mInfo.CharNo);
	}
	/// <summary>
	/// The elapsed unscaled time is used directly as the lerp factor, so the fade-in always lasts
	/// one second; after 0.25 s the alpha is 0.25.
	/// </summary>
	private IEnumerator GiantSpineAlphaOn(CreatureBasic targetGiant){
		float timer  = 0f , toAlpha = 0f;
		SkeletonAnimation targetSkeleton = targetGiant.skeletonAnimation;
		while (true) {
			timer += Time.unscaledDeltaTime;
			toAlpha = Mathf.Lerp (0f, 1f, timer);
			targetSkeleton.SpineColor = new Color (1f, 1f, 1f, toAlpha);
			if (toAlpha >= 1f) {
				break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Picks the background music key and clip by stage mode. Gate defense uses its background
	/// number and the default case uses BigStageNo; for example BigStageNo 3 gives key
	/// "Sound_BackGround_PlayGame_3" and clip "StageBg3".
	/// </summary>
	private void playStageBgSound () {
		string soundKey = string.Empty;
		string bgClip = string.Empty;
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GUILD_GREAT_BATTLE:
			soundKey = "Sound_BackGround_PlayGame_GuildBattle";
			bgClip = "Guild_Battle_BGM";
			break;
		case BattleStageMode.ARENA_BATTLE:
		case BattleStageMode.RUMBLE_BATTLE:
			soundKey = "Sound_BackGround_PlayGame_RumbleMode";
			bgClip = "battle_mode_BGM";
			break;
		case BattleStageMode.GATE_DEFENSE:
			int bgNo = GateDefenseInterface.GetGateBgNo();
			soundKey = CommonNew.StrBuilder2.AppendFormat("Sound_BackGround_PlayGame_ChallengeMode_{0}" , bgNo).ToString();
			bgClip = CommonNew.StrBuilder2.AppendFormat("challenge_mode{0}_BGM" , bgNo).ToString();
			break;
		case BattleStageMode.GIANT_BATTLE:
			soundKey = "Sound_BackGround_PlayGame_ChallengeMode_1";
			bgClip = "challenge_mode1_BGM";
			break;
		default:
			int soundNo = SingleInstance<BattleStageManager>.Instance.BigStageNo;
			soundKey = CommonNew.StrBuilder.AppendFormat("Sound_BackGround_PlayGame_{0}" , soundNo).ToString();			
			bgClip = CommonNew.StrBuilder.AppendFormat("StageBg{0}" , soundNo).ToString();
			break;

		}
		if(!string.IsNullOrEmpty(bgClip) && !string.IsNullOrEmpty(bgClip)){
			SingleInstance<SoundManager>.Instance.playBackGround(soundKey , bgClip , true,true);
		}
	}
	/// <summary>
	/// Runs one frame after the giant ends. It resets the zoom, releases the creature freeze and
	/// picks boss music if any monster in the list is a boss, else the stage music. After another
	/// frame it switches the ally giant interface and button off.
	/// </summary>
	private IEnumerator WaitFrameForFinishbool(List<CreatureBasic> targetCreatureList , bool isAliance){
		yield return null;

		followCamera.setCameraChangeSize(followCamera.zeroZoom);

		SingleInstance<BattleDataManager>.Instance.SetAllStop(false);


		bool isBossExist = false;
		List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
		for (int i = 0; i < monsterList.Count; i++) {
			if(monsterList[i].creatureMonsterScript.isBoss){
				isBossExist = true;
				break;
			}
		}
		if (isBossExist) {
			SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic" , "battleBoss", true,true);
		}else{
			playStageBgSound ();
		}

		yield return null;
		if(isAliance){
			InterfacePlayer.interfaceGiantArea.StartGiantInterface (false);
			SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.setGiantButtonOn(false);
		}

	}
	private void PingpongFinishCallback(GameObject targetObj){
		CreatureBasic targetCreature = targetObj.GetComponent<CreatureBasic>();	
		targetCreature.giantCreatureParticle.cachedGameObject.SetActive(false);
		if(targetCreature != null){
			List<CreatureBasic> targetCreatureList = getGiantCreatures(targetCreature.isOriginAliance());
			for(int i = 0 ; i <targetCreatureList.Count ; i++){
				targetCreatureList[i].GetComponent<Rigidbody2D>().gravityScale = 1;
				targetCreatureList[i].GetComponent<Rigidbody2D>().velocity = new Vector2(0 , 0);
				targetCreatureList[i].GetComponent<Rigidbody2D>().angularVelocity = 0;			
				targetCreatureList[i].CreatureCol.enabled = true;
			}
		}
	}
	/// <summary>
	/// Readies the giant skill.
	/// </summary>
	/// <param name="playerGiant">Player giant.</param>
	/// <param name="enemyGiant">Enemy giant.</param>
	public void readyGiantSkill(int playerGiant , int enemyGiant){
		// In GIANT_BATTLE the enemy giant index is replaced with one taken from the first monster
		// flagged as a giant; when there is none, the value passed in is kept. Both indices then
		// set up the behind-area art and the giant start effect.
		switch(SingleInstance<BattleStageManager>.Instance.stageMode){
		case BattleStageMode.GIANT_BATTLE:
			CreatureBasic monsterGiant = null;
            List<CreatureBasic> listMonsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
            for (int i = 0; i < listMonsters.Count; i++)
            {
                if (listMonsters[i].isGiantCreature)
                {
					monsterGiant = listMonsters[i];
                    break;
                }
            }
            if(monsterGiant != null){
				enemyGiant = monsterGiant.ability.mInfo.CharNo - 900;
			}
			break;
		}
		giantBehindArea.ReadyGiantBehindArea(playerGiant , enemyGiant);
		giantStartEffect.SetGiantInfo (playerGiant , enemyGiant);
	}
	/// <summary>
	/// Both PvP fight spine calls need ReadyPvpTitle to have run first.
	/// </summary>
	protected void readyPvpFightSpine(){
		pvpTitleArea.readyPvpFightSpine();
	}
	protected void playPvpFightSpine(){
		pvpTitleArea.playPvpFightSpine();
	}
	/// <summary>
	/// Resets the camera target marker to the local origin at unit scale before the characters are
	/// placed.
	/// </summary>
	private void readyCameraTarget(){
		CameraTargetCached.cachedTransform.localScale = new Vector3 (1 , 1 , 1);
		CameraTargetCached.cachedTransform.localPosition = new Vector3 (0,0,0);
	}
	/// <summary>
	/// Sets the stage size for wave 1, then prepares the wave-1 monsters without starting their AI.
	/// </summary>
	private IEnumerator startMonsterSpawnDelay(float delay){
		yield return new WaitForSeconds (delay);
		SingleInstance<BattleDataManager>.Instance.SetStageSizeInfo( 1);
		NextBattleMonsterReady (1);
	}
	/// <summary>
	/// Places one creature at stage start by mode. Guild and rumble keep only the first listed ally
	/// active and spawn the first listed defender with the true flag. Gate defense hides dead
	/// allies. Giant battle keeps allies in interface slots 1 to 3. The default keeps every ally.
	/// Index 0 is read from the team lists, so they must not be empty in those modes.
	/// </summary>
	public void StageCreaturesStartSetting(CreatureBasic targetCreature , int order = 0){
		switch(SingleInstance<BattleStageManager>.Instance.stageMode){
		case BattleStageMode.GUILD_GREAT_BATTLE:
			List<Ability> myTeamInfo =  MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList( ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE );
			List<Ability> enemyTeamInfo = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
			if(targetCreature.isOriginAliance()){
				if(myTeamInfo[0].CharTag == targetCreature.ability.CharTag){
					targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default , false , true);
					targetCreature.setCreatureOn(false);
				}else{
					targetCreature.cachedGameObject.SetActive(false);
				}
			}else{
				if(enemyTeamInfo[0].CharTag == targetCreature.ability.CharTag){
					monsterSpawn.Spawn(order, true , false , false , false);
				}else{
					monsterSpawn.Spawn(order, false , false , false , false);
				}
			}
			break;
		case BattleStageMode.RUMBLE_BATTLE:
			List<Ability> myTeamInfo2 =  MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList( ENUM_TEAM_TYPE.RUMBLE_BATTLE );
			List<Ability> enemyTeamInfo2 = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
			if(targetCreature.isOriginAliance()){
			if(myTeamInfo2[0].CharTag == targetCreature.ability.CharTag){
					targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default , false , true);
					targetCreature.setCreatureOn(false);
				}else{
					targetCreature.cachedGameObject.SetActive(false);
				}
			}else{
				if(enemyTeamInfo2[0].CharTag == targetCreature.ability.CharTag){
					monsterSpawn.Spawn(order, true , false , false , false);
				}else{
					monsterSpawn.Spawn(order, false , false , false , false);
				}
			}
			break;
		case BattleStageMode.GATE_DEFENSE:
			if(targetCreature.isOriginAliance()){
				if(!targetCreature.IsDead){
					targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default , false , true);
					targetCreature.setCreatureOn(false);
				}else{
					targetCreature.cachedGameObject.SetActive(false);
				}
			}else{
				monsterSpawn.Spawn(order, false , false , false , false);
			}
			break;
		case BattleStageMode.GIANT_BATTLE:
			if(targetCreature.isOriginAliance()){	
				switch (targetCreature.InterfaceNo) {
				case 1:
				case 2:
				case 3:
					break;
				default:
					targetCreature.cachedGameObject.SetActive(false);
					break;
				}				
			}else{
				monsterSpawn.Spawn(order, true , false , false , false);
			}
			break;
		default:
			if(targetCreature.isOriginAliance()){
				targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default , false , true);
				targetCreature.setCreatureOn(false);
			}else{
				monsterSpawn.Spawn(order, true , false , false , false);
			}
			break;
		}
	}
	#endregion //giantSkill
	#region scanario event

	/// <summary>
	/// Starts StageStartTitleRator by name with a 1 s delay.
	/// </summary>
	public void StageStartTitleEffect(){
		StartCoroutine ("StageStartTitleRator" , 1f);
	}

	/// <summary>
	/// Runs the follow-up for the scenario step that just ended. Steps 2, 4 and 7 put a one-time
	/// handler first in a button's click list and focus that button. Steps 3, 6 and 24 start the
	/// battle. Step 9 fades out the monster whose CharNo is 3. Steps 10, 26 and scenario 1 step 33
	/// lead out of the battle.
	/// </summary>
	public void ScenarioFinishExecuteInfo(ExecuteScenarioInfo lastScenatioInfo){
		int scenarioNo = lastScenatioInfo.scenarioNo;
		int scenarioStepNo = lastScenatioInfo.scenarioStepNo;
		string methodName = CommonNew.StrBuilder.AppendFormat("ScenarioFinishGuide_{0}_{1}" , scenarioNo , scenarioStepNo).ToString();
		switch(scenarioNo){
		case 0:
			switch(scenarioStepNo){
			case 1:	
				// The summon timer stays frozen from this step until step 7 clears the flag.
				SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent = true;
				StageStartTitleEffect();
				MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting (true);
				// methodName is only used here, so it resolves to "ScenarioFinishGuide_0_1" and
				// that coroutine must keep its name.
				StartCoroutine(methodName);
				break;
			case 2:
				MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting (false);
				int targetUIIndex = 2;
				UIButton targetSkilButton = InterfacePlayer.interfaceCreatureList[targetUIIndex].skillButton;
				EventDelegate ED = new EventDelegate();
				ED.Set(this , "ScenarioEventDelegateFunc_0_2");
				// Inserting at index 0 makes the scenario handler run before the button's normal
				// handlers; the handler removes itself a frame later.
				targetSkilButton.onClick.Insert(0, ED);
				Popup_ScenarioFocus scenarioEffect = PopupInstance<Popup_ScenarioFocus>.Popup();
				scenarioEffect.AddObjectForScenario (targetSkilButton.cachedGameObject);
				PopupInstance<Popup_ScenarioFocus>.Show();
				// Steps 2 and 3 rewrite the executing scenario's step number (to 6 and 5) before
				// control returns.
				MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo = 6;
				break;
			case 3:
				MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo = 5;
				BattleStart ();
				break;
			case 4:
				Vector3 stagePos = burningButton.cachedTransform.localPosition;
				// Shifts the burning button 1000 to the left in local space before it is focused.
				burningButton.cachedTransform.localPosition = stagePos - new Vector3(1000 , 0, 0);
				UIButton targetTarget = burningButton;
				EventDelegate ED2 = new EventDelegate();
				ED2.Set(this , "ScenarioEventDelegateFunc_0_4");
				targetTarget.onClick.Insert(0, ED2);
				Popup_ScenarioFocus scenarioEffect2 = PopupInstance<Popup_ScenarioFocus>.Popup();
				scenarioEffect2.AddObjectForScenario (targetTarget.cachedGameObject);
				PopupInstance<Popup_ScenarioFocus>.Show();
				break;			
			case 6:
				BattleStart();
				// After 7 s it waits until a stop is allowed, pauses the game and fires the
				// "always" trigger.
				StartCoroutine(CheckBattleScenarioInfoRator(7f,"always",true));
				break;
			case 7:
				SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent = false;
				CreatureBasic alianceGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
				if(alianceGiant != null){
					// Fills the ally giant's soul gauge so the exact-equality check in
					// ClickGiantButton passes and the focused click summons at once.
					alianceGiant.summonGiantTimerInfo.giantSummonSoulCount = alianceGiant.summonGiantTimerInfo.giantSummonSoulTotal;
					alianceGiant.summonGiantTimerInfo.giantSummonSoulAmount = 1f;
				}
				UIButton TargetView = InterfacePlayer.interfaceGiantArea.GiantButton;
				InterfacePlayer.interfaceGiantArea.giantSummonTimerSprite.fillAmount = 0f;
				// The collider is enabled so the focused giant button can take the click.
				TargetView.GetComponent<BoxCollider>().enabled = true;
				EventDelegate ED4 = new EventDelegate();
				ED4.Set(this , "ScenarioEventDelegateFunc_0_7");
				TargetView.onClick.Insert(0, ED4);
				Popup_ScenarioFocus scenarioEffect4 = PopupInstance<Popup_ScenarioFocus>.Popup();
				scenarioEffect4.AddObjectForScenario (TargetView.cachedGameObject);
				PopupInstance<Popup_ScenarioFocus>.Show();
				break;
			case 8:
				GiantEffectCreatures(false , true);
				break;
			case 9:
				List<CreatureBasic> targetList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
				CreatureBasic giantCreatureBasic = null;
				for (int i = 0; i < targetList.Count; i++) {
					if(targetList[i].ability.mInfo.CharNo == 3){
						giantCreatureBasic = targetList[i];
						break;
					}
				}
				StartCoroutine(ScenarioFinishGuide_0_9(giantCreatureBasic , 3f));
				// The enemy giant's skill time pause is lifted while the fade runs.
				SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature (false).actionDector.SkillTimePauseOff ();
				break;
			case 10:
				StartCoroutine(ScenarioFinishGuide_0_10());
				break;
			case 24:
				BattleStart();
				break;
			case 26:
				GameObject targetObjectView = GameObject.Find("HomeButton").gameObject;
				Popup_ScenarioFocus scenarioEffectInfo = PopupInstance<Popup_ScenarioFocus>.Popup();
				scenarioEffectInfo.AddObjectForScenario (targetObjectView , null , true);
				PopupInstance<Popup_ScenarioFocus>.Show();
				break;
			case 25:
				break;
			}
			break;
		case 1:
			switch(scenarioStepNo){
			case 33:
				GameObject targetObjectView = GameObject.Find("HomeButton").gameObject;
				Popup_ScenarioFocus scenarioEffectInfo = PopupInstance<Popup_ScenarioFocus>.Popup();
				scenarioEffectInfo.AddObjectForScenario (targetObjectView , null , true);
				PopupInstance<Popup_ScenarioFocus>.Show();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// A stop is allowed only when no skill-ready freeze is active and the game time scale is not
	/// already zero.
	/// </summary>
	private bool isAbleStopStatus(){
		bool isAbleViewStop = true;
		if(SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0f){
			isAbleViewStop = false;
		}
		return isAbleViewStop;
	}
	/// <summary>
	/// Waits delay seconds, optionally polls each frame until a stop is allowed and then sets the
	/// game time scale to zero, then allows popups again and fires the given trigger.
	/// </summary>
	private IEnumerator CheckBattleScenarioInfoRator(float delay , string strTriger,bool isPauseTimeScale = false){
		yield return new WaitForSeconds(delay);
		if(isPauseTimeScale){
			while (true) {
				if(isAbleStopStatus()){					
					SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;
					break;
				}
				yield return null;
			}
		}
		
		MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting (false);
		CheckBattleScenarioInfo (strTriger);
	}
	/// <summary>
	/// One-time click handler for step 2: closes the focus popup and restores the game time scale
	/// to 1.
	/// </summary>
	private void ScenarioEventDelegateFunc_0_2(){
		PopupInstance<Popup_ScenarioFocus>.Hide();
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;	
		StartCoroutine(ScenarioEventDelegateFunc_0_2_Rator());
	}
	private IEnumerator ScenarioEventDelegateFunc_0_2_Rator(){
		yield return null;
		UIButton targetButton = InterfacePlayer.interfaceCreatureList[2].skillButton;
		// Removal waits a frame so the click list is not changed while the current click is still
		// running its handlers.
		targetButton.onClick.RemoveAt(0);	
	}

	private void ScenarioEventDelegateFunc_0_4(){
		PopupInstance<Popup_ScenarioFocus>.Hide();
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;	
		StartCoroutine(ScenarioEventDelegateFunc_0_4_Rator());
	}
	private IEnumerator ScenarioEventDelegateFunc_0_4_Rator(){
		yield return null;
		UIButton targetButton = burningButton;
		targetButton.onClick.RemoveAt(0);	
	}
	private void ScenarioEventDelegateFunc_0_7(){
		PopupInstance<Popup_ScenarioFocus>.Hide();
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;	
		StartCoroutine(ScenarioEventDelegateFunc_0_7_Rator());
	}
	private IEnumerator ScenarioEventDelegateFunc_0_7_Rator(){
		yield return null;
		UIButton targetButton = InterfacePlayer.interfaceGiantArea.GiantButton;
		targetButton.onClick.RemoveAt(0);	
	}
	private IEnumerator ScenarioEventDelegateFunc_0_8_Rator(){
		yield return new WaitForSeconds(4f);
		GiantEffectCreatures(false , true);
	}
	/// <summary>
	/// Waits 8 s, then checks once a second until the battle is running and the creature at (2, 0)
	/// has its skill ready, then pauses the game and fires the "always" trigger.
	/// </summary>
	private IEnumerator ScenarioFinishGuide_0_1(){
		yield return new WaitForSeconds(8f);
		while (true) {
			yield return new WaitForSeconds(1f);
			if(SingleInstance<BattleDataManager>.Instance.isBattleStatus){
				CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2 , 0);
				if(targetCreature.isAbleStatusSkill){
					SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0;				
					MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting (false);
					CheckBattleScenarioInfo ("always");
					break;
				}
			}
		}
	}
	/// <summary>
	/// Stops giant touches, waits 2 s, then fades the creature out over duration seconds with a
	/// sine ease-out, while the boss particle color falls from 255 to 0, then waits 1.5 s and fires
	/// "always". Example: with duration 3, after 1.5 s t becomes sin(π/4), about 0.707, so the
	/// alpha is about 0.293.
	/// </summary>
	private IEnumerator ScenarioFinishGuide_0_9(CreatureBasic targetCreature , float duration){
		SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.setGiantTouchStop();
		yield return new WaitForSeconds(2f);
		float lerpTime = duration;
		float currentLerpTime = 0f;
		float startValue = 1f;
		float endValue = 0f;
		float timer = 0f;
		targetCreature.setSkillReadyParticle();
		ParticleControl bossParticle = targetCreature.bossParticleControl;
		while (true) {
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			// The sine curve makes the change fast at first and slow at the end.
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			float toValue = Mathf.Lerp(startValue, endValue, t);
			float toValueParticle = Mathf.Lerp (255f , 0f , t);
			targetCreature.skeletonAnimation.SpineColor = new Color(1,1,1,toValue);
			if(bossParticle != null){
				bossParticle.SetColor(true , new Color(toValueParticle , toValueParticle,toValueParticle,toValueParticle));
			}
			if (isFinish) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds(1.5f);
		CheckBattleScenarioInfo ("always");
	}
	/// <summary>
	/// Shakes the camera for 1 s, then plays the eye effect whose callback ends the tutorial
	/// battle.
	/// </summary>
	private IEnumerator ScenarioFinishGuide_0_10(){
		followCamera.setShake(5 , 15 , 1f , true , 3f);
		yield return new WaitForSeconds(1f);
		EyeEffect.ShowEffect(EyeEffect.EyeEffectKind.StartEffect , FirstBattleScenarioFinish ,false,1);
	}
	/// <summary>
	/// Logs the tutorial end and returns to the lobby.
	/// </summary>
	private void FirstBattleScenarioFinish(){
		SingleInstance<PlayGameManager>.Instance.LogDatas("TUTORIAL_BATTLE_FINISH" , SingleInstance<BattleStageManager>.Instance.stageMode , SingleInstance<PlayGameManager>.Instance.TargetStage , 0);
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExitLobby();
	}
	
	/// <summary>
	/// Virtual. The base version only moves the camera target to the wave-1 base point after the
	/// delay.
	/// </summary>
	protected virtual IEnumerator StageStartTitleRator(float delay){
		yield return new WaitForSeconds (delay);
		CameraTargetCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
	}
	/// <summary>
	/// Virtual. Clears the summon flag and both skill use counters, starts the battle, then starts
	/// the minimi passives (and the ally minimi's status event) for whichever minimi exist.
	/// </summary>
	protected virtual IEnumerator StartOnceInfoRator(float delay){
		yield return new WaitForSeconds (delay);
		SingleInstance<BattleDataManager>.Instance.IsExecuteGiantSummon = false;
		SingleInstance<BattleDataManager>.Instance.skillUseCountAliance = 0;
		SingleInstance<BattleDataManager>.Instance.skillUseCountEnemy = 0;
		BattleStart ();

		GiantMinimi alianceMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi();
		GiantMinimi enemyMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi (false);

		if (alianceMinimi != null) {
			SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi().StartMinimiStatusEvent();		
			alianceMinimi.StartMinimiPassive ();
		}
		if (enemyMinimi != null) {
			enemyMinimi.StartMinimiPassive ();
		}

	}

#region BUFF_UI_Control
	private void BuffInfoShow(){
		StartCoroutine (BuffInfoShowRator());
	}
	private IEnumerator BuffInfoShowRator(){
		if(ableBuffImageList.Count > 0){
			for(int i = 0 ; i < ableBuffImageList.Count ; i ++){
				yield return new WaitForSeconds (0.2f);
				#region Animation_Sprite
				StaticCoroutine.Instance.PingPong(ableBuffImageList[i].cachedGameObject);
				ParticleControl particleBust = ableBuffImageList[i].cachedTransform.Find("StarsBurstParticle").GetComponent<ParticleControl>();
				particleBust.cachedGameObject.SetActive(false);
				particleBust.cachedGameObject.SetActive(true);
				particleBust.SetSortingOrder(1 , 0 , NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				#endregion // #region Animation_Sprite
			}
			yield return new WaitForSeconds(2f);
			float moveToX = -585f;
			Hashtable cameraToHash = new Hashtable ();
			cameraToHash.Add ("looptype", iTween.LoopType.none);
			cameraToHash.Add ("islocal", true);
			cameraToHash.Add ("easetype", iTween.EaseType.easeInOutQuart);
			cameraToHash.Add ("time", 1f);	
			cameraToHash.Add ("ignoretimescale", true);
			cameraToHash.Add("position" , new Vector3(moveToX , 255f , 0));
			iTween.MoveTo(this.buffAreaCached.cachedGameObject, cameraToHash);

			float lerpTime = 1f;
			float currentLerpTime = 0f;
			
			while (true) {
				bool isFinish = false;
				currentLerpTime += Time.unscaledDeltaTime;
				if (currentLerpTime > lerpTime) {
					currentLerpTime = lerpTime;
					isFinish = true;
				}
				float t = currentLerpTime / lerpTime;
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
				float toValue = Mathf.Lerp(1f, 0.35f , t);
				float toAlphaValue = Mathf.Lerp(1f, 0f , t);
				for(int i = 0 ; i < ableBuffImageList.Count ; i ++){
					ableBuffImageList[i].alpha = toAlphaValue;
				}
				this.buffAreaCached.cachedTransform.localScale = new Vector3(toValue, toValue, 1f);
				
				if (isFinish) {
					break;
				}
				yield return null;
			}
		}
		yield return null;
	}
    #endregion //#region BUFF_UI_Control

	#endregion //#region scanario event

	#region Battle_State

	/// <summary>
	/// Completion callback of the monster alert: a "battle_start" scenario wins; otherwise the
	/// title effect runs.
	/// </summary>
	public void StageStartBattle(){		
		if(!CheckBattleScenarioInfo("battle_start")){
			StageStartTitleEffect ();
		}
	}
	/// <summary>
	/// Same rule for later waves, with the "battle_next" trigger and a direct BattleStart.
	/// </summary>
	protected void NextBattleStart(){
		if(!CheckBattleScenarioInfo("battle_next")){
			BattleStart ();
		}
	}
    /// <summary>
    /// Checks the battle scenario info.
    /// </summary>
    /// <param name="trigerTimerStatus">battle_start, battle_next,battle_finish, giant , scene_start, always   </param>
    /// <returns></returns>
	private bool CheckBattleScenarioInfo(string trigerTimerStatus , System.Action eventTypeCallback = null , bool isOnlyCheck = false){
		// Builds the trigger key "mode/trigger/wave" and asks ScenarioManager whether a matching
		// scenario exists. Modes not in the switch use an empty mode name. Example: ADVENTURE on
		// wave 2 with "battle_next" gives "adventure/battle_next/2"; GATE_DEFENSE on wave 1 with
		// "battle_start" gives "/battle_start/1". With isOnlyCheck the result is returned without
		// side effects.
		bool isExistFinishInfo = false;
		string triggerTypetring = "{0}/{1}/{2}";
		string triggerTimerTargetName = string.Empty;
		switch(SingleInstance<BattleStageManager>.Instance.stageMode){
		case BattleStageMode.ADVENTURE:
			triggerTimerTargetName = "adventure";			
			break;
		case BattleStageMode.DEMO_CREATURE:
			triggerTimerTargetName = "demo_creature";			
			break;
		case BattleStageMode.GIANT_BATTLE:
			triggerTimerTargetName = "giant";			
			break;
		case BattleStageMode.ARENA_BATTLE:
			triggerTimerTargetName = "ARENA_BATTLE";
			break;
		case BattleStageMode.GATE_DEFENSE:
			break;
		}

		triggerTypetring = CommonNew.StrBuilder.AppendFormat(triggerTypetring , triggerTimerTargetName , trigerTimerStatus , SingleInstance<BattleStageManager>.Instance.BattleWaveNo).ToString();
		isExistFinishInfo = MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioInfo (triggerTypetring , eventTypeCallback , isOnlyCheck , true);
		// When a scenario will run, speed drops to X1 (except during scenario 0), the speed button
		// is locked and every active, living ally switches to idle.
		if (isExistFinishInfo && !isOnlyCheck) {
			if(MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo != 0){
				fastButton.FastControl (BattleSpeedKind.X1);	
			}
			fastButton.IsPreventClick(true);
			List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter ();
			if (creatures != null) {
				for (int i = 0; i < creatures.Count; i++) {
					if (creatures[i] != null && creatures[i].cachedGameObject.activeSelf && !creatures[i].IsDead) {
						creatures [i].setIdleAnimation ();
					}
				}
			}		
		}
		return isExistFinishInfo;
	}
	/// <summary>
	/// Forces every monster in the list returned by getCreatureList(false, false, false) to die
	/// except withOutCreature; passing null kills them all.
	/// </summary>
	public void SetAllMonsterForceDead(CreatureBasic withOutCreature){
		List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(false, false, false);
		for(int i = 0 ; i < monsterList.Count  ; i ++){
			CreatureBasic targetCreature = monsterList[i];
			if(withOutCreature != targetCreature){
				targetCreature.SetCreatureForceDead();
			}			
		}
	}
	/// <summary>
	/// Freezes every active creature, clears each minimi's guides, events and routines, then stops
	/// this scene's own routines.
	/// </summary>
	public void setCreatureBattleFinishStatus(){
		// Copies the dictionary values into a new list before looping, so the loop does not walk
		// the dictionary itself.
		List<CreatureBasic> allCreatures = new List<CreatureBasic>(SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values);
		for(int i = 0 ; i < allCreatures.Count ; i ++){
			CreatureBasic targetCreature = allCreatures[i];
			if(targetCreature.cachedGameObject != null){
				if(targetCreature.cachedGameObject.activeSelf){
					targetCreature.PreventAllControl = true;
					targetCreature.StopCretureUpdateRutine(true);
				}
			}
		}
		for (int i = 0; i < SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimiList().Count; i++) {
			GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimiList()[i];
			if(giantMinimi != null){
				giantMinimi.SetTouchGuideEffect(false);
				giantMinimi.ClearMinimiStatusEvent();
				giantMinimi.ClearAllRutine();
			}
		}
		ClearAllRutines();
	}
	/// <summary>
	/// Virtual. Stops all Invoke calls and every coroutine on this component, including the gauge,
	/// summon, duration and UI loops, then the routines of the interface, background, camera, boss
	/// bar, skill range and mode interfaces.
	/// </summary>
	protected virtual void ClearAllRutines(){
		CancelInvoke ();
		StopAllCoroutines();
		InterfacePlayer.StopInterfaceAllRator();
		stageBgEffect.StopAllRator();
		followCamera.StopAllRator();
		bossHpArea.StopAllRator();
		ClearGiantGageRutine();
		ClearGiantSummonGageRutine();
		skillRangeEffect.StopAllCoroutines();
		if (GateDefenseInterfaceInfo != null) {
			GateDefenseInterfaceInfo.StopAllRator();
		}
		if (RumbleInterface != null) {
			RumbleInterface.StopAllRutines();
		}
	}
	#region start_Add_Gage_Gain_Timer
	/// <summary>
	/// whoStatus 0 stops both sides, 1 the ally and 2 the enemy; any other value does nothing.
	/// </summary>
	public void ClearGiantGageRutine(int whoStatus = 0){
		switch(whoStatus){
		case 0:
			StopCoroutine("checkGiantGageAliance");	
			StopCoroutine("checkGiantGageEnemy");	
			break;
		case 1:
			StopCoroutine("checkGiantGageAliance");
			break;
		case 2:
			StopCoroutine("checkGiantGageEnemy");
			break;
		}
	}
	/// <summary>
	/// Restarts the gauge loop for the chosen side with a 1 s delay. Each loop body adds one tick
	/// of gauge and calls this method again for its own side, so the gauge keeps filling once per
	/// second until stopped by name.
	/// </summary>
	public void SetGiantGageRutine(int whoStatus){
		ClearGiantGageRutine (whoStatus);
		float normalGoldDelay = 1f;
		float normalGoldDelayEnemy = 1f;
		switch(whoStatus){
		case 0:
			StartCoroutine("checkGiantGageAliance", normalGoldDelay);	
			StartCoroutine("checkGiantGageEnemy", normalGoldDelay);	
			break;
		case 1:
			StartCoroutine("checkGiantGageAliance", normalGoldDelay);	
			break;
		case 2:
			StartCoroutine("checkGiantGageEnemy", normalGoldDelay);
			break;
		}
	}
	/// <summary>
	/// Same self-rescheduling pattern for the summon timer, with the period taken from
	/// GiantSummonTimerDelay.
	/// </summary>
	public void SetGiantSummonGageRutine(int whoStatus){
		ClearGiantSummonGageRutine(whoStatus);
		float normalGoldDelay = SingleInstance<BattleDataManager>.Instance.GiantSummonTimerDelay;
		switch(whoStatus){
		case 0:
			StartCoroutine("checkGiantSummonGageAliance", normalGoldDelay);	
			StartCoroutine("checkGiantSummonGageEnemy", normalGoldDelay);	
			break;
		case 1:
			StartCoroutine("checkGiantSummonGageAliance", normalGoldDelay);	
			break;
		case 2:
			StartCoroutine("checkGiantSummonGageEnemy", normalGoldDelay);
			break;
		}
	}
	/// <summary>
	/// Same side codes as ClearGiantGageRutine.
	/// </summary>
	public void ClearGiantSummonGageRutine(int whoStatus = 0){			
		switch(whoStatus){
		case 0:
			StopCoroutine("checkGiantSummonGageAliance");	
			StopCoroutine("checkGiantSummonGageEnemy");	
			break;
		case 1:
			StopCoroutine("checkGiantSummonGageAliance");
			break;
		case 2:
			StopCoroutine("checkGiantSummonGageEnemy");
			break;
		}
	}
	/// <summary>
	/// Adds GiantGainValue to the ally gauge, or 1.2 times that with a SOUL_UP buff. Example: a
	/// gain of 0.05 becomes 0.06 per second, so the 0.9 cap is reached after about 15 ticks instead
	/// of 18.
	/// </summary>
	private IEnumerator checkGiantGageAliance(float delay){
		yield return new WaitForSeconds(delay);
		float toGage = SingleInstance<BattleDataManager>.Instance.GiantGainValue;
		if(SingleInstance<BattleStageManager>.Instance.userBuffList != null){
			Buff targetBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find (target => target.BuffType == Buff.ENUM_BUFF_TYPE.SOUL_UP);
			if (targetBuff != null){
				toGage *= 1.2f;
			}
		}
		SetAddGiantGage(true ,toGage);		
		SetGiantGageRutine(1);
	}
	/// <summary>
	/// Enemy ticks get no buff bonus and go through the non-chained setter, so they are subject to
	/// its drop lock.
	/// </summary>
	private IEnumerator checkGiantGageEnemy(float delay){
		yield return new WaitForSeconds(delay);
		float toGage = SingleInstance<BattleDataManager>.Instance.GiantGainValue;
		SetAddGiantGage(false , toGage);
		SetGiantGageRutine(2);

	}

	/// <summary>
	/// One summon timer tick for the ally, then the next tick is scheduled.
	/// </summary>
	private IEnumerator checkGiantSummonGageAliance(float delay){
		yield return new WaitForSeconds(delay);
		CheckGiantSummonGageTimer(true);
		SetGiantSummonGageRutine(1);
	}
	private IEnumerator checkGiantSummonGageEnemy(float delay){
		yield return new WaitForSeconds(delay);
		CheckGiantSummonGageTimer(false);
		SetGiantSummonGageRutine(2);
	}
	/// <summary>
	/// Sends the amount to the side's adder; negative amounts are allowed and end clamped at 0 by
	/// the setters.
	/// </summary>
	public void SetAddGiantGage(bool isAliance , float addValue){
		if(isAliance){
			AddGianeAliance(addValue);
		}else{
			AddGiantEnemy(addValue);
		}
	}
	/// <summary>
	/// Caps the sum at 0.9 and calls the setter only when the value actually changes, so a full
	/// gauge does not call it.
	/// </summary>
	private void AddGianeAliance(float addValue){
		float targetValue = GiantGageAliance;
		float startValue = targetValue;
		targetValue += addValue;
		if(targetValue >= 0.9f){
			targetValue = 0.9f;
		}
		if(startValue != targetValue){
			SetGiantGageAliance(targetValue);
		}
	}
	/// <summary>
	/// Same as the ally adder, but passes through SetGiantGageEnemy without isChained, so a drop
	/// can be ignored during its 0.5 s lock.
	/// </summary>
	private void AddGiantEnemy(float addValue){
		float targetValue = GiantGageEnemy;
		float startValue = targetValue;
		targetValue += addValue;
		if(targetValue >= 0.9f){
			targetValue = 0.9f;
		}
		if(startValue != targetValue){
			SetGiantGageEnemy(targetValue);
		}
	}

	#endregion //start_Add_Gage_Gain_Timer
	/// <summary>
	/// Toggles every player touch path together: the interface, the auto skill toggle and the pause
	/// toggle.
	/// </summary>
	public void setAbleAllTouch(bool isOn){
		if(isOn){
			InterfacePlayer.isPreventTouch = false;
			StageAutoCol.enabled = true;
			StagePauseCol.enabled = true;
		}else{
			InterfacePlayer.isPreventTouch = true;
			StageAutoCol.enabled = false;
			StagePauseCol.enabled = false;
		}
	}
	/// <summary>
	/// Virtual end-of-battle step: blocks touch, records the mode, cancels active throws and
	/// freezes every creature with all routines. Overrides are expected to extend it with the
	/// status.
	/// </summary>
	protected virtual void requestModeFinishNetwork(BattleStageMode mode  , BattleStageStatus status){
		setAbleAllTouch (false);
		battleMode =  mode;
		ClearAllThrowObjs();
		setCreatureBattleFinishStatus ();	
	}
	protected IEnumerator setUiOut(){
		float originAlpha = UiAreaPanel.alpha;
		float timer = 0f;
		while (true) {
			timer += Time.unscaledDeltaTime * 3f;		
			float toAlpha = Mathf.Lerp(originAlpha , 0f , timer);
			UiAreaPanel.alpha = toAlpha;
			for(int i = 0 ; i < ableBuffImageList.Count ; i ++){
				ableBuffImageList[i].alpha = toAlpha;
			}
			if (toAlpha <= 0f) {
				StopCoroutine("setUiOut");
			}
			yield return null;
		}
	}
	#region battle_finish
	/// <summary>
	/// Sets the battle check flag on each living ally in the team's 1-based slots and on the ally
	/// giant when its GameObject is active.
	/// </summary>
	public void setAlianceBattleStatus(bool isBattleOn , int targetTeamNo = 0){
		int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(targetTeamNo);
		for(int i=0 ; i < targetCount ; i++){
			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
			if(targetCreature != null && !targetCreature.IsDead){
				targetCreature.IsBattleCheckStatus = isBattleOn;
			}
		}
		CreatureBasic targetGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
		if(targetGiant != null && targetGiant.cachedGameObject.activeSelf){
			targetGiant.IsBattleCheckStatus = isBattleOn;
		}
	}	
	/// <summary>
	/// Returns the monsters waiting for the current wave that deserve an alert: every boss and
	/// rare, and any other monster only when it is a giant. Example: a wave-2 list of a normal, a
	/// boss and a giant normal returns [boss, giant].
	/// </summary>
	public List<MonsterInfo> CheckNextMonsterInfo () {
		List <MonsterInfo> returnInfoList = new List<MonsterInfo>();
		for(int i = 0 ; i < SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count ; i ++){
			MonsterInfo targetMonVal = SingleInstance<BattleStageManager>.Instance.readyMonsterList[i];
			if(targetMonVal.monIncomeStage == SingleInstance<BattleStageManager>.Instance.BattleWaveNo){
				switch(targetMonVal.monType){
				case ENUM_MONSTER_TYPE.BOSS:
					returnInfoList.Add (targetMonVal);
					break;
				case ENUM_MONSTER_TYPE.RARE:
					returnInfoList.Add (targetMonVal);
					break;
				default:
					if (targetMonVal.isGiant) {
						returnInfoList.Add (targetMonVal);
					}
					break;
				}
			}
		}
		return returnInfoList;
	}
	/// <summary>
	/// Sets the basic moving finish.
	/// </summary>
	/// <param name="moveCreature">Move creature.</param>
	public void setBasicMovingFinish(CreatureBasicInfo moveCreature){
		// Called as each creature finishes a scripted move. MOVING reports are ignored. Every
		// other report increments moveFinishCount, including NONE, but only NEXT_BATTLE and
		// WIN_BATTLE can finish the group. When the count equals moveMaxCount (for example the
		// third arrival of three) it resets and either starts the next wave after the monster
		// alert or plays the win poses and ends with Success after 1.5 s.
		BasicMovingType type = moveCreature.basicMovingType;
		switch (type) {
		case BasicMovingType.MOVING:
			break;
		default:
			moveFinishCount ++;
			List<MonsterInfo> nextMonsterInfo = null;

			if(type != BasicMovingType.NONE){
				if(moveMaxCount == moveFinishCount){
					if(type == BasicMovingType.NEXT_BATTLE){
						bool isExistBoss = false;
						nextMonsterInfo = CheckNextMonsterInfo();
						for(int i = 0 ; i < nextMonsterInfo.Count ; i ++){
							if (nextMonsterInfo [i].monType == ENUM_MONSTER_TYPE.BOSS) {
								isExistBoss = true;
								break;
							}
						}
						// The "next wave out" text is skipped when the coming wave holds a boss.
						if(!isExistBoss){
							SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_NEXT_OUT);
						}						
					}
					moveFinishCount = 0;
					giantViewMonsterNo = 0;
					switch (type)
					{
					case BasicMovingType.NEXT_BATTLE:
						if (nextMonsterInfo != null)
						{
							MonsterInfoAlert.MonsterInfoDelegate cd = new MonsterInfoAlert.MonsterInfoDelegate(NextBattleStart);
							monsterAlertInfo.StartMonsterInfo(nextMonsterInfo, cd);
						}
						else
						{
							NextBattleStart();
						}
						break;
					case BasicMovingType.WIN_BATTLE:
						int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount();
						for(int i=0 ; i < targetCount ; i++){
							CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
							if(targetCreature != null){
								targetCreature.SetMove (DIRECTION.NONE);
								targetCreature.SetWinAction(2);
							}
						}
						setAbleAllTouch (false);
						StartCoroutine(delayRequestNetwork(1.5f , SingleInstance<BattleStageManager>.Instance.stageMode , BattleStageStatus.Success));
						break;	
						
					}
				}
			}
			break;
		}
		// Resetting the type makes a second report from the same creature count as NONE.
		moveCreature.basicMovingType = BasicMovingType.NONE;
	}
	/// <summary>
	/// Waits, then runs the end-of-battle step with the given mode and status.
	/// </summary>
	private IEnumerator delayRequestNetwork(float delay , BattleStageMode mode  , BattleStageStatus status){
		yield return new WaitForSeconds (delay);
		requestModeFinishNetwork (mode, status);
	}

	/// <summary>
	/// Restarts the periodic front and back scan; the loop scans at once and then every 0.7 s of
	/// scaled time.
	/// </summary>
	public void StartCheckAbleAllCreature(){
		CancelCheckAbleAllCreature ();
		StartCoroutine("CheckBattleAllCreaturesRator");
	}
	/// <summary>
	/// Stops the scan loop and empties the snapshot list; the front, back and tank caches keep
	/// their last values.
	/// </summary>
	public void CancelCheckAbleAllCreature(){
		StopCoroutine("CheckBattleAllCreaturesRator");
		CheckBattleAllCreatures.Clear ();
	}

	private IEnumerator CheckBattleAllCreaturesRator(){
		
		while (true) {
			CheckAbleAllCreature ();
			yield return new WaitForSeconds(0.7f);
		}
	}



	#endregion //battle_finish
	#region battle_Start
	/// <summary>
	/// A wave number of 0 means the current wave.
	/// </summary>
	private void NextBattleMonsterReady(int waveNo = 0){
		if (waveNo == 0) {
			waveNo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
		}		
		subStageMonsterActiveOn(waveNo, false);
	}
	/// <summary>
	/// Starts or resumes fighting for the current wave. The order matters: gauges and UI start,
	/// isBattleStatus is set before the wave's monsters get their AI, then scanning, touch and ally
	/// AI are enabled. The battle timer starts in every mode except guild battle, and the duration
	/// timer starts too. Chat is shown outside demo stages for players past scenario 0 with no
	/// tutorial running.
	/// </summary>
	public virtual void BattleStart(){
		battleStartTime = Time.realtimeSinceStartup;
		SingleInstance<PlayGameManager>.Instance.LogDatas("BATTLE_START" , SingleInstance<BattleStageManager>.Instance.stageMode , SingleInstance<PlayGameManager>.Instance.TargetStage , SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		UpdateBattleDBStatus();
		SingleInstance<BattleDataManager>.Instance.InitMoveAbleStageAreaSize();
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioBattleStartEvent(MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo , MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep , SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		followCamera.setMarginWaveStage (SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		if (fastButton != null) {
			fastButton.IsPreventClick(false);
		}
		if (SingleInstance<BattleDataManager>.Instance.getSceneControl ().InterfacePlayer != null) {
			SingleInstance<BattleDataManager>.Instance.getSceneControl ().InterfacePlayer.SetButtonPushStatus (true);
		}

		SetGiantGageRutine (0);
		if(SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode , SingleInstance<BattleStageManager>.Instance.BattleWaveNo)){
			// The summon timer only runs when the mode and wave allow a giant summon; the gauge
			// loop always runs.
			SetGiantSummonGageRutine (0);
		}
		SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(true);

		SingleInstance<BattleDataManager>.Instance.isBattleStatus = true;
		subStageMonsterActiveOn(SingleInstance<BattleStageManager>.Instance.BattleWaveNo , true);
		StartCheckAbleAllCreature ();
		CheckAbleAllCreature ();
		setAbleAllTouch (true);
		SetBattleTeamOnControl ();
		if(battleTimer != null){
			switch(SingleInstance<BattleStageManager>.Instance.stageMode){
			case BattleStageMode.GUILD_GREAT_BATTLE:
				
				break;
			default:
				SingleInstance<BattleStageManager>.Instance.battleTimer = battleTimer;
				battleTimer.startTimer();
				break;
			}
		}
		if(battleTextEventSpine != null){
			battleTextEventSpine.cachedGameObject.SetActive(false);
		}
		SetChackBattleDurationTimer(true);
		if(SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.DEMO_CREATURE
			&& MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo >= 1
			&& !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn){
			ChatButton.cachedGameObject.SetActive(true);
		}
		
	}
	/// <summary>
	/// Restarts or stops the duration counter by name; a restart does not reset
	/// battleDurationTimer.
	/// </summary>
	public void SetChackBattleDurationTimer(bool isOn){
		if (isOn) {
			StopCoroutine ("ChackBattleDurationTimer");
			StartCoroutine ("ChackBattleDurationTimer");
		} else {
			StopCoroutine ("ChackBattleDurationTimer");
		}
	}
	private IEnumerator ChackBattleDurationTimer(){
		while (true) {
			this.battleDurationTimer += Time.deltaTime;
			yield return null;
		}
	}
	/// <summary>
	/// Ally AI goes through the autoControlReActive hook, which is empty in the base class, and
	/// then every living ally of the team is marked as in battle.
	/// </summary>
	public void SetBattleTeamOnControl(int targetTeamNo = 0){
		autoControlReActive (targetTeamNo);
		setAlianceBattleStatus (true , targetTeamNo);
	}
	private IEnumerator BattleStartRator(float delay){
		yield return new WaitForSeconds (delay);
	}
	/// <summary>
	/// One summon timer tick: adds GiantSummonTimerValue to the soul count, clamps it to the total
	/// and stores the fill ratio. Example: value 10, total 100, count 95 becomes 100 and the ratio
	/// is 1.0. Nothing happens while the tutorial prevent flag is set or when the giant is missing,
	/// dead or already in giant mode.
	/// </summary>
	private void CheckGiantSummonGageTimer(bool isAliance){
		if(SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent){
			return;
		}
		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
		float targetValue = SingleInstance<BattleDataManager>.Instance.GiantSummonTimerValue;
		if (giantCreature != null && !giantCreature.IsDead && !giantCreature.isGiantModeOn) {		
			giantCreature.summonGiantTimerInfo.giantSummonSoulCount += targetValue;
			if(giantCreature.summonGiantTimerInfo.giantSummonSoulCount >= giantCreature.summonGiantTimerInfo.giantSummonSoulTotal){
				giantCreature.summonGiantTimerInfo.giantSummonSoulCount = giantCreature.summonGiantTimerInfo.giantSummonSoulTotal;
			}			
			giantCreature.summonGiantTimerInfo.giantSummonSoulAmount = giantCreature.summonGiantTimerInfo.giantSummonSoulCount / giantCreature.summonGiantTimerInfo.giantSummonSoulTotal;
		}
	}

	/// <summary>
	/// In arena, rumble, giant and guild battles, wave-1 monsters walk in by
	/// StartCreaturesMoveValue to the left of where they stand; a monster at x 3000 with a move of
	/// 800 heads to x 2200.
	/// </summary>
	protected void monsterSpawnBasicPosition(CreatureBasic targetMonster){
		switch(SingleInstance<BattleStageManager>.Instance.stageMode){
		case BattleStageMode.ARENA_BATTLE:
		case BattleStageMode.RUMBLE_BATTLE:
		case BattleStageMode.GIANT_BATTLE:
		case BattleStageMode.GUILD_GREAT_BATTLE:
			if(targetMonster.IncomeStageInfo == 1){
				Vector3 creatureCurrentPos = targetMonster.cachedTransform.localPosition;

				targetMonster.basicPosition(BasicMovingType.MOVING , creatureCurrentPos - new Vector3(SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue , 0f,0) , true);
			}
			break;
		}
	}
	/// <summary>
	/// Virtual. The base version acts only when AI starts: it resets the giant view number and
	/// raises the limit walls at the current wave.
	/// </summary>
	protected virtual void subStageMonsterActiveOn(int waveNo , bool isAiStart = true){
		if (isAiStart) {
			giantViewMonsterNo = 0;
			SetLimitAreaOnOff(true);
		}
	}
	/// <summary>
	/// Shows every monster of the given wave and sets its AI on or off. With AI on, a giant monster
	/// sets giantViewMonsterNo (widening the camera margin); with AI off, monsters are sent to
	/// their entry positions instead.
	/// </summary>
	protected void BasicStageMonsterActive(int waveNo , bool isAiStart = true){
		List<CreatureBasic> checkMonster = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
		for(int i = 0 ; i < checkMonster.Count ; i ++){
			CreatureBasic targetMonster = checkMonster [i];
			MonsterScript script = targetMonster.creatureMonsterScript;
			if (targetMonster.IncomeStageInfo == waveNo) {
				targetMonster.cachedGameObject.SetActive(true);
				targetMonster.setCreatureOn (isAiStart);
				if (isAiStart) {					
					if (targetMonster.isGiantCreature) {
						giantViewMonsterNo = targetMonster.ability.mInfo.CharNo;
					}
				} else {
					monsterSpawnBasicPosition (targetMonster);
				}
			}
		}

	}
	/// <summary>
	/// Zooms the camera to the giant zoom size.
	/// </summary>
	public void SetGiantViewControl(int forceGiantNo = 0){		
		followCamera.setCameraChangeSize (followCamera.sizeZoomGiant);
	}
	#endregion //battle_Start
	#region Battle_Control
	#region UserInterface
	/// <summary>
	/// Sets the user interface.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="isForce">If set to <c>true</c> is force.</param>
	public void SetUiShowControl(bool isShow , bool isForce = true){		
		// With isForce false it only acts while the panel is fully hidden; otherwise any running
		// fade is stopped and the new one started by name.
		if (isForce || this.UiAreaPanel.alpha <= 0f) {
			StopCoroutine("setUiShow");
			StartCoroutine("setUiShow" , isShow);
		}
	}	
	/// <summary>
	/// Fades the panel and the buff icons over 0.5 s of unscaled time. Each fade starts from the
	/// fixed end value (0 or 1), not from the current alpha, so interrupting a fade makes it jump.
	/// </summary>
	private IEnumerator setUiShow(bool isShow){
		float startValue = 0f;
		float overValue = 0f;
		if (isShow) {
			startValue = 0f;
			overValue = 1f;
		}else{
			startValue = 1f;
			overValue = 0f;
		}
		float timer = 0f;
		while (true) {			
			timer += Time.unscaledDeltaTime * 2f;		
			float toAlpha = Mathf.Lerp(startValue , overValue , timer);		
			UiAreaPanel.alpha = toAlpha;
			
			for(int i = 0 ; i < ableBuffImageList.Count ; i ++){
				ableBuffImageList[i].alpha = toAlpha;
			}
			if ((isShow && toAlpha >= 1f)||(!isShow && toAlpha <= 0f)) {
				StopCoroutine ("setUiShow");
				break;
			}
			yield return null;
		}
	}
	#endregion //UserInterface
	
	/// <summary>
	/// Autos the control reactive basic.
	/// </summary>
	protected  void autoControlReactiveBasic(int targetTeamNo = 0){	
		// Re-enables AI for the ally giant while it is in giant mode and for every living ally in
		// the team's 1-based slots.
		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
		if (giantCreature != null) {
			if(giantCreature.isGiantModeOn){
				giantCreature.AutoControl(true);
			}		
		}
		int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(targetTeamNo);
		for(int i=0 ; i < targetCount ; i ++){
			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
			if(targetCreature != null && !targetCreature.IsDead){
				targetCreature.AutoControl(true);
			}
		}
	}
	/// <summary>
	/// Empty hook called by SetBattleTeamOnControl; autoControlReactiveBasic is the ready-made body
	/// a subclass can call.
	/// </summary>
	protected virtual void autoControlReActive(int targetTeamNo = 0){

	}
	#endregion

	#region battle_finsh_win

	/// <summary>
	/// Plays the win sequence after the given delay.
	/// </summary>
	private void setStartBattleFinishDelay(float delay){
		StartCoroutine (battleFisnishWin (delay));
	}
	private IEnumerator battleFisnishWin (float delay) {
		yield return new WaitForSeconds (delay);
		setBattleFinishWin ();
	}
	/// <summary>
	/// Stops all creature actions, hides the limit walls, plays the win sounds, gathers the allies,
	/// marks them out of battle and sends them to a formation centered on the wave's base point.
	/// Each arrival reports to setBasicMovingFinish, which ends the battle once all have arrived.
	/// </summary>
	private void setBattleFinishWin(){
		SingleInstance<BattleStageManager>.Instance.ClearCreaturesActions (DIRECTION.NONE);
		LimitAreaCached.cachedGameObject.SetActive(false);
		SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic" , "battleWin" , false,true);
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common" , "common_3" , false , 1f);
		#region battle_collect_set_alianceCreature
		List<CreatureBasic> foundingCreatures = new List<CreatureBasic>();
		// Outside arena and gate defense every ally is gathered and dead ones are revived; in
		// those two modes only living allies are gathered.
		bool isAreaOut = true;
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.ARENA_BATTLE:
		case BattleStageMode.GATE_DEFENSE:
			isAreaOut = false;
			break;
		}
		List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
		for (int i = 0; i < creatures.Count; i++) {
			CreatureBasic targetCreature = creatures [i];
			if (targetCreature != null) {
				if (isAreaOut) {
					bool isReady = false;
					switch(SingleInstance<BattleStageManager>.Instance.stageMode){
					case BattleStageMode.RUMBLE_BATTLE:	
					case BattleStageMode.GUILD_GREAT_BATTLE:
						// In rumble and guild battles the allies hidden at stage start count as
						// ready and are revived into the formation too.
						if(!targetCreature.cachedGameObject.activeSelf){
							isReady = true;
						}
						break;
					}
					if(targetCreature.IsDead || isReady){
						targetCreature.setCreatureRevive (true , 1f , true);
					}
					foundingCreatures.Add (targetCreature);
				} else {
					if (!targetCreature.IsDead) {
						foundingCreatures.Add (targetCreature);
					}
				}
			}
		}
		setAlianceBattleStatus (false);

		#endregion  // battle_collect_set_alianceCreature
		#region battle_basic_find_info
		Vector3 standardPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		standardPos.y = 0;
		standardPos.z = 0;
		// Formation spacing unit. Example with three allies at base x 5000: positions 5000, 4740
		// and 5260; with four they sit at ±130 and ±442. Only counts 1 to 5 have slots, so any
		// other count moves nobody even though moveMaxCount is set.
		float resultCheckBasic = 130f;
		CameraTargetCached.cachedTransform.localPosition = standardPos;
		followCamera.setFollowControlObject(CameraTargetCached.cachedTransform);
		#endregion  // battle_basic_find_info
		#region battle_finish_moving_set
		moveMaxCount = foundingCreatures.Count;
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {

			default:
				switch(foundingCreatures.Count){
				case 1:
					foundingCreatures [0].basicPosition (BasicMovingType.WIN_BATTLE, standardPos);
					break;
				case 2:
					foundingCreatures [0].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*1.5f, 0,0));
					foundingCreatures [1].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*1.5f, 0,0));
					break;
				case 3:
					foundingCreatures [0].basicPosition (BasicMovingType.WIN_BATTLE, standardPos);
					foundingCreatures [1].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*2f, 0,0));
					foundingCreatures [2].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*2f, 0,0));
					break;
				case 4:
					foundingCreatures [0].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*1f, 0,0));
					foundingCreatures [1].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*1f, 0,0));
					foundingCreatures [2].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*3.4f, 0,0));
					foundingCreatures [3].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*3.4f, 0,0));
					break;
				case 5:
					foundingCreatures [0].basicPosition (BasicMovingType.WIN_BATTLE, standardPos);
					foundingCreatures [1].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*1.3f, 0,0));
					foundingCreatures [2].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*1.3f, 0,0));
					foundingCreatures [3].basicPosition (BasicMovingType.WIN_BATTLE, standardPos - new Vector3 (resultCheckBasic*3.5f, 0,0));
					foundingCreatures [4].basicPosition (BasicMovingType.WIN_BATTLE, standardPos + new Vector3 (resultCheckBasic*3.5f, 0,0));
					break;
				}
				break;
		}
		#endregion // battle_finish_moving_set
	}
	#endregion // battle_finsh_win
	#region AUTO_CAMERA control

	/// <summary>
	/// Stops the camera's default zoom routine.
	/// </summary>
	public void ClearAllAutoCameraInfo(){
		followCamera.setStopDefaultZoomRutine ();
	}
	/// <summary>
	/// Skipped during a skill-ready freeze unless forced. With no target given, the camera follows
	/// the marker placed at the current wave's base point.
	/// </summary>
	public void setAutoTargetCamera(bool isForce = false , Transform targetTransform = null){		
		if (isForce || !SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng) {
			ClearAllAutoCameraInfo();
			if(targetTransform == null){
				CameraTargetCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
				targetTransform = CameraTargetCached.cachedTransform;
			}

			followCamera.setFollowTarget (targetTransform);
		}
	}
	/// <summary>
	/// Returns the ally giant while it is in giant mode. Otherwise it returns the active, living
	/// ally with the largest x, and during battle only auto-controlled allies count. Ties go to the
	/// later slot because of the &gt;= test; allies at x 300 and 300 return the one in slot 2.
	/// </summary>
	public CreatureBasic checkFrontCreature() {
		CreatureBasic front = null;
		int creatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
		if (giantCreature != null && giantCreature.isGiantModeOn) {
			front = giantCreature;			
		} else {
			if(SingleInstance<BattleDataManager>.Instance.isBattleStatus){
				for(int i = 0 ; i < creatureCount ; i++){						
					CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
					
					if(front == null && targetCreature.cachedGameObject.activeSelf){
						if(targetCreature != null){
							if(!targetCreature.IsDead && targetCreature.IsAutoControl){
								front = targetCreature;
							
							}					
						}
					}else{
						
						if(targetCreature != null && targetCreature.cachedGameObject.activeSelf && targetCreature.IsAutoControl){
							if(!targetCreature.IsDead){
								if(targetCreature.creatureTransform.localPosition.x >= front.creatureTransform.localPosition.x){
									front = targetCreature;
								}
							}					
						}
					}
				}
			}else{
				for(int i = 0 ; i < creatureCount ; i++){						
					CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
					
					if(front == null && targetCreature.cachedGameObject.activeSelf){
						if(targetCreature != null){
							if(!targetCreature.IsDead){
								front = targetCreature;
								
							}					
						}
					}else{
						
						if(targetCreature != null && targetCreature.cachedGameObject.activeSelf){
							if(!targetCreature.IsDead){
								if(targetCreature.creatureTransform.localPosition.x >= front.creatureTransform.localPosition.x){
									front = targetCreature;
								}
							}					
						}
					}
				}			
			}

		}
		return front;				
	}
	#endregion //AUTO_CAMERA control
	#region BATTLE_CONTROL
	/// <summary>
	/// Runs once per battle because of the all-dead flag. It resets and locks the speed, stops the
	/// timer and battle status, blocks touch, plays the loss music, stops every monster's AI and
	/// ends with Fail after 1.5 s.
	/// </summary>
	public void requestAlianceAllDead(){		
		if (SingleInstance<BattleDataManager>.Instance.isAlianceAllDeadCheck) {
			return;
		}

		GiantMinimi alianceGiantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
		if(alianceGiantMinimi != null){	
			alianceGiantMinimi.ClearMinimiStatusEvent();
		}
		fastButton.FastControl (BattleSpeedKind.X1);
		fastButton.IsPreventClick(true);
		if(battleTimer != null){
			battleTimer.setStop();
		}
		SingleInstance<BattleDataManager>.Instance.isBattleStatus = false;
		SingleInstance<BattleDataManager>.Instance.isAlianceAllDeadCheck = true;
		setAbleAllTouch (false);
		SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic" , "battleLose", true,true);
		List<CreatureBasic> creatureMonsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster ();
		for (int i = 0; i < creatureMonsters.Count; i++) {
			CreatureBasic targetMonster = creatureMonsters [i];
			targetMonster.AutoControl (false);
		}			
		// Restarted by name so a second request cannot queue two fail endings.
		StopCoroutine ("setDelayBattleFail");
		StartCoroutine ("setDelayBattleFail" , 1.5f);
	}
	private IEnumerator setDelayBattleFail(float delay){		
		yield return new WaitForSeconds (delay);
		requestModeFinishNetwork (SingleInstance<BattleStageManager>.Instance.stageMode , BattleStageStatus.Fail);
	}

    /// <summary>
    /// Shows the heal count as, for example, "x 3".
    /// </summary>
    private void updateHealPotionText()
    {

		string targetString = CommonNew.StrBuilder.AppendFormat("x {0}" , healCount).ToString();
		HealButtonLabel.text = targetString;
           
    }


	/// <summary>
	/// Needs at least one potion, a running battle, a positive time scale and a dead target. A
	/// potion is spent only when setCreatureRevive reports success, and the PlayGameManager use
	/// counter is raised so gate defense carries the reduced count into the next wave.
	/// </summary>
	public void ClickRevivePotion(CreatureBasic targetCreature){
		
		if (revivePotionCount < 1 || !SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
			return;
		}		
		if (Time.timeScale <= 0f) {
			return;
		}
		bool isSelected = false;
			if (targetCreature != null && targetCreature.IsDead) {
				isSelected = targetCreature.setCreatureRevive (true , 0.8f , true);
			}

		if(isSelected){
			revivePotionCount--;
			InterfacePlayer.updateRevivePotionText(revivePotionCount);
			SingleInstance<PlayGameManager>.Instance.useRevivePotionCount ++;			
		}
				
	}
   
	/// <summary>
	/// One potion heals every active, living ally at or below 95% HP by 10% of its total HP,
	/// truncated. Example: hpTotal 1234 heals 123. The potion is spent only if at least one ally
	/// was healed.
	/// </summary>
	private void ClickHealPotion()
    {        
		if (healCount <= 0) {
			return;
	    }
        bool isHealSelected = false;
		int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
		for(int i = 0 ; i < targetCount ; i++){
			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
			if(targetCreature != null && !targetCreature.IsDead && targetCreature.cachedGameObject.activeSelf){
				if(targetCreature.battleOrigin.hpAmount <= 0.95f){
					isHealSelected = true;				
					int hpValueInfo = (int)(targetCreature.battleOrigin.hpTotal * 0.1f);
					targetCreature.setRecoverHp(hpValueInfo , true , true , true, true);
				}
			}
		}
		if(isHealSelected){
			SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic" , "151108_battle_start" , true , 1f);
			healCount--;
            updateHealPotionText();
			SingleInstance<PlayGameManager>.Instance.useHealPotionCount ++;
		}
	}
	/// <summary>
	/// Counts a dropped box and updates its label: slot 0 for NORMAL, slot 1 for GOOD; other kinds
	/// are ignored.
	/// </summary>
	public void setAddDropBox(CommonObj.ENUM_BOX_TYPE kind){
		switch (kind) {
		case CommonObj.ENUM_BOX_TYPE.NORMAL:
			SingleInstance<BattleDataManager>.Instance.dropBoxNormalCount ++;
			DropBoxLabels [0].text = CommonNew.StrBuilder.AppendFormat("x {0}" , SingleInstance<BattleDataManager>.Instance.dropBoxNormalCount).ToString();
			break;
		case CommonObj.ENUM_BOX_TYPE.GOOD:
			SingleInstance<BattleDataManager>.Instance.dropBoxGoodCount ++;
			DropBoxLabels [1].text = CommonNew.StrBuilder.AppendFormat("x {0}" , SingleInstance<BattleDataManager>.Instance.dropBoxGoodCount).ToString();
			break;

		}
	}
	


	/// <summary>
	/// Runs the screen flash and the slow motion together, both started by name.
	/// </summary>
	public void setBossDeadEffect(){
		StartCoroutine ("BossDeadEffectLight");
		StartCoroutine ("BossDeadEffect1");
	}
	/// <summary>
	/// Slows the game time scale from 1 to 0.3 over 0.7 s, stepping on fixed updates, then hands
	/// over to BossDeadEffect2.
	/// </summary>
	private IEnumerator BossDeadEffect1(){
		float timer = 0f;
		float lerpTime = 0.7f;
		while (true) {
			timer += Time.deltaTime;
			bool isFinish = false;
			if (timer > lerpTime) {
				timer = lerpTime;
				isFinish = true;
			}
			float perc = timer / lerpTime;
			float toTimeScale = Mathf.Lerp (1f, 0.3f, perc);
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;
			if (isFinish) {
				StopCoroutine("BossDeadEffect1");
				StartCoroutine("BossDeadEffect2");
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Brings the time scale from its current value back to 1 over 2 s, then resets the zoom, sets
	/// the scale to exactly 1 and returns the camera to the wave target.
	/// </summary>
	private IEnumerator BossDeadEffect2(){
		float timer = 0f;
		float lerpTime = 2f;
		float startValue = SingleInstance<BattleDataManager>.Instance.AllGameTimeScale;
		while (true) {
			timer += Time.deltaTime;
			bool isFinish = false;
			if (timer > lerpTime) {
				timer = lerpTime;
				isFinish = true;
			}
			float perc = timer / lerpTime;
			float toTimeScale = Mathf.Lerp (startValue, 1f , perc);
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;
			if (isFinish) {
				followCamera.setZoom(FollowCamera.ZoomStatus.Default , true , true);
				StopCoroutine("setBossDeadEffect2");
				SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
				setAutoTargetCamera();
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Scales the flash sprite to cover the screen, alternates two sprites six times at 0.15 s each
	/// (about 1.8 s in total), then fades its alpha out using the elapsed time directly as the lerp
	/// factor, so the fade takes one second.
	/// </summary>
	private IEnumerator BossDeadEffectLight(){
		BossDeadEffect.cachedGameObject.SetActive (true);
		float toScaleX = 4f;
		float toScaleY = 4f;

		toScaleX = SingleInstance<BattleDataManager>.Instance.ScreenSize.x / BossDeadEffect.width;
		toScaleY = SingleInstance<BattleDataManager>.Instance.ScreenSize.y / BossDeadEffect.height;
		BossDeadEffect.cachedTransform.localScale = new Vector3 (toScaleX , toScaleY , 1f);
		for(int i = 0 ; i < 6 ; i ++){			
			yield return new WaitForSeconds(0.15f);			
			BossDeadEffect.spriteName = "v1_ending_effect2";
			yield return new WaitForSeconds(0.15f);			
			BossDeadEffect.spriteName = "v1_ending_effect1";
		}
		float timer = 0f;
		float StartVal = 1f , EndVal = 0f;
		while (true) {
			timer += Time.deltaTime;			
			float toAmount = Mathf.Lerp(StartVal , EndVal , timer);
			BossDeadEffect.alpha = toAmount;
			if(toAmount <= 0f){
				break;
			}
			yield return null;
		}
	}

	public void ReceivedMemoryWarning(string message){
	}
	/// <summary>
	/// Refused outside battle, while the time scale is zero, or while the giant is in giant mode.
	/// It adds 100 to the ally giant's soul count, clamped to the total, and turns on
	/// isTestDataStatus, which makes ClickGiantButton skip its mode and wave permission check.
	/// </summary>
	private void ClickBurningButton(){
		if (!SingleInstance<BattleDataManager>.Instance.isBattleStatus || Time.timeScale <= 0f) {
			return ;
		}
		
		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
		if (giantCreature.isGiantModeOn) {
			return;
		}			
		float targetValue = 100f;
		
		if (giantCreature != null && !giantCreature.IsDead && !giantCreature.isGiantModeOn) {		
			giantCreature.summonGiantTimerInfo.giantSummonSoulCount += targetValue;
			if(giantCreature.summonGiantTimerInfo.giantSummonSoulCount >= giantCreature.summonGiantTimerInfo.giantSummonSoulTotal){
				giantCreature.summonGiantTimerInfo.giantSummonSoulCount = giantCreature.summonGiantTimerInfo.giantSummonSoulTotal;
			}			
			giantCreature.summonGiantTimerInfo.giantSummonSoulAmount = giantCreature.summonGiantTimerInfo.giantSummonSoulCount / giantCreature.summonGiantTimerInfo.giantSummonSoulTotal;
		}
		SingleInstance<BattleDataManager>.Instance.isTestDataStatus = true;
	}
	private IEnumerator BurningFrameImages(){
		int frameCount = 1;
		while (true) {
			burningSprite.spriteName = CommonNew.StrBuilder.AppendFormat("v1_burning_time_{0}" , frameCount).ToString();
			frameCount ++;
			if(frameCount > 4 ){
				frameCount = 1;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	#region AlertLabel


	/// <summary>
	/// Shows the text at 20% of screen height, pops its scale from 0.5 to 1 over 0.3 s, then
	/// toScaleFinishAlert fades it toward alpha 0. It depends on alertLabelAction created in
	/// initData.
	/// </summary>
	public void ShowAlertLabel(string strInfo, Color toColor, int textSize = 50)
	{
		alertLabel.text = strInfo;
		alertLabel.fontSize = textSize;
		alertLabel.alpha = 1f;
		alertLabel.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1);
		alertLabel.cachedTransform.localPosition = new Vector3 (0 , SingleInstance<BattleDataManager>.Instance.ScreenSize.y * 0.2f, 0);
		alertLabel.color = toColor;
		alertLabelAction.ActionScale (ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, alertLabel, new Vector3(1, 1, 1), 0, 0.3f, toScaleFinishAlert);
	}
	private void toScaleFinishAlert (GameObject targetObject)
	{
		alertLabelAction.ActionAlpha (ActionType.actionTo, ActionEaseType.linear, alertLabel, 0f, 1f, 0.5f, null);
	}

	#endregion //AlertLabel

	/// <summary>
	/// Ends every active thrown object except those thrown by the ToSkill_1 action.
	/// </summary>
	public void ClearAllThrowObjs () {
		List<ThrowObject> thrownObject = SingleInstance<PrefabManager>.Instance.ThrowObjectList;
		if (thrownObject != null) {
			for (int i = 0; i < thrownObject.Count; i++) {
				ThrowObject targetThrower = thrownObject[i];
				if (targetThrower != null) {
					if (targetThrower.IsActving && targetThrower.throwAction.action != BattleInfos.EnumAction.ToSkill_1) {
						targetThrower.finishThrow (true, true);
					}
				}
			}
		}
	}	
	/// <summary>
	/// An empty ready list means the last wave is cleared: an active ally giant is dismissed
	/// (adding a 1.5 s wait), speed is reset and locked, and the ally minimi events are cleared.
	/// The finish check then runs after the wait.
	/// </summary>
	public void SetWaveMonsterDead () {		
		float waitDelay = 0f;
		if (SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count == 0) {
			CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
			if (giantCreature != null && giantCreature.isGiantModeOn) {
				SetFinishGiantMode(giantCreature , false);
				waitDelay = 1.5f;
			}	
			fastButton.FastControl (BattleSpeedKind.X1);
			fastButton.IsPreventClick(true);			
			GiantMinimi alianceGiantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
			if(alianceGiantMinimi != null){	
				alianceGiantMinimi.ClearMinimiStatusEvent();
			}
		}
		StartCoroutine (SetFinishMonsterDeadRator(waitDelay));
	}
	/// <summary>
	/// Checks for a "battle_finish" scenario without side effects first. If one exists it is run
	/// after 1.5 s and the scenario owns what follows; otherwise the wave finish runs directly.
	/// </summary>
	private IEnumerator SetFinishMonsterDeadRator(float delay){
		yield return new WaitForSeconds (delay);
		bool isExistBattleFinishScenario = CheckBattleScenarioInfo("battle_finish", null, true);
		if (isExistBattleFinishScenario) {
			yield return new WaitForSeconds (1.5f);
			CheckBattleScenarioInfo ("battle_finish");
		} else {
			SetWaveMonsterDeadFinish();
		}
	}
	/// <summary>
	/// Clears every timed option on each active, living ally.
	/// </summary>
	private void AllAlianceEtcoptionClear(){
		List<CreatureBasic> targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
				if(targetCreatureList != null){
					for(int i = 0 ; i < targetCreatureList.Count ; i++){
						CreatureBasic targetCreature = targetCreatureList[i];
				if(targetCreature.cachedGameObject.activeSelf && !targetCreature.IsDead){
					targetCreature.setEtcOptionAllClear(false);
			}
		}
	}
	}

	/// <summary>
	/// Stops the front and back scan. After the last wave it clears ally options, blocks touch,
	/// saves the gauges and plays the win sequence after 2 s. Otherwise it frees the camera,
	/// prepares the size of the next wave, re-enables pause and starts nextBattle after 1.2 s.
	/// </summary>
	public void SetWaveMonsterDeadFinish () {		
		CancelCheckAbleAllCreature ();
		if (SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count == 0) {
			AllAlianceEtcoptionClear();
			setAbleAllTouch(false);
			SaveBattleDaTa();
			setStartBattleFinishDelay (2f);
		} else {
			followCamera.clearFollowInfo ();
			followCamera.isFollowMarginFree = true;
			SingleInstance<BattleDataManager>.Instance.SetStageSizeInfo (SingleInstance<BattleStageManager>.Instance.BattleWaveNo + 1);
			StagePauseCol.enabled = true;
			StartCoroutine ("nextBattle",  1.2f);
		}		
	}
	/// <summary>
	/// Saves the ally gauge, the ally giant's summon timer info (flagged isSaveData) and its first
	/// skill cooldown; CheckSaveData reads the timer back at the next gate defense wave.
	/// </summary>
	private void SaveBattleDaTa () {
		SingleInstance<PlayGameManager>.Instance.saveCharacterSoulGageCount = GiantGageAliance;

		CreatureBasic alianceGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
		if (alianceGiant != null) {
			SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo = alianceGiant.summonGiantTimerInfo;
			SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.isSaveData = true;
			SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.giantStartSkillCool = alianceGiant.coolDownStruct.cooldownSkill1;
		}
	}	
	/// <summary>
	/// Starts the wave change through BattleStageManager, prepares the monsters of the wave now
	/// current, and moves the camera over 1.5 s to that wave's base point, keeping its depth.
	/// </summary>
	private IEnumerator nextBattle (float delay) {
		yield return new WaitForSeconds (delay);
		SingleInstance<BattleStageManager>.Instance.setNextBattleMoving ();
		NextBattleMonsterReady(0);
		followCamera.clearFollowInfo ();
		Vector3 cameraMovePos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		cameraMovePos.z =followCamera.fZcam;
		ActionFinishDelegate moveFinishEvent = new ActionFinishDelegate(fixedCameraMoveFinish);
	
		followCamera.commonAction.ActionMove(ActionKind.move , ActionType.actionTo ,ActionEaseType.easeOut ,followCamera , cameraMovePos , 0 , 1.5f , null , false , true);
	}
	private IEnumerator PingPongEffectRator(Transform targetTransform){
		
		float lerpTime = 0.1f;
		float currentLerpTime = 0f;
		
		
		List<Vector2> effectVectorList = new List<Vector2> {
			
			new Vector2 { x = 1.4f, y = 0.6f
			},
			
			new Vector2 { x = 0.7f, y = 1.3f
			}, 
			
			new Vector2 { x = 1.25f, y = 1.15f
			},
			
			new Vector2 { x = 1f, y = 1 }			
		};
		
		
		for (int i = 0; i < effectVectorList.Count; i++) {
			
			Vector2 info = effectVectorList [i];
			float startPosX = targetTransform.localScale.x;
			float startPosY = targetTransform.localScale.y;
			while (true) {
				
				yield return null;
				currentLerpTime += Time.deltaTime;
				if (currentLerpTime > lerpTime) {
					
					currentLerpTime = lerpTime;
					
					
					break;
				}
				
				float t = currentLerpTime / lerpTime;
				
				t = Mathf.Sin (t * Mathf.PI * 0.5f);
				
				float scaletoX = Mathf.Lerp (startPosX, info.x, t);
				
				float scaletoY = Mathf.Lerp (startPosY, info.y, t);
				
				targetTransform.localScale = new Vector3 (scaletoX, scaletoY, 1);
				
			}
			
			currentLerpTime = 0;
			
			
		}
	}
	
	#endregion //battle_Control
	#endregion //Battle_State
	
	#endregion //battle_Progress
	
	#region Skill_Control
	/// <summary>
	/// Runs the skill camera motion centered on the attacking creature.
	/// </summary>
	public void SetSkillReadyStart (CreatureBasic attackerCreature) {
		skillCameraAction.SetBasicStartMotionCamera(attackerCreature , true);
	}	
	#endregion //Skill_Control
	#region BattleDBState
	
	/// <summary>
	/// Empty hook called on scene start and battle start; UpdateBattleDBStatusBasic is the
	/// ready-made body that refreshes the speed and auto skill buttons.
	/// </summary>
	protected virtual void UpdateBattleDBStatus () {
	}
	protected void UpdateBattleDBStatusBasic () {
		fastButton.UpdateFastStatus ();
		StageAuto.UpdateAutoSkillStatus ();
	}
	#endregion //BattleDBState	
	#region BattleModeControl
	/// <summary>
	/// Forwards monster deaths to the gate defense interface only in that mode.
	/// </summary>
	public void CheckMonsterDeadStatus(CreatureBasic targetCreature){
		switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
		case BattleStageMode.GATE_DEFENSE:
			GateDefenseInterfaceInfo.CheckMonsterDeadStatus(targetCreature);
			break;
		default:
			break;
		}
	}
	#endregion //BattleModeControl
	#region commmon_function
	/// <summary>
	/// Opens chat only while a battle is running.
	/// </summary>
	private void ClickChat(){
		if(SingleInstance<BattleDataManager>.Instance.isBattleStatus){
			SocketIO.ChatManager.Show();
		}
	}
	#endregion
	#region NoneSceneStatus
	/// <summary>
	/// Requests the loss only when no slot in team 0 holds a living ally; the giant is not part of
	/// this check.
	/// </summary>
	protected void NoneCustomAlianceDeadStatus(CreatureBasic deadCreature){
		bool isAllDead = true;
		int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
		for(int i = 0 ; i < targetCount ; i++){
			CreatureBasic targetCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
			if(targetCreature != null && !targetCreature.IsDead){
				isAllDead = false;
				break;
			}
		}
		if(isAllDead){
			requestAlianceAllDead();
		}
	}
	/// <summary>
	/// Removes the dead monster from the ready list by its CharTag, and when the wave's monsters
	/// are all dead, marks the wave finished and starts the wave end flow.
	/// </summary>
	protected void NoneCustomEnemyDeadStatus(CreatureBasic deadCreature){		
		SingleInstance<BattleStageManager>.Instance.removeReadyMonster(deadCreature.ability.CharTag);	
		if(SingleInstance<BattleStageManager>.Instance.isWaveMonsterAllDead()){
			SingleInstance<BattleStageManager>.Instance.SetWaveFinishStatus();
			SetWaveMonsterDead();
		}
	}
	/// <summary>
	/// Virtual. Only creatures of character kind get the dead setting.
	/// </summary>
	public virtual void SetSceneAlianceCreatureDead(CreatureBasic deadCreature){
		if(deadCreature.ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter){
			deadCreature.setDeadCreatureSetting();
		}
	}
	/// <summary>
	/// Virtual. Only monster-kind creatures drop their items before the dead setting.
	/// </summary>
	public virtual void SetSceneEnemyCreatureDead(CreatureBasic deadCreature){
		if(deadCreature.ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster){						
			deadCreature.setMonsterItem();	
			deadCreature.setDeadCreatureSetting();
		}
	}
	/// <summary>
	/// Routes a death to the ally or enemy handler by the creature's side of origin.
	/// </summary>
	public void SetSceneCreatureDead(CreatureBasic deadCreature){
		if(deadCreature.isOriginAliance()){
			SetSceneAlianceCreatureDead(deadCreature);
		}else{
			SetSceneEnemyCreatureDead(deadCreature);
		}
	}
	#endregion
	#region AbstractFunc
	/// <summary>
	/// Each subclass builds the Ability for a stage monster from its MonsterInfo.
	/// </summary>
	public abstract Ability CreateStageMonsterData(MonsterInfo monInfo);
	#endregion
}
