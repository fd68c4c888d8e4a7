/*
 * Fills one row of the stage champion ranking. Assigning StageChampionUser writes the rank,
 * decorations and time, then passes the ranked user to TargetUser. TargetUser shows that user's
 * first creatures in the three squad cells built once in onInit and writes the nickname. Clicking
 * a filled squad cell opens that creature's book popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Cell_StageChampionRank : Common_Init
{
	public GameObject RankParentObj;
	public UISprite[] RankDecoSprites;
	public UILabel RankLabel;
	public UILabel NickLabel;
	public UILabel TimeLabel;
	
	public UIGrid SquadParentGrid;
	
	List<Cell_ItemDefaultInfo> SquadCellList;
	
	User _TargetUser;
	Popup_StageChampionRank.ChampionRankUser _StageChampionUser;
	public Popup_StageChampionRank.ChampionRankUser StageChampionUser {
		get {return _StageChampionUser;}
		set {
			_StageChampionUser = value;
			
			if(StageChampionUser != null) {
				TargetUser = StageChampionUser.TargetUser;
				RankLabel.text = StageChampionUser.Rank.ToString();
				
				for(int i = 0; i < RankDecoSprites.Length; i++) {
					// Decorations show only for ranks below 4: rank 3 shows them and rank 4 hides
					// them.
					RankDecoSprites[i].cachedGameObject.SetActive(StageChampionUser.Rank < 4);
				}
				
				NGUIManager.WidgetsSort(RankParentObj, 3f, UIWidget.Pivot.Center);
				
				TimeSpan ts = TimeSpan.FromSeconds(StageChampionUser.Time);
				// Hours are not wrapped at 24, so 90061 seconds gives 25 total hours and the label
				// reads 25:01:01.
				TimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}", (int)ts.TotalHours, ts.Minutes.ToString("00"), ts.Seconds.ToString("00")).ToString();
			}
		}
	}
	
	User TargetUser {
		get {return _TargetUser;}
		set {
			_TargetUser = value;
			
			if(TargetUser != null) {
				
				List<Ability> CreatureInfo = TargetUser.Bag.CreatureList;
				
				// Cells past the user's creature count are hidden, and creatures past the third
				// are not shown.
				for(int i = 0; i < SquadCellList.Count; i++) {
					if(CreatureInfo.Count > i) {
						SquadCellList[i].cachedGameObject.SetActive(true);
						SquadCellList[i].UserObj = CreatureInfo[i];
					} else {
						SquadCellList[i].cachedGameObject.SetActive(false);
					}
				}
				SquadParentGrid.Reposition();
			}
			NickLabel.text = TargetUser.NickName;
		}
	}
	
	protected override void onInit()
	{
		base.onInit();
		
		SquadCellList = new List<Cell_ItemDefaultInfo>();
		GameObject Prefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		// Builds exactly three squad cells scaled to 70%. Each cell passes itself to
		// onClickCreature, so the handler knows which slot was clicked.
		for(int i = 0; i < 3; i++) {
			Cell_ItemDefaultInfo cell = NGUITools.AddChild(SquadParentGrid.cachedGameObject, Prefab).GetComponent<Cell_ItemDefaultInfo>();
			cell.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			SquadCellList.Add (cell);
			
			EventDelegate cellEvent = new EventDelegate();
			cellEvent.Set(this, "onClickCreature");
			cellEvent.parameters[0].value = cell;
			cell.Button.onClick.Add(cellEvent);
			cell.ButtonActive(true);
		}
	}
	
	void onClickCreature(Cell_ItemDefaultInfo cell)
	{
		Ability creature = cell.UserObj as Ability;
		// An empty cell, or one holding something other than an Ability, does nothing.
		if(creature == null) {
			return;
		}
		
		PopupInstance<Popup_CreatureBook>.Show().setPopup(creature, null, false);
		
	}
}
