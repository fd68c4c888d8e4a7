/*
 * Shows one rumble battle opponent with nickname, points and the battle power of their creature
 * list. It also shows a victory reward count that is multiplied while the HOT_TIME event is
 * active. The cell registers for that event in onUse and unregisters in onNotUse. CallEvent flips
 * IsHotEvent and reassigns RewardCount to itself, so the label is recomputed from the stored base
 * value.
 */
using UnityEngine;

public class Cell_RumbleBattleTarget : Common_Init, UserEventInterface{
	public UILabel NickLabel;
	public UILabel RankLabel;
	public UILabel BattlePointLabel;
	public UILabel VictoryRewardLabel;
	GameObject RewardObj;
	public UIButton BattleBtn;
	CommonPrice BattleStaminaPrice;

	User _TargetUser;
	public User TargetUser {
		get {
			return _TargetUser;
		}

		set {
			_TargetUser = value;

			if (_TargetUser != null) {
				NickLabel.text = TargetUser.NickName;
				RankLabel.text = CommonNew.StrBuilder.AppendFormat ("{0}pt", TargetUser.RoyalRumbleData.Point).ToString ();
				BattlePointLabel.text = UserBag.getBattlePointCreatureList (TargetUser.Bag.CreatureList).ToString ();
			}
		}
	}

	int _RewardCount;
	public int RewardCount {
		get {
			return _RewardCount;
		}

		set {
			_RewardCount = value;

			// The multiplier is applied to a local copy, so _RewardCount stays the base value:
			// base 10 with a hot value of 2 shows 20, and turning the event off shows 10 again.
			int RewardCount = _RewardCount;
			if (IsHotEvent) {
				UserEvent HotEvent = new UserEvent (SingleInstance<ClientDataManager>.Instance.getEventData ("HOT_TIME"));
				RewardCount *= HotEvent.EventData ["hot"].AsInt;
			}
			VictoryRewardLabel.text = RewardCount.ToString ();

			NGUIManager.WidgetsSort (RewardObj, 3, UIWidget.Pivot.Center);
		}
	}

	public CommonPrice Stamina {
		get {
			return BattleStaminaPrice;
		}
	}

	
	protected override void onInit(){
		base.onInit();
		
		BattleStaminaPrice = GetComponentInChildren<CommonPrice> ();
		RewardObj = VictoryRewardLabel.cachedTransform.parent.gameObject;
	}
	
	protected override void onUse(){
		base.onUse();
		MonoSingleInstance<UserEventManager>.Instance.AddEventObj ("HOT_TIME", this);
	}
	
	protected override void onNotUse(){
		base.onNotUse();
		UserEventManager.RemoveEventObj ("HOT_TIME", this);
	}


	bool IsHotEvent;
	public void CallEvent(bool data){
		if (data) {
			if(!IsHotEvent){
				IsHotEvent = true;
				RewardCount = RewardCount;
			}
		} else {
			if(IsHotEvent){
				IsHotEvent = false;
				RewardCount = RewardCount;
			}
		}
	}
}
