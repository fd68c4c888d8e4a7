/*
 * Drives one area on the world map. On init it loads the area's Spine animation, builds two
 * rare-creature cells, wires the clicks and creates a Dungeon for AreaNo. WorldMapObj then calls
 * setArea with the highest stage number the player has. setArea decides whether the area is locked
 * and fills the labels, level badge, new-area marker and rare-drop info. Clicking an open area
 * either goes to the lobby (area 0) or sets up Popup_StageInfo, waits until it can show, then asks
 * WorldMapObj to zoom in; the zoom callbacks feed the popup. Clicking a locked area shows a
 * message instead.
 */
using UnityEngine;
using System.Collections;

public class WorldMapMapObj: Common_Init {

	public UIWidget MapWidget;
	public int AreaNo;
	public UISprite LockSprite;
	public UISprite ActBg;
	public UISprite NameBg;
	public UILabel ActLabel;
	public UILabel NameLabel;

	public UISprite LevelOpenBg;
	public UILabel LevelLabel;

	public UILabel DropPercentLabel;
	public GameObject RareDropBg;
	public GameObject NewAreaBg;

	/// <summary>
	/// Exist only when RareDropBg is set. setAreaOpen writes their UserObj, and onClickRare reads
	/// it back as an Ability.
	/// </summary>
	private Cell_ItemDefaultInfo FixedRareCreatureCell;
	private Cell_ItemDefaultInfo RandRareCreatureCell;
	/// <summary>
	/// Filled from StageRareDic in setAreaOpen and passed to the rare popup; it stays 0 until an
	/// open area with rare data is set.
	/// </summary>
	private float DropPercent;
	private BoxCollider collider;
	private UIButton button;
	private SkeletonAnimation MapSpine;

	/// <summary>
	/// Created at the end of onInit from AreaNo, and read by every later method, so onInit must run
	/// before setArea or any click.
	/// </summary>
	private Dungeon _UserDungeon;

	protected override void onInit ()
	{
		base.onInit ();
		collider = MapWidget.GetComponent<BoxCollider>();
		button = MapWidget.GetComponent<UIButton>();
		// Lets a drag that starts on the area button still scroll the map.
		MapWidget.cachedGameObject.AddComponent<UIDragScrollView>();

		MapSpine = GetComponent<SkeletonAnimation>();

		string BundleName = "WorldMapSceneData";
		// The same name is used for the asset and the skeleton, e.g. AreaNo 3 gives
		// UI_WorldMap_Area3_Spine.
		string SpineName = CommonNew.StrBuilder.AppendFormat( "UI_WorldMap_Area{0}_Spine", AreaNo ).ToString();
		SingleInstance<SpineManager>.Instance.ChangeSpine( MapSpine, SpineName, BundleName, SpineName, null );

		if( RareDropBg != null )
		{
			GameObject prefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			// Two cells: index 0 becomes the fixed rare cell at the left (-40,-50), index 1 the
			// random one at the right (40,-50), both at 70% scale.
			for( int i = 0; i < 2; i++ )
			{
				GameObject addGameObject = NGUITools.AddChild( RareDropBg, prefab );
				Cell_ItemDefaultInfo RareCreatureCell = addGameObject.GetComponent<Cell_ItemDefaultInfo>();
				RareCreatureCell.IsCreatureDetailInfo = false;
				RareCreatureCell.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				switch( i )
				{
				case 0:
					FixedRareCreatureCell = RareCreatureCell;
					FixedRareCreatureCell.cachedTransform.localPosition = new Vector3(-40.0f, -50.0f, 0f);
					break;
				case 1:
					RandRareCreatureCell = RareCreatureCell;
					RandRareCreatureCell.cachedTransform.localPosition = new Vector3(40.0f, -50.0f, 0f);
					break;
				}
				RareCreatureCell.ButtonActive( true );
				RareCreatureCell.cachedGameObject.AddComponent<UIDragScrollView>();
				// Each cell's click calls onClickRare with that cell as its argument, so one
				// handler serves both cells.
				EventDelegate ed = new EventDelegate();
				ed.Set(this, "onClickRare");
				ed.parameters[0].value = RareCreatureCell;
				RareCreatureCell.Button.onClick.Add(ed);
			}
		}

		EventDelegate ed_button = new EventDelegate();
		ed_button.Set(this, "onClickArea");
		button.onClick.Add(ed_button);
		_UserDungeon = new Dungeon(AreaNo);
	}

	void onClickRare( Cell_ItemDefaultInfo cell )
	{
		Popup_CreatureRare popup = PopupInstance<Popup_CreatureRare>.Show();
		Ability rareMonsterCreature = cell.UserObj as Ability;
		popup.setPopup( rareMonsterCreature, _UserDungeon.DungeonName, DropPercent );
	}

