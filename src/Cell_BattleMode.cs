/*
 * A scroll cell for one battle mode. Assigning Mode keeps the BattleMode cast, resets the title
 * and detail labels, and slides them in from the left with a per-mode delay. It then refreshes the
 * new-mode badge and the enabled state. Only GIANT and GATE_DEFENCE get any handling: for any
 * other type the content counts as disabled and no badge shows.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;

public class Cell_BattleMode : Cell_Mode {
	
	BattleMode _UserBattleMode = null;
	public BattleMode UserBattleMode {
		get {
			return _UserBattleMode;
		}
	}

	public UISprite NewIcon = null;

	/// <summary>
	/// Each mode is unlocked by its own tutorial content step; a null mode or any other type
	/// returns false.
	/// </summary>
	protected override bool IsEnableContent {
		get {
			
			if(this.UserBattleMode != null) { 
				switch(this.UserBattleMode.ModeType) {
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT:
					return SingleInstance<TutorialManager>.Instance.IsAbleContent((int)GameManager.ENUM_CONTENTS_STEP.MAIN_MODE_GIANT);
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
					return SingleInstance<TutorialManager>.Instance.IsAbleContent((int)GameManager.ENUM_CONTENTS_STEP.MAIN_MODE_GATE);
				}
			}
			
			return false;
		}
	}
	
	public override CommonMode Mode {
		get {
			return base.Mode;
		}
		set {
			base.Mode = value;
			
			// Null when the assigned mode is not a BattleMode; in that case the labels are neither
			// reset nor animated.
			_UserBattleMode = Mode as BattleMode;
			
			if(this.UserBattleMode != null) { 
				
				// Must run before cellAnimation, which takes the labels' current positions as
				// slide targets. A reused cell caught mid-slide would otherwise capture an offset
				// position as its target.
				initWiget();
				
				switch(this.UserBattleMode.ModeType) {
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT:
					
					break;
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
					break;
				}
				
				cellAnimation();
			}

			UpdateNewIcon();
			UpdateContentEnable();
		}
	}
	
	protected override void onEnter() {
		base.onEnter ();
		
		UpdateNewIcon();
	}
	
	void UpdateNewIcon() {
		
		bool isActiveNew = false;
		if(this.UserBattleMode != null) {
			switch(this.UserBattleMode.ModeType) {
			case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT:
				
				// Only GIANT reads a new flag, taken from the player's giant battle data.
				isActiveNew = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.IsNewGiant;
				
				break;
			}
		}
		
		NewIcon.cachedGameObject.SetActive(isActiveNew);
	}
	
	void initWiget() {
		
		ModeTitle.cachedTransform.localPosition = new Vector3(-649, 20 , 0);
		ModeDetail.cachedTransform.localPosition = new Vector3(-649, -90 , 0);
		
		iTween.Stop(ModeTitle.cachedGameObject);
		iTween.Stop(ModeDetail.cachedGameObject);
		
	}
	
	void cellAnimation() {
		
		float BaseDelay = 0.15f;
		float OffsetDelay = 0.05f;
		float AnimTime = 0.7f;

		int Index = 0 ;

		switch(this.UserBattleMode.ModeType) {
		case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT:
			
			Index = 0;
			break;
		case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
			
			Index = 1;
			break;
			
		}

		
		Hashtable ht = new Hashtable ();
		ht.Add ("looptype", iTween.LoopType.none);
		ht.Add ("islocal", true);
		
		Hashtable htTitle = (Hashtable)ht.Clone();
		Hashtable htDetail = (Hashtable)ht.Clone();
		
		Vector3 posTitle = ModeTitle.cachedTransform.localPosition;
		Vector3 posDetail = ModeDetail.cachedTransform.localPosition;

		Debug.Log(posTitle);
		// Each label starts its own width plus 100 to the left of its target.
		ModeTitle.cachedTransform.localPosition += new Vector3(-ModeTitle.width - 100 , 0 ,0);
		ModeDetail.cachedTransform.localPosition += new Vector3(-ModeDetail.width - 100 , 0 ,0);
		
		Debug.Log(ModeTitle.cachedTransform.localPosition);
		
		
		htTitle.Add ("easetype", iTween.EaseType.easeOutSine);
		htTitle.Add ("time" , AnimTime);
		htTitle.Add ("position" , posTitle);
		
		htDetail.Add ("easetype", iTween.EaseType.easeOutSine);
		htDetail.Add ("time" , AnimTime);
		htDetail.Add ("position" , posDetail);
		
		// Delays stagger by mode. GIANT (Index 0) gives title 0 s and detail 0.2 s; GATE_DEFENCE
		// (Index 1) gives 0.15 s and 0.35 s. Both slides last 0.7 s.
		htTitle.Add ("delay" , BaseDelay * Index);
		htDetail.Add ("delay" , (BaseDelay * Index) + 0.2f );
		
		iTween.MoveTo(ModeTitle.cachedGameObject , htTitle);
		iTween.MoveTo(ModeDetail.cachedGameObject , htDetail);
		
		
		
		
	}

}
