// The host's part of the game, which Unity does on a phone: it names what the scenes and the scene prefabs carry,
// loads IntroScene through the engine stand-in, runs the player loop, and is the player's finger, reading lines
// from standard input:
//   click <GameObject path>        a touch on a button (the path's last names are enough: "GuestLoginBtn")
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
		Part("MarkBg", typeof(UILabel));   // Cell_Quest: the mark's label
		Part("Cell_ItemGet", typeof(UISprite));   // Cell_ItemDefaultInfo's box sprite (BgSprite) on the root
		Part("WorldMapMapObj", typeof(SkeletonAnimation));
		Part("MapWidget", typeof(UIButton));
		Part("Cell_ItemDefault", typeof(Cell_ItemDefaultInfo), typeof(UISprite));
		Part("Cell_StageDropItem", typeof(UISprite));
		Part("Cell_StageClearReward", typeof(UISprite));
		Part("MapScroll", typeof(UIPanel));
		Part("BossMonsterCell", typeof(UISprite));
		Part("StageInfoBg", typeof(TweenPosition));
		Part("StageNameBg", typeof(UILabel));
		Part("StageListBg", typeof(TweenPosition), typeof(UltimateScroll));
		EngineHost.PrefabBuilt = prefab => {
			if (prefab.name == "GlobalNavigation") // one counter for each resource the navigation shows
				foreach (Item.ENUM_ITEM_BUY_TYPE type in new[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA })
				{
					UserResource resource = Child(prefab, type.ToString(), typeof(UserResource)).GetComponent<UserResource>();
					resource.ResourceType = type;
					resource._ResourceLabel = Child(resource.gameObject, type + "Label", typeof(UILabel)).GetComponent<UILabel>();
					resource._TimeLabel = Child(resource.gameObject, type + "TimeLabel", typeof(UILabel)).GetComponent<UILabel>();
				}
			if (prefab.name == "Popup_StageEnter") // the team's row, where the squad's cells go
				prefab.GetComponent<Popup_StageEnter>().CreatureTeamBg = new[] { Child(prefab, "CreatureTeamBg") };
			if (prefab.name == "WorldMapScene") // the map's areas under its scroll view: 0 the lobby, then Act 1 and 2
				for (int area = 0; area < 3; area++)
				{
					GameObject areaObj = NGUITools.AddChild(prefab.GetComponent<WorldMapObj>().MapScroll.gameObject, Resources.Load("WorldMapMapObj") as GameObject);
					areaObj.name = "Area" + area;
					areaObj.GetComponent<WorldMapMapObj>().AreaNo = area;
				}
			if (prefab.name == "Popup_Squad") // the squad's backgrounds (the creature list's scroll on one), the top tabs, the book's scroll
			{
				Popup_Squad squad = prefab.GetComponent<Popup_Squad>();
				Child(Child(squad.SquadObj, "Bg_CreatureList", typeof(UISprite)), "CreatureScroll", typeof(UltimateScroll));
				Child(squad.SquadObj, "Bg_Squad", typeof(UISprite));
				Child(squad.TopTabObj, "SquadTab", typeof(UIButton));
				Child(squad.TopTabObj, "CreatureBookTab", typeof(UIButton));
				Child(squad.BookCreatureListObj, "BookScroll", typeof(UltimateScroll));
			}
		};
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var child = new GameObject(name, components);
		child.transform.SetParent(parent.transform, false);
		return child;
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

	/// <summary>The active GameObject whose path ends with the given names.</summary>
	public static GameObject Find(string path)
	{
		GameObject found = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>())
			.Select(t => t.gameObject).LastOrDefault(g => ("/" + PathOf(g)).EndsWith("/" + path));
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
		MethodInfo method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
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
		}
		return text.ToString();
	}
}