	public void setArea( int OpenDungeonNo )
	{
		// The lobby (area 0) skips the stage-data check; other areas need stage data and an open
		// Dungeon. When IsOpen is true for AreaNo > 0, StageData holds AreaNo, so the indexing
		// below is safe.
		bool IsOpen = ((AreaNo == 0 || AccountManager.Instance.Player.StageData.ContainsKey(AreaNo)) && _UserDungeon != null && _UserDungeon.IsOpen);
		setAreaOpen( IsOpen );
		
		if( AreaNo > 0 )
		{
			// The level badge text comes from the key StageInfoLevel plus the stored level, e.g.
			// level 2 reads StageInfoLevel2. The badge width is the label width plus 80.
			if( IsOpen && (Stage.IsStageLevelOpen(AreaNo, (int)DUNGEON_LEVEL.HARD) || Stage.IsStageLevelOpen(AreaNo, (int)DUNGEON_LEVEL.VERYHARD)) )
			{
				LevelOpenBg.cachedGameObject.SetActive(true);
				
				//difficult level
				string DungeonLevelKey = CommonNew.StrBuilder.AppendFormat("StageInfoLevel{0}", AccountManager.Instance.Player.StageData[AreaNo][(int)DUNGEON_DATA.LEVEL]).ToString();
				LevelLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageInfoLevelOpen"), SingleInstance<StringManager>.Instance.getString(DungeonLevelKey)).ToString();
				
				LevelOpenBg.width = LevelLabel.width + 80;
			}
			else
			{
				LevelOpenBg.cachedGameObject.SetActive(false);
			}
			// The marker shows only on the highest opened area while it is still at normal level
			// and not cleared. The && after IsOpen keeps the StageData lookups from running for
			// missing keys.
			if( NewAreaBg != null )
			{
				NewAreaBg.SetActive(IsOpen && OpenDungeonNo == AreaNo && AccountManager.Instance.Player.StageData[AreaNo][(int)DUNGEON_DATA.LEVEL] == (int)DUNGEON_LEVEL.NORMAL
				                    && AccountManager.Instance.Player.StageData[AreaNo][(int)DUNGEON_DATA.PLAY] < (int)DUNGEON_PLAY.CLEAR);
			}
			if( RareDropBg != null )
			{
				// Keeps the rare panel as setAreaOpen left it, but hides it while the new-area
				// marker is visible.
				RareDropBg.SetActive(RareDropBg.activeSelf && (NewAreaBg == null || !NewAreaBg.activeSelf));
			}
		}
		NameLabel.text = _UserDungeon.DungeonName;
		// Width is the label plus 40, but at least 160, e.g. a label of 150 gives 190 and a label
		// of 100 gives 160.
		NameBg.width = Mathf.Max(NameLabel.width + 40, 160);
	}

	void setAreaOpen( bool IsOpen )
	{
		if( IsOpen )
		{
			LockSprite.cachedGameObject.SetActive(false);

			// An open area loops "animation" in white; a locked one plays "animation2" once in
			// black.
			MapSpine.state.SetAnimation(0, "animation", true);
			MapSpine.SpineColor = Color.white;

			ActLabel.color = new Color(97.0f/255.0f, 18.0f/255.0f, 0.0f/255.0f);
			// Dungeon number 0 is shown as the lobby instead of an act.
			if(_UserDungeon.DungeonNo > 0)
			{
				ActBg.spriteName = "act_bg_on";
				ActLabel.text = CommonNew.StrBuilder.AppendFormat("Act.{0}", _UserDungeon.DungeonNo).ToString();
				NameLabel.text = _UserDungeon.DungeonName;

				string AreaKey = _UserDungeon.DungeonNo.ToString();
				// Rare info is keyed by the dungeon number as a string. DropPercent uses two
				// decimals, e.g. 3.5 shows as 3.50%.
				if( AccountManager.Instance.Player.StageRareDic.ContainsKey(AreaKey) )
				{
					RareDropBg.SetActive(true);
					StageRareMonster AreaRareInfo = AccountManager.Instance.Player.StageRareDic[AreaKey];
					DropPercent = AreaRareInfo.DropPercent;
					DropPercentLabel.text = CommonNew.StrBuilder.AppendFormat("{0}%", DropPercent.ToString("F2")).ToString();
					FixedRareCreatureCell.UserObj = AreaRareInfo.AreaFixedRareCreature;
					RandRareCreatureCell.UserObj = AreaRareInfo.AreaRandRareCreature;
				}
				else
				{
					RareDropBg.SetActive(false);
				}
			}
			else
			{
				ActLabel.text = "Lobby";
				ActBg.spriteName = "home_bg";
			}
		}
		else
		{
			LockSprite.cachedGameObject.SetActive(true);
			RareDropBg.SetActive(false);
			MapSpine.state.SetAnimation(0, "animation2", false);
			MapSpine.SpineColor = Color.black;
			ActBg.spriteName = "act_bg_off";
			ActLabel.color = new Color(30.0f/255.0f, 30.0f/255.0f, 30.0f/255.0f);
			ActLabel.text = CommonNew.StrBuilder.AppendFormat("Act.{0}", _UserDungeon.DungeonNo).ToString();
		}
	}

