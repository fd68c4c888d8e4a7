// The host's part of the game, which Unity does on a phone: it names what the scenes and the scene prefabs carry,
// loads IntroScene through the engine stand-in, runs the player loop, and is the player's finger, reading lines
// from standard input:
//   click <GameObject path>        a touch on a button (the path's last names are enough: "GuestLoginBtn";
//                                  "Cell_ShopMode#2" is the second of several objects of that path)
//   call <Type.method> [argument]  a handler that a prefab would have wired (e.g. Intro_Animation.requestDataUser)
//   type <path> <text>             text typed into a UIInput
//   wait <seconds>                 lets the game run
//   screen                         prints the scene, the open popups and their texts
// Settings: --server URL (or env GAME_SERVER_URL), --data FOLDER (or env GAME_RESOURCES_PATH; holds schema.sql),
// --save FOLDER (or env GAME_DATA_PATH; the phone's storage).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>What IntroScene, GameScene and the scene prefabs carry besides what their roots reference.</summary>
	public static void SetUpHost()
	{
		EngineHost.Scenes["IntroScene"] = () => {
			GameObject root = UIRootWithCamera();
			NGUITools.AddChild(root, Resources.Load("Intro_Animation") as GameObject).name = "Intro_Animation";
		};
		EngineHost.Scenes["GameScene"] = () => {
			GameObject root = UIRootWithCamera();
			new GameObject("Scene", typeof(Scene)).transform.SetParent(root.transform, false);
		};
		// a popup's prefab carries the popup's class, whatever the prefab is named (PopupInstance<T>._PopupName),
		// and its root is the popup's background sprite
		foreach (Type t in typeof(Scene).Assembly.GetTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(Common_Popup).IsAssignableFrom(t)))
		{
			Type popupInstance = t.BaseType;
			while (popupInstance != null && !(popupInstance.IsGenericType && popupInstance.GetGenericTypeDefinition() == typeof(PopupInstance<>))) popupInstance = popupInstance.BaseType;
			if (popupInstance == null || popupInstance.GetGenericArguments()[0] != t) continue;   // a class sharing its base's name sets it when first used (the character events, below)
			// The popup's path is read from a static field of PopupInstance<t>, so t's static
			// constructor is run first. Anything it assigns to _PopupName is in place before the
			// read, and a class whose path is still null or empty is skipped on the next line.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			string path = popupInstance.GetField("_PopupName", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) as string;
			if (string.IsNullOrEmpty(path)) continue;
			// Part keys on the path's last name, and a prefab already carries the class its name
			// gives. So t is added only when that last name differs: a path ending in
			// "/Popup_Confirm" for Popup_Confirm adds just the sprite. A path with no '/' never
			// ends with "/" plus the name, so it always gets the class.
			if (!path.EndsWith("/" + t.Name)) Part(path, t);
			Part(path, typeof(UISprite));
		}
		foreach (Type t in typeof(Scene).Assembly.GetTypes().Where(t => t.Name.StartsWith("ScenarioCharacterEvent_")))
			Part("Sernario" + t.Name.Substring("Scenario".Length), t, typeof(UISprite));
		Part("Popup_Panel", typeof(PopupScript), typeof(UIPanel));
		Part("Popup_Bg", typeof(UISprite));
		Part("Popup_InfoTooltip", typeof(UILabel));   // the tooltip's text
		Part("GAv4", typeof(GoogleAnalyticsV4));
		Part("Popup_UserNickName", typeof(UIInput));
		Part("ConfirmButton", typeof(UILabel));
		Part("CancelButton", typeof(UILabel));
		Part("PriceBg", typeof(CommonPrice));
		Part("LobbyScene", typeof(LobbyObj));
		Part("CouponBtnObj", typeof(UIButton));   // the lobby's coupon button
		Part("WorldMapScene", typeof(WorldMapObj));
		Part("GuildLobbyScene", typeof(GuildLobbyObj));
		Part("FriendLobbyScene", typeof(FriendLobbySceneUI));
		Part("PlayGameScene", typeof(SceneControlMaker));
		Part("StagePause", typeof(StageAutoPause));   // the battle's pause button (its kind set below)
		Part("ArenaInBtn", typeof(UIButton), typeof(CommonPrice)); Part("PvpArea_Maker", typeof(StageBgEffect));   // Popup_Arena: the entry button carries its price; the arena battle's ground
		Part("SwitchBtn", typeof(UILabel)); Part("Cell_RumbleBattleTarget", typeof(CommonPrice)); Part("Cell_CreatureThum", typeof(UISprite));   // Popup_RumbleBattle: the switch's label, a rival's cell with its fight price (the cells and league tabs below); a squad place's box sprite
		Part("Cell_RumbleBattleCreatureThum", typeof(UISprite)); Part("UserBattleElectricEffect", typeof(ParticleControl)); Part("Rumble_Interface_Area", typeof(Rumble_Interface)); Part("RumbleArea_Maker", typeof(StageBgEffect));   // Popup_RumbleBattleFight: a place's box sprite, the spark between the squads; the rumble battle's counters and ground
		Part("Popup_BattleMode", typeof(UltimateScroll)); Part("Cell_battleMode", typeof(Cell_BattleMode), typeof(UIButton), typeof(UISprite)); Part("GiantArea1_Maker", typeof(StageBgEffect));   // the battle modes: the mode scroll, a mode cell is a button (prefab named Cell_battleMode)
		Part("Popup_UserBattleMode", typeof(UltimateScroll)); Part("Cell_UserBattleMode", typeof(Cell_Mode), typeof(UIButton), typeof(UISprite));   // the user battle modes: the mode scroll, a mode cell is a button
		Part("GuildGreatBattle_Maker", typeof(StageBgEffect));   // the guild great battle's ground
		foreach (int bg in new[] { 1, 2, 3 }) Part("GateDefenseArea_1_" + bg + "_Maker", typeof(StageBgEffect)); Part("GateDefenseInterface", typeof(GateDefenseInterface)); Part("stageParentObj", typeof(UIPanel));   // gate defence: its grounds (by gate), its interface; the grounds' panel (blacked out in gate defence)
		Part("GuildJoinScroll", typeof(UIPanel));   // guilds: Cell_GuildList's scroll is a panel
		Part("_RankButton", typeof(UILabel)); Part("_BattleRankButton", typeof(UILabel));   // Area_GuildShowRank's tabs are labelled
		Part("_UlScrollView", typeof(UIPanel)); Part("Cell_GuildMemberSmallData", typeof(Cell_GuildMemberData));   // the guild info tab's member list
		Part("exchangeBtn", typeof(UISprite), typeof(UILabel));   // Cell_GuildExchangeShop: the exchange button's sprite and label
		Part("_UltimateScroll", typeof(UIPanel));   // the guild's join requests and hand-over lists clip to their panels
		Part("joinButton", typeof(UISprite), typeof(UILabel));   // the great battle's sign-up button and a member cell's creature box (Cell_GuildGreatBattleBasic.CreatureInfo)
		Part("CreatureInfo", typeof(UISprite));   // and Popup_CreatureRare's creature cell: its box sprite on the root
		Part("AttendReward", typeof(UISprite));   // an attendance day's cell is its background sprite
		Part("FriendLobbyScene", typeof(LobbyObj));   // a friend's lobby shows the friend's team (LobbyObj.Type FRIEND, below)
		Part("Popup_ShopMode", typeof(UltimateScroll)); Part("Cell_ShopMode", typeof(UIButton), typeof(UISprite)); Part("Cell_Shop", typeof(Cell_ShopItem), typeof(UIButton), typeof(UISprite)); Part("Cell_SummonItem", typeof(UISprite)); foreach (string n in new[] { "CreatureEventObj", "EquipEventObj", "SummonEventObj", "EquipSummonEventObj" }) Part(n, typeof(UISprite)); Part("ItemInfo", typeof(UISprite));   // shop: the mode scroll, cells as buttons on their sprites, UserEventObj's and the result card's (Cell_ItemDefaultInfo) own sprite
		Part("Skill1", typeof(UISprite), typeof(UIButton)); Part("Skill2", typeof(UISprite), typeof(UIButton));   // Cell_CreatureDetailInfo: Cell_SkillIcon is a button on its skill sprite
		Part("SkillCell", typeof(UISprite), typeof(UIButton)); Part("ActionCell", typeof(UISprite), typeof(UIButton));   // Popup_CreatureInfoSkillUpgrade's skill icons
		Part("Cell_SkillIconDetail", typeof(UISprite), typeof(UIButton));   // Popup_CreatureBook's skill icons
		Part("Cell_SkillIcon", typeof(UISprite), typeof(UIButton)); Part("Cell_EquipEquipped", typeof(UISprite));
		Part("Popup_CreatureInfo", typeof(Cell_CreatureRarity));   // its grade stars
		Part("CreatureLockBtn", typeof(UISprite));
		Part("prefabCell", typeof(Cell_EquipClopedia));   // Equip_ClopediaMgr: the clopedia's cell
		Part("CreatureUpgradeTail", typeof(ParticleControl)); Part("UpgradeBoomBurstEffect", typeof(ParticleControl)); Part("UI_CreatureUpgrade_Effect", typeof(SkeletonAnimation));   // Popup_CreatureUpgrade's effects
		foreach (string particle in new[] { "CreatureUpgradeParticle", "CardEffect4", "UpgradeBoomEffect" }) Part(particle, typeof(ParticleControl));   // and its result's
		Part("CreatureUpgradeParticle", typeof(ParticleSystem)); Part("UI_CreatureRebirth_Effect", typeof(SkeletonAnimation));   // Popup_RebirthEffect's
		Part("EquipManufacture_Spine", typeof(SkeletonAnimation));   // Popup_EquipMakeEffect's
		Part("EquipScroll", typeof(UIPanel));   // Popup_CreatureInfoEquip: the item list clips to its panel
		Part("Cell_CreatureSell", typeof(UISprite), typeof(UIButton));   // Popup_CreatureSell: a creature's box is a button
		Part("EquipInfo", typeof(UISprite)); Part("SummonEffect", typeof(ParticleControl)); Part("EquipUpgradeBgParticle", typeof(ParticleControl), typeof(ParticleSystem));   // Popup_EquipUpgrade(Result)
		Part("Cell_CreatureInfoEquip", typeof(UIButton)); Part("Cell_CreatureInfoEquipped", typeof(UIButton)); Part("EquipBg", typeof(UISprite));   // its item cells: a button, the item box a sprite
		Part("CreatureLevelResultExpSprite", typeof(TweenAlpha)); Part("ExpUpParticle", typeof(ParticleControl));   // Popup_CreatureInfoLevelUp
		Part("ChaSkeletonAnimation", typeof(SkeletonAnimation), typeof(NGUIDepth));   // a creature's Spine (SpineManager.CreateCharacterSpine)
		Part("BgIllustTouchLabel", typeof(TweenAlpha)); Part("BgCommentSprite", typeof(TweenAlpha)); Part("IllustSprite", typeof(TweenAlpha));
		Part("MarkBg", typeof(UILabel));   // Cell_Quest: the mark's label
		Part("Cell_PxMarket", typeof(UIButton));   // the PX market's cell turns over when touched
		Part("Cell_ItemGet", typeof(UISprite));   // Cell_ItemDefaultInfo's box sprite (BgSprite) on the root
		Part("WorldMapMapObj", typeof(SkeletonAnimation));
		Part("MapWidget", typeof(UIButton));
		Part("Cell_ItemDefault", typeof(Cell_ItemDefaultInfo), typeof(UISprite));
		Part("Cell_StageDropItem", typeof(UISprite));
		Part("Cell_StageClearReward", typeof(UISprite));
		Part("MapScroll", typeof(UIPanel));
		Part("StageBg1_1_Maker", typeof(StageBgEffect));
		Part("StageBg1_2_Maker", typeof(StageBgEffect));
		Part("StageBg1_3_Maker", typeof(StageBgEffect));   // the creature demo battle's ground
		Part("BattleTextEvent_Spine", typeof(SkeletonAnimation));
		Part("BattleResultParticle", typeof(ParticleControl));
		Part("BattleFinishTextParticle", typeof(ParticleControl));
		Part("BattleFinishStar", typeof(ParticleControl));
		Part("ActionLineEffect", typeof(LineRenderer));
		Part("RetryButton", typeof(BoxCollider));
		Part("ExitButton", typeof(BoxCollider));
		Part("NextButton", typeof(BoxCollider));
		Part("BossMonsterCell", typeof(UISprite));
		Part("StageInfoBg", typeof(TweenPosition));
		Part("StageNameBg", typeof(UILabel));
		Part("StageListBg", typeof(TweenPosition), typeof(UltimateScroll));
		Part("GiantInfo", typeof(UIButton));   // the lobby's giant card is a button (it opens the giant select)
		Part("GiantStoryWidget", typeof(TweenAlpha)); Part("GiantStoryTouchTween", typeof(UIWidget)); Part("GiantSkillUpgradeParticle", typeof(ParticleControl));   // Popup_GiantInfo: the story's fades, the upgrade's particles
		Part("EyeEffect", typeof(UIPanel));   // the prologue battle's eye opening and closing
		Part("GiantButton", typeof(BoxCollider));   // the battle interface's giant button is touched through its collider
		// This runs for every prefab as it is built and matches by prefab name. Several blocks can
		// handle one prefab, and they run in the order written: LobbyScene gets the giant card,
		// then the beyond button, then its battle buttons' handlers.
		EngineHost.PrefabBuilt = prefab => {
			if (prefab.name == "LobbyScene") NGUITools.AddChild(prefab, Resources.Load("GiantInfo") as GameObject).name = "GiantInfo";   // the lobby shows the player's giant on its card
			if (prefab.name == "LobbyScene") // the beyond button, marked by BeyondNewIcon, opens creature beyond
			{ GameObject beyond = Child(prefab, "BeyondBtn", typeof(UIButton), typeof(UISprite)); Child(beyond, "BeyondNewIcon", typeof(UISprite), typeof(BeyondNewIcon)); beyond.GetComponent<UIButton>().onClick.Add(new EventDelegate(prefab.GetComponent<LobbyObj>(), "onClickBeyond")); }
			if (prefab.name == "Popup_GiantInfo") // the giant's five skill cells (Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE order)
				foreach (string type in Enum.GetNames(typeof(Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE))) NGUITools.AddChild(prefab, Resources.Load("Cell_GiantInfoSkillInfo") as GameObject).name = type;
			if (prefab.name == "Cell_Beyond") prefab.GetComponent<Cell_Beyond>().CreatureInfo.gameObject.AddComponent<UISprite>();   // a beyond slot's creature card is its box sprite
			if (prefab.name == "PvpArea_Maker" || prefab.name == "RumbleArea_Maker") Child(prefab.GetComponent<StageBgEffect>().Layer1, "Ground_Grid");   // the arena's and the rumble's ground grid (StageBgEffect.SetStageInfo)
			if (prefab.name == "GuildGreatBattle_Maker") // the great battle's ground grid and the two guilds' crowds
			{
				Child(prefab.GetComponent<StageBgEffect>().Layer1, "Ground_Grid");
				foreach (string side in new[] { "LeftArea", "RightArea" }) { GameObject area = Child(prefab.GetComponent<StageBgEffect>().Layer2, side); Child(area, "PeopleObj1", typeof(UISprite)); Child(area, "PeopleObj2", typeof(UISprite)); }
			}
			if (prefab.name == "Popup_GuildGreatBattleReady") foreach (string badges in new[] { "badges1", "badges2", "resultBadgeArr" }) Items(prefab.GetComponent<Popup_GuildGreatBattleReady>(), badges, badges == "resultBadgeArr" ? 4 : 2);   // each side's two badges; the result's four
			if (prefab.name == "Popup_GateDefenseResult") Items(prefab.GetComponent<Popup_GateDefenseResult>(), "DecoSprite", 2);   // the result's two deco sprites
			if (prefab.name == "Popup_RumbleBattle") // the five league tabs (wired to onClickLeagueTabButton) and three rivals' cells
			{
				Popup_RumbleBattle rumble = prefab.GetComponent<Popup_RumbleBattle>();
				for (int league = 1; league <= 5; league++)
				{
					UIButton tab = Child(rumble.TabButtonsContainer, "LeagueTab" + league, typeof(UIButton), typeof(UILabel)).GetComponent<UIButton>();
					var click = new EventDelegate(rumble, "onClickLeagueTabButton");
					// The delegate's first parameter is bound to this tab, so the handler learns
					// which of the five leagues was touched.
					click.parameters[0].obj = tab;
					tab.onClick.Add(click);
				}
				for (int i = 0; i < 3; i++) NGUITools.AddChild(rumble.BattleTargetTween.gameObject, Resources.Load("Cell_RumbleBattleTarget") as GameObject);
			}
			if (prefab.name == "Popup_RumbleBattleFight") // the five match lines between the squads' places, the fight button's label; no up-down animation (its flags move in)
			{
				UnityEngine.Object.DestroyImmediate(prefab.GetComponent<Popup_RumbleBattleFight>().AnimationObj);
				// The field is cleared as well, so it no longer points at the destroyed object.
				prefab.GetComponent<Popup_RumbleBattleFight>().AnimationObj = null;
				for (int line = 1; line <= 5; line++) Child(prefab.GetComponent<Popup_RumbleBattleFight>().LineGrid.gameObject, "Line" + line, typeof(UISprite));
				Child(prefab.GetComponent<Popup_RumbleBattleFight>().BattleBtn.gameObject, "BattleBtnLabel", typeof(UILabel));
			}
			if (prefab.name == "Popup_Setting") // the setting tabs (account, game, environment) and their pages, the six language buttons, the leave button's label
			{ Popup_Setting setting = prefab.GetComponent<Popup_Setting>(); Items(setting, "SettingTabs", 3); Items(setting, "SettingObjs", 3); Items(setting, "LangBtns", 6); Child(setting.DropBtn.gameObject, "Label", typeof(UILabel)); }
			// Only fields still null get a new sprite child, so an emblem whose sprites are
			// already set keeps them.
			foreach (GuildEmblem emblem in prefab.GetComponentsInChildren<GuildEmblem>(true)) // guild emblems sit deeper than the placeholders' fields are filled
				foreach (string sprite in new[] { "emblemBgSprite", "emblemMarkSprite" })
					if (typeof(GuildEmblem).GetField(sprite, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(emblem) == null)
						typeof(GuildEmblem).GetField(sprite, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(emblem, Child(emblem.gameObject, sprite, typeof(UISprite)).GetComponent<UISprite>());
			if (prefab.name == "Popup_GuildShow") // the guild info tab's four buttons (what they do depends on the player's class), their labels and colliders
				foreach (string buttons in new[] { "_GuildButtonArr", "_ButtonLabelArr", "_ButtonColliderArr" }) Items(prefab.GetComponentInChildren<Area_GuildShowInfo>(true), buttons, 4);
			if (prefab.name == "GlobalNavigation") // one counter for each resource the navigation shows
				foreach (Item.ENUM_ITEM_BUY_TYPE type in new[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, Item.ENUM_ITEM_BUY_TYPE.BEYOND, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN })
				{
					UserResource resource = Child(prefab, type.ToString(), typeof(UIButton), typeof(UserResource)).GetComponent<UserResource>();   // touched, it opens the shop
					resource.ResourceType = type;
					resource._ResourceLabel = Child(resource.gameObject, type + "Label", typeof(UILabel)).GetComponent<UILabel>();
					resource._TimeLabel = Child(resource.gameObject, type + "TimeLabel", typeof(UILabel)).GetComponent<UILabel>();
				}
			foreach (Common_Popup popup in prefab.GetComponents<Common_Popup>()) // a popup's panel script is given when it is shown, not a part
				if (popup.popupScript != null) { UnityEngine.Object.DestroyImmediate(popup.popupScript.gameObject); popup.popupScript = null; }
			if (prefab.name == "PlayGameScene") // the player's interface: three areas of creature buttons
			{
				InterFace ui = prefab.GetComponentInChildren<SceneControlData>().InterfacePlayer;
				foreach (CreatureBasic creature in prefab.GetComponentsInChildren<CreatureBasic>(true)) // creatures are made in the battle, not parts
					UnityEngine.Object.DestroyImmediate(creature.gameObject);
				// This adds InterfaceArea0 to InterfaceArea2 to the list.
				for (int area = 0; area < 3; area++)
					ui.interfaceAreaList.Add(Child(ui.gameObject, "InterfaceArea" + area, typeof(InterfaceArea)).GetComponent<InterfaceArea>());
				Items(prefab.GetComponentInChildren<SceneControlData>(), "DropBoxLabels", 2);   // normal and good boxes
				UnityEngine.Object.Instantiate(Resources.Load("StageAutoRepeatButton") as GameObject, prefab.transform).name = "StageAutoRepeatButton";   // the auto-repeat's stop button
				prefab.GetComponentInChildren<SceneControlData>().StagePause.GetComponent<StageAutoPause>().buttonKind = StageAutoPause.ButtonKind.PAUSE;
				prefab.GetComponentInChildren<SceneControlData>().monsterAlertInfo.KindSprite.atlas = Resources.Load("UI_Battle_Atlas", typeof(UIAtlas)) as UIAtlas;
				foreach (string skill in new[] { "SkillSpriteArr", "SkillCoolSpriteArr", "SkillCoolDownLabelArr", "skillButtonObj", "skillParticleControlArr", "SkillBoxColliderArr", "minimiPowerParticleControlArr" })
					Items(ui.interfaceGiantArea, skill, 3);   // the giant's two slides and its skill
				SceneControlData data = prefab.GetComponentInChildren<SceneControlData>();   // the scene's giant button is the interface's
				// The scene data's own giant button is destroyed and its field pointed at the
				// interface's, so both read the one button.
				UnityEngine.Object.DestroyImmediate(data.giantButton.gameObject);
				data.giantButton = ui.interfaceGiantArea.GiantButton;
			}
			if (prefab.name == "Popup_StageResult") // the win/fail title, its atlas and the win sprite
			{
				UISprite title = prefab.GetComponent<Popup_StageResult>().ArenaResultSprite;
				title.atlas = Resources.Load("UI_StageResult_Atlas", typeof(UIAtlas)) as UIAtlas;
				title.spriteName = "clear";
				Popup_StageResult result = prefab.GetComponent<Popup_StageResult>();
				Items(result, "DecoSprite", 2);
				Items(result, "BattleDataInfos", 4);   // 1..3: the team's battle data under each creature
				// The rename comes before the delegates are made. ClickListener is handed the
				// button's GameObject, so this one reaches it named HomeButton.
				result.LobbyButton.name = "HomeButton";   // the four buttons call ClickListener with themselves
				// Each delegate carries its own button's GameObject as the parameter value.
				foreach (UIButton button in new[] { result.RetryButton, result.ExitButton, result.NextButton, result.LobbyButton }) { EventDelegate click = new EventDelegate(result, "ClickListener"); click.parameters[0].value = button.gameObject; button.onClick.Add(click); }
				// the named parts the popup finds in its areas
				Child(Child(result.expArea.gameObject, "ExpBg"), "ExpGage", typeof(UISprite));
				foreach (string label in new[] { "LvLabel", "NickLabel", "ExpValueLabel", "ExpLabel" }) Child(result.expArea.gameObject, label, typeof(UILabel));
				Child(result.expArea.gameObject, "LvSimbolSprite", typeof(UISprite));
				Child(result.goldArea.gameObject, "GoldValueLabel", typeof(UILabel));
				Child(result.goldArea.gameObject, "GoldSprite", typeof(UISprite));
				Child(result.itemArea.gameObject, "Grid", typeof(UIGrid));
				for (int star = 1; star <= 3; star++)
				{
					GameObject bg = Child(result.starArea.gameObject, "StarBg" + star + "Sprite", typeof(UISprite));
					Child(bg, "StarSprite", typeof(UISprite));
					Child(bg, "StarParticle", typeof(ParticleControl));
				}
			}
			if (prefab.name == "Popup_StageEnter") // the team's row, where the squad's cells go
				prefab.GetComponent<Popup_StageEnter>().CreatureTeamBg = new[] { Child(prefab, "CreatureTeamBg") };
			if (prefab.name == "WorldMapScene") // the map's areas under its scroll view: 0 the lobby, then Act 1 and 2
				for (int area = 0; area < 3; area++)
				{
					GameObject areaObj = UnityEngine.Object.Instantiate(Resources.Load("WorldMapMapObj") as GameObject, prefab.GetComponent<WorldMapObj>().MapScroll.transform);   // made under the prefab: not woken before the scene is
					areaObj.name = "Area" + area;
					// AreaNo matches the number in the name: Area0 is the lobby, Area1 and Area2
					// the two acts.
					areaObj.GetComponent<WorldMapMapObj>().AreaNo = area;
				}
			if (prefab.name == "Popup_GiantBattle") // the three squads' boxes and powers, the giant's title and name; the squad popup's three team tabs
			{
				Popup_GiantBattle giant = prefab.GetComponent<Popup_GiantBattle>();
				Items(giant, "CreatureTeamBg", 3); Items(giant, "BattlePointLabels", 3);
				Child(giant.GiantNameObj, "Label_GiantTitle", typeof(UILabel)); Child(giant.GiantNameObj, "Label_GiantName", typeof(UILabel));
			}
			if (prefab.name == "GiantArea1_Maker") Child(prefab.GetComponent<StageBgEffect>().Layer5, "StarEffectArea");   // the giant's area: its stars
			if (prefab.name == "Popup_Squad") for (int team = 1; team <= 3; team++) Child(prefab.GetComponent<Popup_Squad>().TeamTypeTabObj, "TeamTab" + team, typeof(UIButton), typeof(UILabel));
			if (prefab.name == "StageAutoRepeatButton") Child(prefab, "Label", typeof(UILabel));
			if (prefab.name == "GiantSummonMaker") prefab.GetComponent<GiantSummonMaker>().passButton.onClick.Add(new EventDelegate(prefab.GetComponent<GiantSummonMaker>(), "ClickPass"));   // the summon scene's skip button
			if (prefab.name == "Popup_StageRepeat") // the auto-repeat's six stop conditions (StageRepeat.ENUM_REPEAT_GOAL_TYPE)
				prefab.GetComponent<Popup_StageRepeat>().RepeatCheckArray = Enumerable.Range(0, 6).Select(i => { GameObject check = UnityEngine.Object.Instantiate(Resources.Load("BtnCheck") as GameObject, prefab.transform); check.name = "RepeatCheck" + i; return check.GetComponent<BtnCheck>(); }).ToArray();
			if (prefab.name == "Popup_StageEnter") // no slide (Popup_UpDownAnimation.AnimationObj empty): it is closed before the battle's scene hides the map
			{ UnityEngine.Object.DestroyImmediate(prefab.GetComponent<Popup_StageEnter>().AnimationObj); prefab.GetComponent<Popup_StageEnter>().AnimationObj = null; }
			if (prefab.name == "Popup_StageEnter") for (int team = 1; team <= 3; team++) Child(prefab.GetComponent<Popup_StageEnter>().TeamTypeTabObj, "TeamTab" + team, typeof(UIButton), typeof(UILabel));   // its team tabs too
			if (prefab.name == "Popup_Squad") // the squad's backgrounds (the creature list's scroll on one), the top tabs, the book's scroll
			{
				Popup_Squad squad = prefab.GetComponent<Popup_Squad>();
				Child(Child(squad.SquadObj, "Bg_CreatureList", typeof(UISprite)), "CreatureScroll", typeof(UltimateScroll));
				Child(squad.SquadObj, "Bg_Squad", typeof(UISprite));
				Child(squad.TopTabObj, "SquadTab", typeof(UIButton));
				Child(squad.TopTabObj, "CreatureBookTab", typeof(UIButton));
				Child(squad.BookCreatureListObj, "BookScroll", typeof(UltimateScroll));
			}
			if (prefab.name == "Popup_CreatureUpgrade") // the upgrade's and limit break's named parts (levels, gauges, the button), rebirth's count of materials
			{
				Popup_CreatureUpgrade upgrade = prefab.GetComponent<Popup_CreatureUpgrade>();
				foreach (Component area in new Component[] { upgrade.UpgradeObj, upgrade.UpLimitObj })
				{
					foreach (string label in new[] { "Label_NowUpgrade", "Label_ResultUpgrade", "Label_MaxUpgrade" }) Child(area.gameObject, label, typeof(UILabel));
					foreach (string bar in new[] { "ExpBar", "ExpBar2" }) Child(area.gameObject, bar, typeof(UISprite));
					Child(area.gameObject, "Btn_Upgrade", typeof(UISprite), typeof(UIButton));
				}
				Child(upgrade.RebirthObj.gameObject, "Label_NeedHero", typeof(UILabel));
				// The three areas' placeholder parents are destroyed first, and then all three
				// fields are pointed at the popup itself.
				foreach (Popup_CreatureUpgrade placeholder in new[] { upgrade.UpgradeObj.UpgradeParent, upgrade.RebirthObj.UpgradeParent, upgrade.UpLimitObj.UpgradeParent })
					UnityEngine.Object.DestroyImmediate(placeholder.gameObject);   // each area's parent is the popup
				upgrade.UpgradeObj.UpgradeParent = upgrade.RebirthObj.UpgradeParent = upgrade.UpLimitObj.UpgradeParent = upgrade;
			}
			if (prefab.name == "UI_CreatureRebirth_Effect") // the rebirth effect's animation fades in the reborn creature (its Spine event)
			{
				SkeletonAnimation effect = prefab.GetComponent<SkeletonAnimation>();
				effect.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
				// The event must be on the animation before Reset rebuilds it from the new data
				// asset. It fires "fadein" at time 0.5.
				effect.skeletonDataAsset.GetSkeletonData(false).FindAnimation("animation").Events.Add(new KeyValuePair<float, string>(0.5f, "fadein"));
				effect.Reset();
			}
			if (prefab.name == "Popup_CreatureUpgradeLimitResult") prefab.GetComponent<Popup_CreatureUpgradeLimitResult>().ExitBtn.gameObject.AddComponent<UISprite>();   // its exit button's sprite
			if (prefab.name == "Popup_EquipOptionReset") { Items(prefab.GetComponent<Popup_EquipOptionReset>(), "NowOptionLabels", 3); Items(prefab.GetComponent<Popup_EquipOptionReset>(), "ResetOptionLabels", 3); }   // the option rows, now and possible
			if (prefab.name == "Popup_EquipMakeDetail") { Items(prefab.GetComponent<Popup_EquipMakeDetail>(), "EquipOptionLabel", 3); Items(prefab.GetComponent<Popup_EquipMakeDetail>(), "EquipOptionValueLabel", 3); }   // the item's option rows
			if (prefab.name == "EquipManufacture_Spine") // the make effect's animation lights three lights (its Spine events)
			{
				SkeletonAnimation effect = prefab.GetComponent<SkeletonAnimation>();
				effect.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
				// Events light_on1, light_on2 and light_on3 come at 0.2, 0.4 and 0.6; Reset
				// follows for the same reason as the rebirth effect.
				for (int light = 1; light <= 3; light++) effect.skeletonDataAsset.GetSkeletonData(false).FindAnimation("animation").Events.Add(new KeyValuePair<float, string>(0.2f * light, "light_on" + light));
				effect.Reset();
			}
			if (prefab.name == "GiantSummonMaker") // the giant summon's effects (SpineManager.ChangeSpine gives them): the start opens the eye, the pupil shows the giant's face, whose end calls the giant
				foreach (string[] key in new[] { new[] { "GiantSummonEffect_StartEffect/StartEffect", "event1" }, new[] { "GiantSummonEffect_SteinPupill/SteinPupill", "event1" },
					new[] { "GiantSummonEffect_GiantFace_1/GiantSummonSkeletonData", "actFinish" }, new[] { "GiantSummonEffect_GiantFace_2/GiantSummonSkeletonData", "actFinish" } })
					((SkeletonDataAsset)Resources.Load(key[0], typeof(SkeletonDataAsset))).GetSkeletonData(false).FindAnimation("play").Events.Add(new KeyValuePair<float, string>(0.5f, key[1]));
			if (prefab.name == "Popup_RebirthEffect") prefab.GetComponent<Popup_RebirthEffect>().ConfirmBtn.onClick.Add(new EventDelegate(prefab.GetComponent<Popup_RebirthEffect>(), "onClickExit"));   // its confirm button closes it
			if (prefab.name == "Popup_CreatureUpgradeResult") // each stat's value after the upgrade and its rise, the exit button's sprite
			{
				Popup_CreatureUpgradeReslt result = prefab.GetComponent<Popup_CreatureUpgradeReslt>();
				foreach (GameObject stat in new[] { result.UpgradeAttObj, result.UpgradeDefObj, result.UpgradeHpObj, result.UpgradeBattlePointObj })
					foreach (string label in new[] { "UpgradeValue", "UpgradeAdd" }) Child(stat, label, typeof(UILabel));
				result.ExitBtn.gameObject.AddComponent<UISprite>();
			}
			if (prefab.name == "Popup_CreatureInfoLevelUp") // each stat's value after the level up (fading) and its rise
			{
				Popup_CreatureInfoLevelUp levelUp = prefab.GetComponent<Popup_CreatureInfoLevelUp>();
				foreach (GameObject stat in new[] { levelUp.UpgradeAttObj, levelUp.UpgradeDefObj, levelUp.UpgradeHpObj, levelUp.UpgradeBattlePointObj })
				{
					Child(stat, "UpgradeValue", typeof(UILabel), typeof(TweenAlpha));
					Child(stat, "UpgradeAdd", typeof(UILabel));
				}
			}
			if (prefab.name == "Popup_EquipUpgradeResult") // the upgraded item's card, and the main option's row: name, before, arrow, after and rise
			{
				Popup_EquipUpgradeResult result = prefab.GetComponent<Popup_EquipUpgradeResult>();
				NGUITools.AddChild(prefab, Resources.Load("Cell_SummonResultItem") as GameObject);
				GameObject row = Child(prefab, "OptionRow"), upgrade = Child(row, "OptionUpgrade");
				result.OptionNameLabel = new[] { Child(row, "OptionName", typeof(UILabel)).GetComponent<UILabel>() };
				result.OptionBeforeUpgradeLabel = new[] { Child(row, "OptionBefore", typeof(UILabel)).GetComponent<UILabel>() };
				result.OptionArrowSprite = new[] { Child(row, "OptionArrow", typeof(UISprite)).GetComponent<UISprite>() };
				Child(upgrade, "UpgradeValue", typeof(UILabel));
				Child(upgrade, "UpgradeAdd", typeof(UILabel));
				result.OptionUpgradeObj = new[] { upgrade };
			}
			if (prefab.name == "Popup_CreatureInfo") // the skill and action icons, and the weapon, armour and accessory slots
			{
				Popup_CreatureInfo info = prefab.GetComponent<Popup_CreatureInfo>();
				info.UpgradeLabel.transform.SetParent(Child(prefab, "UpgradeBg").transform, false);   // the upgrade box, shown when upgraded
				info.upgradeLimitButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(info, "onClickUpgradeLimit"));   // the limit break button
				foreach (UIButton button in new[] { info.CreatureUpgradeBtn, info.CreatureRebirthBtn, info.CreatureSkillUpgradeBtn }) Child(button.gameObject, "Label", typeof(UILabel));
				for (int i = 0; i < 2; i++) NGUITools.AddChild(info.SkillIconObj, Resources.Load("Cell_SkillIcon") as GameObject).name = i == 0 ? "SkillIcon" : "ActionIcon";
				foreach (Equip.ENUM_EQUIP_TYPE type in new[] { Equip.ENUM_EQUIP_TYPE.WEAPON, Equip.ENUM_EQUIP_TYPE.ARMOR, Equip.ENUM_EQUIP_TYPE.ACC })
				{
					GameObject slot = NGUITools.AddChild(prefab, Resources.Load("Cell_EquipEquipped") as GameObject);
					slot.name = "Equip" + type;
					slot.GetComponent<Cell_EquipEquipped>().EquipType = type;
				}
			}
			if (prefab.name == "Popup_Friend") // the empty-list messages, the invitation link's tip, the lists on their backgrounds
			{
				Popup_Friend friend = prefab.GetComponent<Popup_Friend>();
				foreach (string name in new[] { "Label_FriendNull", "Label_SearchNull", "Label_AcceptNull", "Label_RequestNull" }) Child(friend.NullMessageObj, name, typeof(UILabel));
				Child(friend.PlayerInviteURLLabel.gameObject, "Tip");
				friend.FriendScroll.transform.SetParent(friend.BgSprite.transform, false);   // each list shows on its tab's background
				friend.RecommandFriendScroll.transform.SetParent(friend.RecommandFriendBgSprite.transform, false);
			}
			if (prefab.name == "Cell_Friend") // the cell's buttons, named by what they do (Popup_Friend.onClickButton reads the names)
			{
				Cell_Friend cell = prefab.GetComponent<Cell_Friend>();
				cell.MedalBtn.name = "Medal";
				cell.MedalBtn.AddComponent<UIButton>();
				cell.MedalBtn.transform.SetParent(cell.FriendObj.transform, false);
				foreach (string name in new[] { "Visit", "Delete" }) Child(cell.FriendObj, name, typeof(UIButton));
				Child(cell.RecommandObj, "Request", typeof(UIButton));
				Child(cell.RequestObj, "Delete", typeof(UIButton));
				foreach (string name in new[] { "Accept", "Delete" }) Child(cell.AcceptObj, name, typeof(UIButton));
			}
			if (prefab.name == "GuildCell_BattleMode") // the battle page's gate: the guild great battle
			{
				GuildBattleModeGate gate = NGUITools.AddChild(prefab, Resources.Load("GuildBattleModeGate") as GameObject).GetComponent<GuildBattleModeGate>();
				gate.GateType = GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GREAT_BATTLE;
				prefab.GetComponent<GuildCell_BattleMode>().BattleGateList = new List<GuildBattleModeGate> { gate };
			}
			if (prefab.name == "Popup_GuildGreatBattle") // each guild's record (wins, its mark, losses, its mark); the two lists' and the result's containers
			{
				// Labels recordsParent1_0 to recordsParent1_3, and the same under recordsParent2,
				// each holding wins, mark, losses, mark. The parent is found by name among the
				// root's direct children.
				foreach (string records in new[] { "recordsParent1", "recordsParent2" }) for (int i = 0; i < 4; i++) Child(prefab.transform.Find(records).gameObject, records + "_" + i, typeof(UILabel));
				foreach (string[] box in new[] { new[] { "LeftContainer", "ulScrollView1" }, new[] { "RightContainer", "ulScrollView2" }, new[] { "ResultContainer", "resultTextSprite", "resultGuildGradeSprite", "resultGuildGradeLabel",
					"resultGuildGradeTitleLabel", "resultPointLabel", "resultRestPointLabel", "resultGauge", "resultMoneyLabel", "resultMyRewardTitleSprite", "rewardItemGrid", "resultWeakButton", "resultWeakMsgLabel" } })
				{
					GameObject container = Child(prefab, box[0], typeof(UIWidget));
					// A plain-name transform.Find looks only at the prefab root's direct children.
					// Each listed part must sit there when this runs, or Find returns null and
					// SetParent throws.
					foreach (string part in box.Skip(1)) prefab.transform.Find(part).SetParent(container.transform, false);
				}
			}
			if (prefab.name == "Popup_GuildMember") // a member's three buttons (named by what they do when shown)
				typeof(Popup_GuildMember).GetField("ButtonList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab.GetComponent<Popup_GuildMember>(), Enumerable.Range(0, 3).Select(i => Child(prefab, "ButtonList" + i, typeof(UIButton), typeof(UILabel)).GetComponent<UIButton>()).ToList());
			if (prefab.name == "Popup_GuildShop") Items(prefab.GetComponent<Popup_GuildShop>(), "Curtains", 2);   // the shop's two curtains
			if (prefab.name == "GuildLobbyScene") // the left menu's eight buttons; the pages the arrows turn: the lobby, then the battle modes
			{
				Items(prefab.GetComponent<GuildLobbyObj>(), "LeftBtns", 8);
				// Order matters: index 0 is the lobby page and index 1 the battle modes page.
				typeof(GuildLobbyObj).GetField("GuildOrderList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab.GetComponent<GuildLobbyObj>(), new List<GuildCellBasic> {
					NGUITools.AddChild(prefab, Resources.Load("GuildCell_Lobby") as GameObject).GetComponent<GuildCellBasic>(), NGUITools.AddChild(prefab, Resources.Load("GuildCell_BattleMode") as GameObject).GetComponent<GuildCellBasic>() });
			}
			if (prefab.name == "SpriteObj" || prefab.name.StartsWith("LabelObj_")) // a prologue picture or line: its widget on the root
			{
				// An existing PrologueObj is reused; otherwise one is added.
				PrologueObj obj = prefab.GetComponent<PrologueObj>() ?? prefab.AddComponent<PrologueObj>();
				obj.Type = prefab.name == "SpriteObj" ? PrologueObj.PrologueObjType.SpriteObj : PrologueObj.PrologueObjType.LabelObj;
				// ThisWiget points at whichever widget was added, sprite or label, and the
				// matching typed field is set with it.
				obj.ThisWiget = obj.Type == PrologueObj.PrologueObjType.SpriteObj ? (UIWidget)(obj.ThisSprite = prefab.AddComponent<UISprite>()) : (obj.ThisLabel = prefab.AddComponent<UILabel>());
				obj.ThisCommonAction = prefab.AddComponent<Common_Action>();
			}
			if (prefab.name == "PrologueMaker") // the pass button calls its handler
			{ PrologueMaker prologue = prefab.GetComponent<PrologueMaker>(); prologue.PassButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(prologue, "OnClickPassButton")); }
			if (prefab.name == "EyeEffect") // the black cover, the two eyelids, the two lines of text
			{ EyeEffect eye = prefab.GetComponent<EyeEffect>(); Child(eye.blackArea, "BlackSprite", typeof(UISprite)); Child(eye.eyeArea, "EyeTop", typeof(UISprite)); Child(eye.eyeArea, "EyeBottom", typeof(UISprite)); Child(eye.labelArea, "Label1", typeof(UILabel)); Child(eye.labelArea, "Label2", typeof(UILabel)); }
			if (prefab.name == "LobbyScene") // the battle button calls its handler and is a guide's focus target; the user battle button calls its handler
			{ LobbyObj lobby = prefab.GetComponent<LobbyObj>(); lobby.BattleBtn.onClick.Add(new EventDelegate(lobby, "onClickBattleMode")); lobby.BattleBtn.gameObject.AddComponent<ScenarioTargetObj>().ScenarioKeys = new[] { "BattleBtn" }; lobby.UserBattleBtn.onClick.Add(new EventDelegate(lobby, "onClickUserBattle")); }
			if (prefab.name == "Popup_Confirm") // its confirm and cancel buttons call their handlers
			{ Popup_Confirm confirm = prefab.GetComponent<Popup_Confirm>(); confirm.ConfirmButton.onClick.Add(new EventDelegate(confirm, "onClickConfirm")); confirm.CancelButton.onClick.Add(new EventDelegate(confirm, "onClickExit")); }
			if (prefab.name == "Popup_Equip") // the clopedia's toggles: one for each equipment type and each job, in two groups whose marker moves to the chosen one; the dealers' weapons at first
			{
				Equip_ClopediaMgr clopedia = prefab.GetComponent<Popup_Equip>().ClopediaArea;
				foreach (string name in new[] { "WEAPON", "ARMOR", "ACC", "TANKER", "DEALER", "SUPPORTER" })
				{
					// A name that is an Equip.ENUM_EQUIP_TYPE member makes an equipment tab. Every
					// other name must be an ENUM_CREATURE_SIMPLE_TYPE member, or Enum.Parse below
					// throws.
					EquipTypeToggleCtrl.TabType tab = Enum.IsDefined(typeof(Equip.ENUM_EQUIP_TYPE), name) ? EquipTypeToggleCtrl.TabType.EquipType : EquipTypeToggleCtrl.TabType.JobType;
					EquipTypeToggleCtrl ctrl = Child(clopedia.gameObject, tab + "_" + name, typeof(UIToggle), typeof(EquipTypeToggleCtrl)).GetComponent<EquipTypeToggleCtrl>();
					ctrl.tabType = tab;
					if (tab == EquipTypeToggleCtrl.TabType.EquipType) ctrl.equipType = (Equip.ENUM_EQUIP_TYPE)Enum.Parse(typeof(Equip.ENUM_EQUIP_TYPE), name);
					else ctrl.jobType = (ENUM_CREATURE_SIMPLE_TYPE)Enum.Parse(typeof(ENUM_CREATURE_SIMPLE_TYPE), name);
					ctrl.equipClopediaMgr = clopedia;
					// Each tab type has one marker. The first toggle of that type makes it, and
					// the later ones find it.
					ctrl.trBtn = clopedia.transform.Find(tab + "Marker") ?? Child(clopedia.gameObject, tab + "Marker", typeof(UISprite)).transform;
					UIToggle toggle = ctrl.GetComponent<UIToggle>();
					// NGUI treats toggle group 0 as no group, so the +1 makes both tab types radio
					// groups whatever the enum's values are. The two types get different groups,
					// so picking a job leaves the chosen equipment type on.
					toggle.group = (int)tab + 1;
					// Exactly one toggle in each group starts on: WEAPON among the equipment
					// types, DEALER among the jobs.
					toggle.startsActive = name == "WEAPON" || name == "DEALER";
					toggle.onChange.Add(new EventDelegate(ctrl, "SendCurrentJobType"));
				}
			}
			if (prefab.name == "FriendLobbyScene") // the lobby's part shows the visited friend, its navigation's exit leaves the scene
			{
				LobbyObj lobby = prefab.GetComponent<LobbyObj>();
				lobby.Type = LobbyObj.ENUM_LOBBY_CREATURE_TYPE.FRIEND;
				lobby.NaviParent = prefab.GetComponent<FriendLobbySceneUI>();
			}
		};
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var child = new GameObject(name, components);
		// Passing false keeps the new object's local position, rotation and scale as made, instead
		// of keeping its world place.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>An array field of a prefab part: that many child objects carrying its element type.</summary>
	static void Items(Component owner, string field, int count)
	{
		// Public and private instance fields are both found. A name not on the owner's type gives
		// null, and the next line throws.
		FieldInfo f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type type = f.FieldType.GetElementType();
		// The element type comes from the array field's own type. Count 0 gives an empty array.
		Array items = Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			// Children are named by field and index, for example LangBtns0 to LangBtns5.
			GameObject item = Child(owner.gameObject, field + i, type == typeof(GameObject) ? new Type[0] : new[] { type });
			// A GameObject array stores the child itself; any other array stores the child's
			// component of the element type.
			items.SetValue(type == typeof(GameObject) ? (object)item : item.GetComponent(type), i);
		}
		f.SetValue(owner, items);
	}

	/// <summary>Components that the prefab at this path carries besides the one its name gives.</summary>
	static void Part(string prefabPath, params Type[] types)
	{
		// Only the last name counts: "A/B/Popup_Bg" gives "Popup_Bg". With no '/', LastIndexOf is
		// -1 and the whole string is kept.
		string name = prefabPath.Substring(prefabPath.LastIndexOf('/') + 1);
		Type[] known;
		// Calls for one name add up rather than replace. FriendLobbyScene gets FriendLobbySceneUI
		// and then LobbyObj, and CreatureUpgradeParticle gets ParticleControl and then
		// ParticleSystem. A type listed twice is kept twice, and two paths with the same last name
		// share one entry.
		EngineHost.PrefabParts[name] = EngineHost.PrefabParts.TryGetValue(name, out known) ? known.Concat(types).ToArray() : types;
	}

	static GameObject UIRootWithCamera()
	{
		var root = new GameObject("UIRoot", typeof(UIRoot));
		Child(root, "Camera", typeof(Camera), typeof(UICamera));
		return root;
	}

	public static int Main(string[] args)
	{
		// Arguments are read in pairs. An unknown flag is skipped together with its value, and a
		// lone last argument is ignored: "--data res --save out" sets both folders.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				// The server given here goes through the environment variable, so the game reads
				// it just as when GAME_SERVER_URL is set outside.
				case "--server": Environment.SetEnvironmentVariable("GAME_SERVER_URL", args[i + 1]); break;
				case "--data": EngineHost.ResourcesPath = args[i + 1]; break;
				case "--save": EngineHost.PersistentDataPath = args[i + 1]; break;
			}
		}
		// The save folder exists before the host is set up and the intro starts.
		Directory.CreateDirectory(EngineHost.PersistentDataPath);
		SetUpHost();
		UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
		// Three seconds of play run before the first input is read.
		EngineHost.Run(3f);
		string line;
		// ReadLine runs before QuitRequested is checked. The loop ends at the end of input, or at
		// the next line read after the game asks to quit.
		while ((line = Console.ReadLine()) != null && !EngineHost.QuitRequested)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped without echo.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// A failing command prints and the loop goes on. Reflection wraps a handler's
			// exception, so the inner one is shown when there is one.
			try { Console.Write(Do(line)); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e)); }
		}
		return 0;
	}

	/// <summary>One line of the player's input; returns what it prints.</summary>
	public static string Do(string line)
	{
		// The line splits into at most three words, so the text after the path stays whole: "type
		// Popup_UserNickName My Name" types "My Name".
		string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		switch (words[0])
		{
			case "click": UICamera.Notify(Find(words[1]), "OnClick", null); break;
			// With no text given, the input is emptied.
			case "type": Find(words[1]).GetComponentInChildren<UIInput>().value = words.Length > 2 ? words[2] : ""; break;
			case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
			// The invariant culture reads "0.5" the same whatever the machine's locale.
			case "wait": EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "screen": output = Screen(); break;
			default: throw new ArgumentException("unknown command " + words[0]);
		}
		// Every command except wait and screen is followed by a second of play, so its effects
		// show before the next line.
		if (words[0] != "wait" && words[0] != "screen") EngineHost.Run(1f);
		return output;
	}

	/// <summary>The active GameObject whose path ends with the given names (the last of them, or the n-th with "#n").</summary>
	public static GameObject Find(string path)
	{
		// "#n" counts from 1 in hierarchy order. No "#", or "#0", means the last match, and an n
		// past the end finds nothing and throws.
		int hash = path.IndexOf('#'), nth = hash < 0 ? 0 : int.Parse(path.Substring(hash + 1));
		if (hash >= 0) path = path.Substring(0, hash);
		// GetComponentsInChildren without includeInactive visits only active objects, so hidden
		// ones are never found.
		List<GameObject> all = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>())
			.Select(t => t.gameObject).Where(g => ("/" + PathOf(g)).EndsWith("/" + path)).ToList();
		GameObject found = nth > 0 ? all.ElementAtOrDefault(nth - 1) : all.LastOrDefault();
		if (found == null) throw new ArgumentException("nothing active at " + path);
		return found;
	}

	static string PathOf(GameObject go)
	{
		// "(Clone)" is dropped so instantiated copies are found by their prefab names.
		string name = go.name.Replace("(Clone)", "");
		return go.transform.parent == null ? name : PathOf(go.transform.parent.gameObject) + "/" + name;
	}

	static void Call(string target, string argument)
	{
		// The last dot splits the type from the method, so "Intro_Animation.requestDataUser" means
		// type Intro_Animation and method requestDataUser. GetType with true throws when there is
		// no such type.
		int dot = target.LastIndexOf('.');
		Type type = typeof(Scene).Assembly.GetType(target.Substring(0, dot), true);
		MethodInfo method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		// An instance method runs on the first active object of that type that is found.
		object instance = method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type);
		if (!method.IsStatic && instance == null) throw new ArgumentException("no active " + type.Name);
		ParameterInfo[] ps = method.GetParameters();
		// Without an argument, every parameter gets its default or null. With one, that same text
		// is converted for every parameter, and enum parameters are parsed by member name.
		object[] values = ps.Select(p => argument == null ? (p.HasDefaultValue ? p.DefaultValue : null)
			: p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, argument) : Convert.ChangeType(argument, p.ParameterType)).ToArray();
		method.Invoke(instance, values);
	}

	/// <summary>The active scene, the focused game scene, the open popups, and their texts.</summary>
	public static string Screen()
	{
		var text = new System.Text.StringBuilder();
		text.AppendLine("scene: " + EngineHost.ActiveScene + (Scene.FocusScene != null ? " / " + Scene.FocusSceneName : ""));
		var shown = new List<MonoBehaviour>();
		// A focused game scene is shown. Without one, the intro's animation objects are shown
		// instead.
		if (Scene.FocusScene != null) shown.Add(Scene.FocusScene);
		else shown.AddRange(UnityEngine.Object.FindObjectsOfType<Intro_Animation>());
		shown.AddRange(UnityEngine.Object.FindObjectsOfType<PrologueMaker>());   // the prologue movie over the intro
		// Popups count only while they are active in the hierarchy.
		shown.AddRange(UnityEngine.Object.FindObjectsOfType<Common_Popup>().Where(p => p.gameObject.activeInHierarchy));
		foreach (MonoBehaviour part in shown)
		{
			text.AppendLine(part is Common_Popup ? "popup: " + part.GetType().Name : "[" + part.GetType().Name + "]");
			foreach (UILabel label in part.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) text.AppendLine("  " + label.name + ": " + label.text);
			foreach (BtnCheck check in part.GetComponentsInChildren<BtnCheck>()) text.AppendLine("  " + check.name + ": " + (check.IsEnable ? "on" : "off"));   // a check button shows its state
		}
		foreach (WebViewObject web in UnityEngine.Object.FindObjectsOfType<WebViewObject>()) if (web.Visibility) text.AppendLine("web view: " + web.Url);   // the phone's own screens
		if (EngineHost.OpenedUrl != null) text.AppendLine("browser: " + EngineHost.OpenedUrl);
		if (Selberix.PLJavaPlugins.Clipboard != null) text.AppendLine("clipboard: " + Selberix.PLJavaPlugins.Clipboard);
		return text.ToString();
	}
}
