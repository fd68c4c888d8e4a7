/*
 * Shows a touch-blocking loading popup that holds one tip prefab as its child, picked by index or
 * at random. StartSceneLoad loads that prefab from Resources and keeps the instance in TargetObj.
 * onClickExit destroys that instance when the popup closes.
 */
using System;
using UnityEngine;

public class Popup_SceneLoading : PopupInstance<Popup_SceneLoading>
{
	/// <summary>
	/// Only the first four indices are named; the cases past GIANT_MINIMI_SUMMON are written as
	/// offsets from its value 3, so the switch runs over plain integers 0 to 15.
	/// </summary>
	private enum ENUM_LOADING_TYPE { CREATURE = 0, CREATURE_SKILL, GIANT_MINIMI, GIANT_MINIMI_SUMMON }

	private GameObject TargetObj;

	/// <summary>
	/// Sets the static popup options read by the PopupInstance base before any instance exists: the
	/// prefab path, with _IsBg and _IsBgExit off and _IsPreventTouch on.
	/// </summary>
	static Popup_SceneLoading ()
	{
		_PopupName = "Prefabs/UI/Popup/Popup_SceneLoading/Popup_SceneLoading";
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
	}

	#region OverrideFunction
	protected override void UIUpdate()
	{
		base.UIUpdate();
		IsEnableExit = false;
		HideUI();
	}

	/// <summary>
	/// A negative LoadingIndex, the default, picks at random; any other value is used as is. Index
	/// 100 gives the gate defence tip, and any value no case matches, such as 16 or 50, falls to
	/// the creature tip.
	/// </summary>
	public void StartSceneLoad(int LoadingIndex = -1)
	{
		// Random.Range with int bounds excludes the upper bound, so the roll is 0 to 15 (3 + 13 =
		// 16) and always lands on one of the sixteen numbered cases, never case 100 or the
		// default.
		int Index = LoadingIndex >= 0 ? LoadingIndex : UnityEngine.Random.Range(0, (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 13);
		switch(Index)
		{
		case (int)ENUM_LOADING_TYPE.CREATURE :
			// Each branch loads its prefab by path, instantiates it under this popup with
			// NGUITools.AddChild and stores it in TargetObj for onClickExit to destroy.
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingAttribute") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.CREATURE_SKILL :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingSoul") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingDayEvent") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingUpgradeCreature") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 1 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingGiantMini") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 2 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingGiantMiniSummon") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 3 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingSkill") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 4 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingChainPassive") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 5 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingLegend") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 6 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingSkillRange") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 7 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingStageClear") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 8 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingSquad") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 9 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingUpgradeCreatureTip") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 10 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingGiantBattle") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 11 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingAreaChain") as GameObject);
			break;
		case (int)ENUM_LOADING_TYPE.GIANT_MINIMI_SUMMON + 12 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingLimitBreak") as GameObject);
			break;
		// Reached only when a caller passes 100 explicitly.
		case 100 :
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingGateDefence") as GameObject);
			break;
		default :
			// Fallback for explicit indices outside 0 to 15 other than 100.
			TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingCreature") as GameObject);
			break;
		}
	}

	/// <summary>
	/// Runs the base exit handling, then removes the tip instance created by StartSceneLoad and
	/// clears the reference.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();
		Destroy(TargetObj);
		TargetObj = null;
	}

	#endregion
}
