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
			if (popupInstance == null) continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			string path = popupInstance.GetField("_PopupName", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) as string;
			if (string.IsNullOrEmpty(path)) continue;
			if (!path.EndsWith("/" + t.Name)) Part(path, t);
			Part(path, typeof(UISprite));
		}
		foreach (Type t in typeof(Scene).Assembly.GetTypes().Where(t => t.Name.StartsWith("ScenarioCharacterEvent_")))
			Part("Sernario" + t.Name.Substring("Scenario".Length), t);
		Part("Popup_Panel", typeof(PopupScript), typeof(UIPanel));
		Part("Popup_Bg", typeof(UISprite));
		Part("GAv4", typeof(GoogleAnalyticsV4));
		Part("Popup_UserNickName", typeof(UIInput));
		Part("ConfirmButton", typeof(UILabel));
		Part("CancelButton", typeof(UILabel));
		Part("PriceBg", typeof(CommonPrice));
		Part("LobbyScene", typeof(LobbyObj));
		Part("WorldMapScene", typeof(WorldMapObj));
		Part("GuildLobbyScene", typeof(GuildLobbyObj));
		Part("FriendLobbyScene", typeof(FriendLobbySceneUI));
		Part("PlayGameScene", typeof(SceneControlMaker));
		Part("StagePause", typeof(StageAutoPause));   // the battle's pause button (its kind set below)
		Part("ArenaInBtn", typeof(UIButton), typeof(CommonPrice)); Part("PvpArea_Maker", typeof(StageBgEffect));   // Popup_Arena: the entry button carries its price; the arena battle's ground
		Part("SwitchBtn", typeof(UILabel)); Part("TabButtonsContainer", typeof(UIButton), typeof(UILabel)); Part("BattleTargetTween", typeof(Cell_RumbleBattleTarget), typeof(CommonPrice)); Part("Cell_CreatureThum", typeof(UISprite));   // Popup_RumbleBattle: the switch's label, one league tab, one rival's cell with its fight price; a squad place's box sprite
		Part("Popup_BattleMode", typeof(UltimateScroll)); Part("Cell_battleMode", typeof(Cell_BattleMode), typeof(UIButton), typeof(UISprite)); Part("GiantArea1_Maker", typeof(StageBgEffect));   // the battle modes: the mode scroll, a mode cell is a button (prefab named Cell_battleMode)
		Part("GuildJoinScroll", typeof(UIPanel));   // guilds: Cell_GuildList's scroll is a panel
		Part("_RankButton", typeof(UILabel)); Part("_BattleRankButton", typeof(UILabel));   // Area_GuildShowRank's tabs are labelled
		Part("_UlScrollView", typeof(UIPanel)); Part("Cell_GuildMemberSmallData", typeof(Cell_GuildMemberData));   // the guild info tab's member list
		Part("AttendReward", typeof(UISprite));   // an attendance day's cell is its background sprite
		Part("FriendLobbyScene", typeof(LobbyObj));   // a friend's lobby shows the friend's team (LobbyObj.Type FRIEND, below)
		Part("Popup_ShopMode", typeof(UltimateScroll)); Part("Cell_ShopMode", typeof(UIButton), typeof(UISprite)); Part("Cell_Shop", typeof(Cell_ShopItem), typeof(UIButton), typeof(UISprite)); Part("Cell_SummonItem", typeof(UISprite)); foreach (string n in new[] { "CreatureEventObj", "EquipEventObj", "SummonEventObj", "EquipSummonEventObj" }) Part(n, typeof(UISprite)); Part("ItemInfo", typeof(UISprite));   // shop: the mode scroll, cells as buttons on their sprites, UserEventObj's and the result card's (Cell_ItemDefaultInfo) own sprite
		Part("Skill1", typeof(UISprite), typeof(UIButton)); Part("Skill2", typeof(UISprite), typeof(UIButton));   // Cell_CreatureDetailInfo: Cell_SkillIcon is a button on its skill sprite
		Part("Cell_SkillIcon", typeof(UISprite), typeof(UIButton)); Part("Cell_EquipEquipped", typeof(UISprite));
		Part("Popup_CreatureInfo", typeof(Cell_CreatureRarity));   // its grade stars
		Part("CreatureLockBtn", typeof(UISprite));
		Part("EquipScroll", typeof(UIPanel));   // Popup_CreatureInfoEquip: the item list clips to its panel
		Part("Cell_CreatureSell", typeof(UISprite), typeof(UIButton));   // Popup_CreatureSell: a creature's box is a button
		Part("EquipInfo", typeof(UISprite)); Part("SummonEffect", typeof(ParticleControl)); Part("EquipUpgradeBgParticle", typeof(ParticleControl), typeof(ParticleSystem));   // Popup_EquipUpgrade(Result)
		Part("Cell_CreatureInfoEquip", typeof(UIButton)); Part("Cell_CreatureInfoEquipped", typeof(UIButton)); Part("EquipBg", typeof(UISprite));   // its item cells: a button, the item box a sprite
		Part("CreatureLevelResultExpSprite", typeof(TweenAlpha)); Part("ExpUpParticle", typeof(ParticleControl));   // Popup_CreatureInfoLevelUp
		Part("ChaSkeletonAnimation", typeof(SkeletonAnimation), typeof(NGUIDepth));   // a creature's Spine (SpineManager.CreateCharacterSpine)
		Part("BgIllustTouchLabel", typeof(TweenAlpha)); Part("BgCommentSprite", typeof(TweenAlpha)); Part("IllustSprite", typeof(TweenAlpha));
		Part("MarkBg", typeof(UILabel));   // Cell_Quest: the mark's label
		Part("Cell_ItemGet", typeof(UISprite));   // Cell_ItemDefaultInfo's box sprite (BgSprite) on the root
		Part("WorldMapMapObj", typeof(SkeletonAnimation));
		Part("MapWidget", typeof(UIButton));
		Part("Cell_ItemDefault", typeof(Cell_ItemDefaultInfo), typeof(UISprite));
		Part("CreatureInfo", typeof(UISprite));   // Popup_CreatureRare's creature cell: its box sprite on the root
		Part("Cell_SkillIconDetail", typeof(UISprite), typeof(UIButton));   // Popup_CreatureBook's skill cells, like Cell_SkillIcon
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
		EngineHost.PrefabBuilt = prefab => {
			if (prefab.name == "PvpArea_Maker") Child(prefab.GetComponent<StageBgEffect>().Layer1, "Ground_Grid");   // the arena ground's grid (StageBgEffect.SetStageInfo)
			if (prefab.name == "Popup_Setting") // the setting tabs (account, game, environment) and their pages, the six language buttons, the leave button's label
			{ Popup_Setting setting = prefab.GetComponent<Popup_Setting>(); Items(setting, "SettingTabs", 3); Items(setting, "SettingObjs", 3); Items(setting, "LangBtns", 6); Child(setting.DropBtn.gameObject, "Label", typeof(UILabel)); }
			foreach (GuildEmblem emblem in prefab.GetComponentsInChildren<GuildEmblem>(true)) // guild emblems sit deeper than the placeholders' fields are filled
				foreach (string sprite in new[] { "emblemBgSprite", "emblemMarkSprite" })
					if (typeof(GuildEmblem).GetField(sprite, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(emblem) == null)
						typeof(GuildEmblem).GetField(sprite, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(emblem, Child(emblem.gameObject, sprite, typeof(UISprite)).GetComponent<UISprite>());
			if (prefab.name == "Popup_GuildShow") // the guild info tab's four buttons (what they do depends on the player's class), their labels and colliders
				foreach (string buttons in new[] { "_GuildButtonArr", "_ButtonLabelArr", "_ButtonColliderArr" }) Items(prefab.GetComponentInChildren<Area_GuildShowInfo>(true), buttons, 4);
			if (prefab.name == "GlobalNavigation") // one counter for each resource the navigation shows
				foreach (Item.ENUM_ITEM_BUY_TYPE type in new[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA })
				{
					UserResource resource = Child(prefab, type.ToString(), typeof(UserResource)).GetComponent<UserResource>();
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
				for (int area = 0; area < 3; area++)
					ui.interfaceAreaList.Add(Child(ui.gameObject, "InterfaceArea" + area, typeof(InterfaceArea)).GetComponent<InterfaceArea>());
				Items(prefab.GetComponentInChildren<SceneControlData>(), "DropBoxLabels", 2);   // normal and good boxes
				UnityEngine.Object.Instantiate(Resources.Load("StageAutoRepeatButton") as GameObject, prefab.transform).name = "StageAutoRepeatButton";   // the auto-repeat's stop button
				prefab.GetComponentInChildren<SceneControlData>().StagePause.GetComponent<StageAutoPause>().buttonKind = StageAutoPause.ButtonKind.PAUSE;
				prefab.GetComponentInChildren<SceneControlData>().monsterAlertInfo.KindSprite.atlas = Resources.Load("UI_Battle_Atlas", typeof(UIAtlas)) as UIAtlas;
				foreach (string skill in new[] { "SkillSpriteArr", "SkillCoolSpriteArr", "SkillCoolDownLabelArr", "skillButtonObj", "skillParticleControlArr", "SkillBoxColliderArr", "minimiPowerParticleControlArr" })
					Items(ui.interfaceGiantArea, skill, 3);   // the giant's two slides and its skill
			}
			if (prefab.name == "Popup_StageResult") // the win/fail title, its atlas and the win sprite
			{
				UISprite title = prefab.GetComponent<Popup_StageResult>().ArenaResultSprite;
				title.atlas = Resources.Load("UI_StageResult_Atlas", typeof(UIAtlas)) as UIAtlas;
				title.spriteName = "clear";
				Popup_StageResult result = prefab.GetComponent<Popup_StageResult>();
				Items(result, "DecoSprite", 2);
				Items(result, "BattleDataInfos", 4);   // 1..3: the team's battle data under each creature
				result.LobbyButton.name = "HomeButton";   // the four buttons call ClickListener with themselves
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
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>An array field of a prefab part: that many child objects carrying its element type.</summary>
	static void Items(Component owner, string field, int count)
	{
		FieldInfo f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type type = f.FieldType.GetElementType();
		Array items = Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			GameObject item = Child(owner.gameObject, field + i, type == typeof(GameObject) ? new Type[0] : new[] { type });
			items.SetValue(type == typeof(GameObject) ? (object)item : item.GetComponent(type), i);
		}
		f.SetValue(owner, items);
	}

	/// <summary>Components that the prefab at this path carries besides the one its name gives.</summary>
	static void Part(string prefabPath, params Type[] types)
	{
		string name = prefabPath.Substring(prefabPath.LastIndexOf('/') + 1);
		Type[] known;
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
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--server": Environment.SetEnvironmentVariable("GAME_SERVER_URL", args[i + 1]); break;
				case "--data": EngineHost.ResourcesPath = args[i + 1]; break;
				case "--save": EngineHost.PersistentDataPath = args[i + 1]; break;
			}
		}
		Directory.CreateDirectory(EngineHost.PersistentDataPath);
		SetUpHost();
		UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
		EngineHost.Run(3f);
		string line;
		while ((line = Console.ReadLine()) != null && !EngineHost.QuitRequested)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Console.Write(Do(line)); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e)); }
		}
		return 0;
	}

	/// <summary>One line of the player's input; returns what it prints.</summary>
	public static string Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		switch (words[0])
		{
			case "click": UICamera.Notify(Find(words[1]), "OnClick", null); break;
			case "type": Find(words[1]).GetComponentInChildren<UIInput>().value = words.Length > 2 ? words[2] : ""; break;
			case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
			case "wait": EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "screen": output = Screen(); break;
			default: throw new ArgumentException("unknown command " + words[0]);
		}
		if (words[0] != "wait" && words[0] != "screen") EngineHost.Run(1f);
		return output;
	}

	/// <summary>The active GameObject whose path ends with the given names (the last of them, or the n-th with "#n").</summary>
	public static GameObject Find(string path)
	{
		int hash = path.IndexOf('#'), nth = hash < 0 ? 0 : int.Parse(path.Substring(hash + 1));
		if (hash >= 0) path = path.Substring(0, hash);
		List<GameObject> all = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>())
			.Select(t => t.gameObject).Where(g => ("/" + PathOf(g)).EndsWith("/" + path)).ToList();
		GameObject found = nth > 0 ? all.ElementAtOrDefault(nth - 1) : all.LastOrDefault();
		if (found == null) throw new ArgumentException("nothing active at " + path);
		return found;
	}

	static string PathOf(GameObject go)
	{
		string name = go.name.Replace("(Clone)", "");
		return go.transform.parent == null ? name : PathOf(go.transform.parent.gameObject) + "/" + name;
	}

	static void Call(string target, string argument)
	{
		int dot = target.LastIndexOf('.');
		Type type = typeof(Scene).Assembly.GetType(target.Substring(0, dot), true);
		MethodInfo method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		object instance = method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type);
		if (!method.IsStatic && instance == null) throw new ArgumentException("no active " + type.Name);
		ParameterInfo[] ps = method.GetParameters();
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
		if (Scene.FocusScene != null) shown.Add(Scene.FocusScene);
		else shown.AddRange(UnityEngine.Object.FindObjectsOfType<Intro_Animation>());
		shown.AddRange(UnityEngine.Object.FindObjectsOfType<Common_Popup>().Where(p => p.gameObject.activeInHierarchy));
		foreach (MonoBehaviour part in shown)
		{
			text.AppendLine(part is Common_Popup ? "popup: " + part.GetType().Name : "[" + part.GetType().Name + "]");
			foreach (UILabel label in part.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) text.AppendLine("  " + label.name + ": " + label.text);
			foreach (BtnCheck check in part.GetComponentsInChildren<BtnCheck>()) text.AppendLine("  " + check.name + ": " + (check.IsEnable ? "on" : "off"));   // a check button shows its state
		}
		return text.ToString();
	}
}
