/*
 * Owns the scrolling world map and publishes itself as static MapObj for the areas and the scene.
 * On init it collects the WorldMapMapObj children of the scroll view, and on start it centres on
 * area 0. InitWorldMapOpen sorts the areas by AreaNo and refreshes each one with the player's
 * highest stage number. FocusMap slides and zooms toward a clicked area over 0.4 s, then gives the
 * caller a callback that reverses the motion and closes the stage popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapObj: SceneObj {

	/// <summary>
	/// Set in onInit, so it holds the last instance initialized.
	/// </summary>
	static private WorldMapObj _MapObj;
	static public WorldMapObj MapObj
	{get{ return _MapObj;}}
	
	public GameObject parent; 
	public UIScrollView MapScroll;
	public UIParent NaviParent;
	public UISprite MapBg;
	
	public List<WorldMapMapObj> WorldMapMapList;
	
	/// <summary>
	/// Shared by one focus tween and its return: the total offset, the scroll position to restore,
	/// the last tween value and the two callbacks.
	/// </summary>
	Vector3 MoveEventPos;
	Vector3 MoveReturnPos;
	float MoveGapTime;
	System.Action<System.Action> MoveEventFinishCallback;
	System.Action<float> _StageCallback;
	
	protected override void onInit ()
	{
		base.onInit ();
		
		_MapObj = this;
		WorldMapMapList = new List<WorldMapMapObj>();
		WorldMapMapObj[] WorldMapMapArray = MapScroll.GetComponentsInChildren<WorldMapMapObj>();
		for( int i = 0; i < WorldMapMapArray.Length; i++ )
		{
			WorldMapMapList.Add(WorldMapMapArray[i]);
		}
	}
	
	protected override void onStart ()
	{
		base.onStart ();
		AccountManager.Instance.Player.SelectedLastStage = null;
		InitFocusMap();
	}
	
	protected override void onEnter ()
	{
		base.onEnter ();
		
		ScenarioManager.Instance.CheckScenario(string.Empty, false);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
		
		if( !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn )
		{
			AccountManager.Instance.CallClearQuestList(null);
		}
	}

	public void InitWorldMapOpen()
	{
		Dictionary<int, List<int>>.Enumerator EnumData = AccountManager.Instance.Player.StageData.GetEnumerator();
		int OpendungeonNo = 0;
		while (EnumData.MoveNext())
		{
			// Highest stage key the player has; 0 when StageData is empty.
			OpendungeonNo = Mathf.Max(EnumData.Current.Key, OpendungeonNo);
		}
		
		// Sorting makes list index match AreaNo, which the locked-area message in WorldMapMapObj
		// depends on.
		WorldMapMapList.Sort
		(
			delegate (WorldMapMapObj x, WorldMapMapObj y)
			{
				return x.AreaNo.CompareTo(y.AreaNo);
			}
		);

		for(int i = 0; i < WorldMapMapList.Count; i++ )
		{
			WorldMapMapList[i].setArea( OpendungeonNo );
		}
	}

	void InitFocusMap()
	{
		WorldMapMapObj Area = null;
		for(int i = 0; i < WorldMapMapList.Count; i++ )
		{
			if(WorldMapMapList[i].AreaNo == 0)
			{
				Area = WorldMapMapList[i];
				break;
			}
		}
		
		if(Area != null)
		{
			// Scale is reset because the focus tween leaves the scroll view enlarged.
			MapScroll.cachedTransform.localScale = Vector3.one;
			// The area's position in scroll-view space is clamped to the map edges and negated, so
			// the panel moves that point to the centre. The clip offset is set opposite so the
			// visible region follows.
			Vector3 Pos = -getMapPos(MapScroll.cachedTransform.InverseTransformPoint(Area.cachedTransform.position));
			MapScroll.panel.cachedTransform.localPosition = Pos;
			Vector2 ClipOffset = MapScroll.panel.clipOffset;
			ClipOffset.x = -Pos.x;
			ClipOffset.y = -Pos.y;
			MapScroll.panel.clipOffset = ClipOffset;
		}
	}
	
	Vector3 getMapPos(Vector3 Pos)
	{
		int halfMapWidth = 0, halfMapHeight = 0;
		// Integer half of the extra map size beyond the screen, e.g. width 2000 on 1280 gives 360,
		// so x is clamped to [-360, 360].
		halfMapWidth = (MapBg.width - SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth) / 2;
		halfMapHeight = (MapBg.height - SingleInstance<PopupManager>.Instance.DefineScreenHeight) / 2;
		Pos.x = Mathf.Max(-halfMapWidth, Mathf.Min(halfMapWidth, Pos.x));
		Pos.y = Mathf.Max(-halfMapHeight, Mathf.Min(halfMapHeight, Pos.y));
		return Pos;
	}
	
	public void onClickTest()
	{
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.TEST_MODE, null, null, true, true);
	}

	#region // 월드맵 스크롤 이동 연출 구역
	public void FocusMap(Vector3 FocusPos, System.Action<System.Action> FinishCallback, System.Action<float> StageCallback)
	{
		// The offset is doubled to match the scale reaching 2 when the tween ends.
		MoveEventPos = -(FocusPos + MapScroll.cachedTransform.localPosition)*2;
		_StageCallback = StageCallback;
		MoveGapTime = 0;
		MoveEventFinishCallback = FinishCallback;
		MoveReturnPos = MapScroll.cachedTransform.localPosition;
		StartCoroutine(WaitForMoveEvent());
	}
	
	IEnumerator WaitForMoveEvent()
	{
		yield return null;
		yield return null;
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		
		Hashtable ValueTo = new Hashtable();
		ValueTo.Add("looptype", iTween.LoopType.none);
		ValueTo.Add("easetype", iTween.EaseType.easeInQuad);
		ValueTo.Add("time", 0.4f);
		ValueTo.Add("onupdatetarget", cachedGameObject);
		ValueTo.Add("onupdate", "onUpdateMoveEvent");
		ValueTo.Add("oncompletetarget", cachedGameObject);
		ValueTo.Add("oncomplete", "onCompleteMoveEvent");
		ValueTo.Add("from", 0f);
		ValueTo.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, ValueTo);
		
	}
	
	void onUpdateMoveEvent(float value)
	{
		// Moves only by the change since the last value, so the steps add up to MoveEventPos. For
		// example, values 0.3 then 0.7 move 0.3 and then 0.4 of it.
		Vector3 Pos = MoveEventPos * (value - MoveGapTime);
		_StageCallback(value);
		MoveGapTime = value;
		MapScroll.MoveRelative(Pos);
		MapScroll.cachedTransform.localScale = new Vector3(1+value,1+value,1+value);
	}
	
	void onCompleteMoveEvent()
	{
		// The caller receives MapReturnCallback and decides when the map zooms back.
		MoveEventFinishCallback(MapReturnCallback);
		
		if( SingleInstance<GameManager>.Instance.IsScenarioTutorialOn )
		{
			InitFocusMap();
		}
	}
	
	void MapReturnCallback()
	{
		// The return offset is measured from where the map actually is now. MoveGapTime starts at
		// 1 because the return tween runs from 1 to 0.
		MoveEventPos = MoveReturnPos - MapScroll.cachedTransform.localPosition;
		MoveGapTime = 1;
		StartCoroutine(WaitForReturnEvent());
	}

	IEnumerator WaitForReturnEvent()
	{
		PopupInstance<Popup_Prevent>.Show();
		yield return null;
		Hashtable ValueTo = new Hashtable();
		ValueTo.Add("looptype", iTween.LoopType.none);
		ValueTo.Add("easetype", iTween.EaseType.easeOutQuad);
		ValueTo.Add("time", 0.4f);
		ValueTo.Add("onupdatetarget", cachedGameObject);
		ValueTo.Add("onupdate", "onUpdateReturnEvent");
		ValueTo.Add("oncompletetarget", cachedGameObject);
		ValueTo.Add("oncomplete", "onCompleteReturnEvent");
		ValueTo.Add("from", 1f);
		ValueTo.Add("to", 0f);
		iTween.ValueTo(cachedGameObject, ValueTo);
	}
	
	void onUpdateReturnEvent(float value)
	{
		// The value falls, so MoveGapTime minus value is positive; the steps total MoveEventPos
		// and bring the scroll back to MoveReturnPos as the scale drops to 1.
		Vector3 Pos = MoveEventPos * (MoveGapTime - value);
		_StageCallback(value);
		MoveGapTime = value;
		MapScroll.MoveRelative(Pos);
		MapScroll.cachedTransform.localScale = new Vector3(1+value,1+value,1+value);
	}
	
	void onCompleteReturnEvent()
	{
		// Clears the callback set in onFinishMoveEvent, then hides the popup and the Popup_Prevent
		// shown in WaitForReturnEvent.
		PopupInstance<Popup_StageInfo>.Popup().ExitAnimationCallback = null;
		PopupInstance<Popup_StageInfo>.Hide();
		PopupInstance<Popup_Prevent>.Hide();
	}
	#endregion
	
	public void Lobby()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_btn_click");
		Scene.ShowScene("LobbyScene", false);
	}
}
