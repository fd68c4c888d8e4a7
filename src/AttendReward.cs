/*
 * Drives one day slot of an attendance reward grid. setAttendDay fills the day number, reward
 * icon, count and name, and marks every fifth day with its own color and effects. setAttend then
 * picks the claimed, claimable or locked look. The background choice reads the Day stored by
 * setAttendDay, so the two calls go in that order, and both depend on BgSprite, which onInit
 * fetches. AttendAnimation runs a chain of iTween steps, each naming the next by method name, and
 * the last step invokes the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using SimpleJSON;

public class AttendReward : Common_Init {

	public UILabel DayLabel = null;
	public UILabel CountLabel = null;
	public UISprite GetIcon = null;
	public UISprite RewardIcon = null;
	public UIButton Button = null;
	public GameObject FucusObj = null;
	public UILabel NameLabel = null;

	public GameObject Effect1 = null;
	public GameObject Effect2 = null;

	Action _callback = null;

	UISprite BgSprite = null;

	static string AlreadyBg = "Attend_list_bg1";
	static string NotBg = "daily_list_cover";
	static string NotBgSpecial = "Attend_list_bg3";


	Item _UserReward = null;
	int _Day = 0;



	public int Day {
		get {
			return _Day;
		}
	}

	/// <summary>
	/// Setting a non-null item redraws the icon, the "X amount" text and the name; setting null
	/// leaves the previous visuals as they were.
	/// </summary>
	Item UserReward {
		get {
			return _UserReward;
		}
		set {
			_UserReward = value;
			if(UserReward != null) {
				SingleInstance<GameManager>.Instance.setItemImage(RewardIcon , UserReward , true);
				CountLabel.text = CommonNew.StrBuilder.AppendFormat("X {0}" , UserReward.ItemAmount).ToString();
				NameLabel.text = UserReward.ItemName;
			}
		}
	}
	public void setAttendDay(Item AttendRewardItem , int Day) {
		_Day = Day;

		DayLabel.text = Day.ToString();
		// Every fifth day gets the first color and the effects below: day 10 qualifies because 10
		// % 5 == 0, while day 7 gets the second color.
		DayLabel.color = Day%5 == 0 ? new Color(1f,123/255f , 253/255f) : new Color(1f,192/255f,0);
		UserReward = AttendRewardItem;

		if(Day%5 == 0) {
			Effect1.SetActive(true);
			Effect2.SetActive(true);
		}

	}

	public void setAttend(ENUM_ATTEND_REWARD_TYPE RewardType) {

		bool isActive = false;

		// Only GET enables the button. ALREADY shows the claimed icon and the claimed background,
		// and NOT shows neither the focus object nor the icon.
		switch(RewardType) {
		case ENUM_ATTEND_REWARD_TYPE.ALREADY:
			FucusObj.SetActive(false);
			GetIcon.cachedGameObject.SetActive(true);
			BgSprite.spriteName = AlreadyBg;
			break;
		case ENUM_ATTEND_REWARD_TYPE.GET:
			isActive = true;
			FucusObj.SetActive(true);
			GetIcon.cachedGameObject.SetActive(false);
			BgSprite.spriteName = Day%5 == 0 ? NotBgSpecial : NotBg;
			break;
		case ENUM_ATTEND_REWARD_TYPE.NOT:
			FucusObj.SetActive(false);
			GetIcon.cachedGameObject.SetActive(false);
			BgSprite.spriteName = Day%5 == 0 ? NotBgSpecial : NotBg;
			break;
		}

		Button.normalSprite = BgSprite.spriteName;
		Button.enabled = isActive;
	}

	/// <summary>
	/// The button is disabled first, so clicks do not reach it during the animation. The claimed
	/// icon then shrinks from scale 7 to 1 over 0.3 s with an overshooting ease.
	/// </summary>
	public void AttendAnimation(Action callback) {

		_callback = callback;

		FucusObj.SetActive(false);
		Button.enabled = false;
		GetIcon.cachedGameObject.SetActive(true);
		GetIcon.alpha = 1;
		GetIcon.cachedTransform.localScale = new Vector3(7,7,7);

		Hashtable ht = new Hashtable ();
		ht.Add ("looptype", iTween.LoopType.none);
		ht.Add ("islocal", true);
		ht.Add ("easetype", iTween.EaseType.easeOutBack);

		ht.Add ("time" , 0.3f);
		ht.Add ("scale" , Vector3.one);
		// iTween invokes the completion method by name on this object, so renaming
		// AttendGetFinish, AttendPongFinish or AttendFinish breaks the chain.
		ht.Add ("oncompletetarget" , cachedGameObject);
		ht.Add ("oncomplete" , "AttendGetFinish");
		iTween.ScaleTo (GetIcon.cachedGameObject, ht);

	}

	/// <summary>
	/// Switches to the claimed background, then squeezes the whole slot to 0.8 over 0.1 s.
	/// AttendPongFinish restores it to scale 1 over another 0.1 s.
	/// </summary>
	void AttendGetFinish() {
		BgSprite.spriteName = AlreadyBg;
		Button.normalSprite = BgSprite.spriteName;

		Hashtable ht = new Hashtable ();
		ht.Add ("looptype", iTween.LoopType.none);
		ht.Add ("islocal", true);
		ht.Add ("easetype", iTween.EaseType.linear);
		ht.Add ("time" , 0.1f);
		ht.Add ("scale" , new Vector3(0.8f , 0.8f , 0.8f));
		ht.Add ("oncompletetarget" , cachedGameObject);
		ht.Add ("oncomplete" , "AttendPongFinish");
		iTween.ScaleTo (cachedGameObject, ht);
	}

	void AttendPongFinish() 
	{
		Hashtable ht = new Hashtable ();
		ht.Add ("looptype", iTween.LoopType.none);
		ht.Add ("islocal", true);
		ht.Add ("easetype", iTween.EaseType.linear);
		ht.Add ("time" , 0.1f);
		ht.Add ("scale" , Vector3.one);
		ht.Add ("oncompletetarget" , cachedGameObject);
		ht.Add ("oncomplete" , "AttendFinish");
		iTween.ScaleTo (cachedGameObject, ht);
	}

	void onUpdateIconAlpha(float value) {
		GetIcon.alpha = value;
	}

	void AttendFinish() 
	{
		if(_callback != null) _callback();
	}

	protected override void onInit () {
		base.onInit ();
		BgSprite = GetComponent<UISprite>();
	}

	void OnTooltip(bool show) {
		
		if(UserReward == null) return;
		
		Item tempItem = UserReward;
		if(tempItem == null) return;
		
		switch(tempItem.ItemType) {
		case Item.ENUM_ITEM_TYPE.EQUIP:
			Equip equip = tempItem as Equip;
			if(equip == null) return;
			
			UICamera.IsShowTooltip = show;
			
			if(tempItem != null && show == true) {
				Vector3 pos = UICamera.mainCamera.transform.InverseTransformPoint(cachedTransform.position);
				// Places the equipment tooltip right of the slot in camera-local space: a 120-wide
				// background moves x by 60 + 10 = 70.
				pos.x += ((BgSprite.width  / 2) + 10);
				
				Popup_EquipToolTip popup = PopupInstance<Popup_EquipToolTip>.Show();
				popup.TargetEquip = equip;
				popup.PopupPos = pos;
				
			} else PopupInstance<Popup_EquipToolTip>.Hide();
			break;
		default:
			
			Popup_InfoTooltip popupInfo = Tooltip<Popup_InfoTooltip>.Show(show , BgSprite);
			
			if(popupInfo != null) {
				// Text is the item name, then the localized count only when the amount exceeds 1,
				// then a localized material tag in parentheses for materials.
				StringBuilder tempString = CommonNew.StrBuilder;
				tempString.Append(tempItem.ItemName);
				if(tempItem.ItemAmount > 1) {
					tempString.Append(' ');
					tempString.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue") , tempItem.ItemAmount);
				}
				if(tempItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL) tempString.AppendFormat("({0})" , SingleInstance<StringManager>.Instance.getString("MATERIAL"));
				popupInfo.setToolTip(tempString.ToString());
			}
			break;
		}
		
	}

}