	void onClickArea()
	{
		// Open is judged by the lock sprite that setAreaOpen set, not by recomputing IsOpen.
		if( !LockSprite.cachedGameObject.activeSelf )
		{
			if(AreaNo == 0)
			{
				WorldMapObj.MapObj.Lobby();
			}
			else if( _UserDungeon != null )
			{
				// The stage popup is configured here but only shown by WaitRoutine once it reports
				// IsEnableShow.
				Popup_StageInfo StagePopup = PopupInstance<Popup_StageInfo>.Popup();

				// Level falls back to 0 when the player has no stage data for this dungeon.
				int DungeonLevel = 0;
				if( AccountManager.Instance.Player.StageData.ContainsKey(_UserDungeon.DungeonNo) )
				{
					DungeonLevel = AccountManager.Instance.Player.StageData[_UserDungeon.DungeonNo][(int)DUNGEON_DATA.LEVEL];
				}
				
				_UserDungeon.SelectLevel = DungeonLevel;
				StagePopup.UserDungeon = _UserDungeon;
				
				PopupInstance<Popup_StageInfo>.Popup().RequestChampionRank();
				StartCoroutine("WaitRoutine");
			}
		}
		else
		{
			// The message names the previous area, looked up by list index AreaNo-1. This relies
			// on InitWorldMapOpen having sorted the list so that index equals AreaNo.
			if( _UserDungeon.IsOpen )
			{
				string message = null;
				Color textColor = Color.white;
				// Areas above 2 use key StageInfoLevel1 in the Epichero colour; areas 1 and 2 use
				// StageInfoLevel0 in the Commonhero_Rare colour.
				if( AreaNo > 2 )
				{
					message = SingleInstance<StringManager>.Instance.getString("StageInfoLevel1");
					textColor = SingleInstance<GameManager>.Instance.getRarityLabelColor((int)CREATURE_GRADE.Epichero);
				}
				else
				{
					message = SingleInstance<StringManager>.Instance.getString("StageInfoLevel0");
					textColor = SingleInstance<GameManager>.Instance.getRarityLabelColor((int)CREATURE_GRADE.Commonhero_Rare);
				}

				Dungeon BeforeArea = WorldMapObj.MapObj.WorldMapMapList[AreaNo-1]._UserDungeon;

				PopupInstance<Popup_Message>.Show().setMessage( CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("WorldMapAreaClearMessage"), 
				                                                                                   AreaNo-1, 
				                                                                                   BeforeArea.DungeonName, 
				                                                                                   NGUIText.EncodeColor24(textColor), 
				                                                                                   message ).ToString());
			}
			else
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("WorldMapAreaNotOpen"));
			}
		}
	}

	IEnumerator WaitRoutine()
	{
		// Popup_Prevent stays up while polling each frame, and is hidden before the stage popup
		// appears.
		PopupInstance<Popup_Prevent>.Show();
		Popup_StageInfo info = PopupInstance<Popup_StageInfo>.Popup();
		while( !info.IsEnableShow )
		{
			yield return null;
		}
		PopupInstance<Popup_Prevent>.Hide();
		PopupInstance<Popup_StageInfo>.Show();
		// FocusMap calls onStageAlphaEvent on each tween step and onFinishMoveEvent at the end,
		// handing over the map's return callback.
		WorldMapObj.MapObj.FocusMap(MapWidget.cachedTransform.localPosition, onFinishMoveEvent, onStageAlphaEvent);
	}

	void onStageAlphaEvent(float value)
	{
		PopupInstance<Popup_StageInfo>.Popup().StartBgEvent( value );
	}
	
	void onFinishMoveEvent( System.Action ReturnCallback )
	{
		// The popup gets no return callback during the scenario tutorial; WorldMapObj resets the
		// focus itself in that case.
		if( !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn )
		{
			PopupInstance<Popup_StageInfo>.Popup().ExitAnimationCallback = ReturnCallback;
		}
		PopupInstance<Popup_StageInfo>.Popup().StartMoveEvent();
		return;
	}
}
