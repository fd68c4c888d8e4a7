/*
 * Runs a stack of UI scenes on top of one Unity scene. Scene prefabs are placed under the first
 * UIRoot, stored by name in SceneDic and kept in SceneList as a back stack, and only one scene has
 * focus at a time. ShowScene starts a coroutine that shows the new scene and then, one frame
 * later, exits the old one; the old scene is kept for a push and destroyed otherwise. PopScene
 * goes back down the stack, and LogOut or ClearAllScene reset the shared static state. onInit must
 * run first because it creates the collections the static methods use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Scene : Common_Init 
{
	public static string RootName = "root";
	private static SceneParent _FocusScene = null;
	/// <summary>
	/// Maps a scene name to its live instance; a name is only instantiated again when it is missing
	/// here or is the focused scene.
	/// </summary>
	private static Dictionary<string, SceneParent> SceneDic = null;
	private static Dictionary<string, string> ScenePrefabDic = null;
	/// <summary>
	/// Back stack, with the last element on top; PopScene removes the top and refocuses the element
	/// below it.
	/// </summary>
	private static List<SceneParent> SceneList = null;
	public static bool _IsLogin = false;
	private static string _BattleSceneName = "PlayGameScene";

	public static bool IsLogin
	{
		get{return _IsLogin;}
	}

	public static SceneParent FocusScene
	{
		get{return _FocusScene;}
	}

	public static string BattleSceneName
	{
		get{return _BattleSceneName;}
	}

	public static string FocusSceneName
	{
		get
		{
			if(FocusScene != null)
				return FocusScene.SceneName;

			return RootName;
		}
	}

	protected override void onInit()
	{
		base.onInit();

		if(SceneDic == null)
			SceneDic = new Dictionary<string, SceneParent>();

		if(ScenePrefabDic == null)
		{
			ScenePrefabDic = new Dictionary<string, string>();
			ScenePrefabDic.Add("LobbyScene", 		"Prefabs/UI/Scene/LobbyScene/LobbyScene");
			ScenePrefabDic.Add("WorldMapScene", 	"Prefabs/UI/Scene/WorldMapScene/WorldMapScene");
			ScenePrefabDic.Add("PlayGameScene", 	"Prefabs/PlayGame/PlayGameScene");
			ScenePrefabDic.Add("FriendLobbyScene", 	"Prefabs/UI/Scene/FriendLobbyScene/FriendLobbyScene");
			ScenePrefabDic.Add("GuildLobbyScene", 	"Prefabs/UI/Scene/GuildLobbyScene/GuildLobbyScene");

		}

		if(SceneList == null)
			SceneList = new List<SceneParent>();
	}

	protected override void onStart()
	{
		base.onStart();

		if(MonoSingleInstance<ScenarioManager>.Instance.CheckTutorialStart() == false)
			ShowScene("LobbyScene", false);
	}

	public static void ShowScene(string Name, bool IsPush, bool IsSceneLoding = false, int SceneLoadingIndex = -1)
	{
		if(IsSceneLoding)
			StaticCoroutine.Instance.StartCoroutine(SceneLoadingRoutine(Name, IsPush, SceneLoadingIndex));
		else
			StaticCoroutine.Instance.StartCoroutine(SceneLoadRountine(Name, IsPush));
	}
	
	private static IEnumerator SceneLoadRountine(string Name, bool IsPush)
	{
		string RemoveSceneName = FocusSceneName;
		SceneParent RemoveScene = FocusScene;
	
		SingleInstance<SpineManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();

		// The new scene is pushed and focused, then kept inactive until the old scene has exited
		// on the next frame.
		ShowFocusScene(Name, true);
		if(RemoveScene != null)
			FocusScene.cachedGameObject.SetActive(false);

		yield return null;

		// For a non-push switch the old scene is destroyed and unregistered; for a push it is only
		// exited and hidden, so PopScene can return to it.
		RemoveFocusScene(RemoveScene, !IsPush);
		if(RemoveScene != null)
			FocusScene.cachedGameObject.SetActive(true);

		yield return null;
		MonoSingleInstance<AssetBundleManager>.Instance.BundleUnloadAll();
	}

	private static IEnumerator SceneLoadingRoutine(string Name, bool IsPush, int SceneLoadingIndex)
	{
		SingleInstance<SpineManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();

		PopupInstance<Popup_SceneLoading>.Show().StartSceneLoad(SceneLoadingIndex);

		int Count = 0;
		// After the loading popup is shown, this waits a fixed five frames before polling
		// AssetBundleManager.IsAsyncing.
		while(Count < 5)
		{
			++Count;
			yield return null;
		}

		while(MonoSingleInstance<AssetBundleManager>.Instance.IsAsyncing)
			yield return null;

		string RemoveSceneName = FocusSceneName;
		SceneParent RemoveScene = null;
		// FocusSceneName returns RootName when nothing has focus, so no scene is removed in that
		// case.
		if(RemoveSceneName.CompareTo(RootName) != 0)
			RemoveScene = SceneDic[RemoveSceneName];

		ShowFocusScene(Name, true);
		yield return null;

		PopupInstance<Popup_SceneLoading>.Hide(RemoveSceneName);
		if(RemoveScene != null)
			RemoveFocusScene(RemoveScene, !IsPush);
		
		yield return null;
		MonoSingleInstance<AssetBundleManager>.Instance.BundleUnloadAll();
	}

	public static void PopScene()
	{
		SingleInstance<SpineManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();

		// Needs at least one scene in SceneList. For example, with [Lobby, WorldMap], WorldMap is
		// destroyed and Lobby is refocused without being added again.
		RemoveFocusScene(SceneList[SceneList.Count - 1], true);

		if(SceneList.Count > 0)
			ShowFocusScene(SceneList[SceneList.Count - 1].SceneName, false);
	}

	public static void ClearAllScene()
	{
		// Iterates backwards because RemoveFocusScene removes entries from SceneList during the
		// loop.
		for(int i = SceneList.Count - 1; i >= 0; --i)
			RemoveFocusScene(SceneList[i], true);

		SceneDic.Clear();
		SceneList.Clear();

		_FocusScene = null;
	}

	private static void ShowFocusScene(string SceneName, bool IsStackAdd)
	{
		// A fresh instance is created when the name is unknown or matches the focused scene, so
		// showing the current scene again rebuilds it.
		if(SceneDic.ContainsKey(SceneName) == false || FocusScene.SceneName == SceneName)
		{
			GameObject ScenePrefab = Resources.Load(ScenePrefabDic[SceneName]) as GameObject;
			SceneParent CreateScene = NGUITools.AddChild(UIRoot.list[0].cachedGameObject, ScenePrefab).GetComponent<SceneParent>();
			CreateScene.SceneName = SceneName;

			// The replaced instance is unregistered here but not destroyed; callers that pass it
			// to RemoveFocusScene are the ones that exit it.
			if(SceneDic.ContainsKey(SceneName))
			{
				SceneDic.Remove(SceneName);
				SceneList.Remove(FocusScene);
			}

			SceneDic.Add(SceneName, CreateScene);
		}

		_FocusScene = SceneDic[SceneName];

		FocusScene.cachedGameObject.SetActive(true);
		FocusScene.ShowScene();

		// PopScene passes false because the refocused scene is already in the list.
		if(IsStackAdd)
			SceneList.Add(FocusScene);
	}

	private static void RemoveFocusScene(SceneParent TargetScene, bool IsDestroy)
	{
		if(TargetScene != null)
		{
			TargetScene.ExitScene(IsDestroy);

			if(IsDestroy)
			{
				// The identity check stops a replaced, older instance from unregistering the new
				// instance that now uses the same name.
				if(SceneDic.ContainsKey(TargetScene.SceneName) && SceneDic[TargetScene.SceneName] == TargetScene)
					SceneDic.Remove(TargetScene.SceneName);

				SceneList.Remove(TargetScene);
			}
			else
				TargetScene.cachedGameObject.SetActive(false);
		}
	}

	public static void LogIn()
	{
		_IsLogin = true;
		UnityEngine.Application.LoadLevel("GameScene");
	}

	public static void LogOut(bool IsTokenDelete = true)
	{
		_IsLogin = false;

		SingleInstance<DBManager>.Instance.logOut(IsTokenDelete);
		
		// Platform sign-out and the LoginType reset happen only when the token is deleted.
		if(IsTokenDelete)
		{
			switch(SingleInstance<GameManager>.Instance.LoginType)
			{
				case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
				case GameManager.ENUM_LOGIN_PLATFORM.IOS:
					PLServiceManager.GamePlatformInstance.signOut();
					break;
				case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
					PLServiceManager.FacebookInstance.signOut();
					break;
			}

			SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.NONE;
		}

		// These collections may still be null if LogOut runs before any onInit.
		if(SceneDic != null)
			SceneDic.Clear();

		if(SceneList != null)
			SceneList.Clear();

		UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
	}

	public static bool onClickBackKey()
	{
		// Returns true only when the focused scene reports that it handled the back key.
		if(FocusScene != null)
			if(FocusScene.onClickBackKey())
				return true;

		return false;
	}
}
