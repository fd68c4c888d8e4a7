/*
 * Shows a popup of obtained rewards. setGetList stores the list, and ShowReward fills up to eight
 * pre-built grid cells from it. Call setGetList before ShowReward. Each UIUpdate plays a sound,
 * resets the title and effect sprites, and then starts a two-stage animation. First the title
 * shrinks from scale 5 to 0.9 while fading in. Then onFinishScale pops the effect sprite out to
 * 1.5 and settles the title at full scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_ItemGet : PopupInstance<Popup_ItemGet> {

	private List<CommonObj> _GetItemList;
	public UILabel MailLabel;
	public UISprite TitleSprite;
	public UISprite EffectSprite;
	public UIGrid RewardGrid;

	List<Cell_ItemGet> ItemGetCellList;

	static Popup_ItemGet() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_ItemGet/Popup_ItemGet";
	}

	protected override void onInit() {
		base.onInit();

		ItemGetCellList = new List<Cell_ItemGet>();
		GameObject prefabCell = Resources.Load("Prefabs/UI/Popup/Popup_ItemGet/Cell_ItemGet") as GameObject;
		// Eight cells are built once. ShowReward fills only these, so entries past the eighth are
		// not displayed.
		for(int i = 0; i < 8; i++) {
			GameObject tmpObj = NGUITools.AddChild(RewardGrid.cachedGameObject, prefabCell);
			Cell_ItemGet tmpCell = tmpObj.GetComponent<Cell_ItemGet>();
			ItemGetCellList.Add(tmpCell);
		}
	}

	protected override void UIUpdate() {
		base.UIUpdate();

		// Stops tweens left over from a previous showing so that they don't overwrite the reset
		// values below.
		iTween.Stop(TitleSprite.cachedGameObject);
		iTween.Stop(cachedGameObject);

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", true, 1f);

		EffectSprite.cachedGameObject.SetActive(false);
		EffectSprite.cachedTransform.localScale = Vector3.zero;

		TitleSprite.alpha = 0f;
		TitleSprite.cachedTransform.localScale = new Vector3(5.0f, 5.0f, 5.0f);

		StartCoroutine(StartEvent());
	}

	IEnumerator StartEvent() {
		yield return null;

		Hashtable ScaleHash = new Hashtable();
		ScaleHash.Add("islocal", true);
		ScaleHash.Add("time", 0.3f);
		ScaleHash.Add("easetype", iTween.EaseType.easeInQuad);
		ScaleHash.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
		// The completion callback goes to this popup's object, where onFinishScale runs the second
		// stage.
		ScaleHash.Add("oncompletetarget", cachedGameObject);
		ScaleHash.Add("oncomplete", "onFinishScale");

		iTween.ScaleTo(TitleSprite.cachedGameObject, ScaleHash);

		Hashtable ValueHash = new Hashtable();
		ValueHash.Add("time", 0.3f);
		ValueHash.Add("from", 0f);
		ValueHash.Add("to", 1f);
		ValueHash.Add("easetype", iTween.EaseType.easeInQuad);
		ValueHash.Add("onupdatetarget", cachedGameObject);
		ValueHash.Add("onupdate", "onUpdateAlpha");

		// Calls onUpdateAlpha each frame with values rising from 0 to 1 over 0.3 seconds, fading
		// the title in while it scales.
		iTween.ValueTo(cachedGameObject, ValueHash);
	}

	void onUpdateAlpha(float value) {
		TitleSprite.alpha = value;
	}

	void onFinishScale() {
		EffectSprite.cachedGameObject.SetActive(true);
		
		Hashtable EffectHash = new Hashtable();
		EffectHash.Add("islocal", true);
		EffectHash.Add("time", 0.15f);
		EffectHash.Add("easetype", iTween.EaseType.easeOutQuart);
		EffectHash.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));

		iTween.ScaleTo(EffectSprite.cachedGameObject, EffectHash);

		Hashtable TitleHash = new Hashtable();
		TitleHash.Add("islocal", true);
		TitleHash.Add("time", 0.15f);
		TitleHash.Add("easetype", iTween.EaseType.easeOutQuart);
		TitleHash.Add("scale", Vector3.one);
		
		iTween.ScaleTo(TitleSprite.cachedGameObject, TitleHash);
	}

	// 전리품 List 값 셋
	public void setGetList(List<CommonObj> List) {
		_GetItemList = List;
	}
	public void ShowReward(string NoticeMessage = null) {
		// A null or empty list hides the popup instead of showing blank cells.
		if(_GetItemList == null || _GetItemList.Count == 0) {
			PopupInstance<Popup_ItemGet>.Hide();
			return ;
		}

		if(!string.IsNullOrEmpty(NoticeMessage)) {
			MailLabel.cachedGameObject.SetActive(true);
			MailLabel.text = NoticeMessage;
		} else {
			MailLabel.cachedGameObject.SetActive(false);
		}

		for(int i = 0; i < ItemGetCellList.Count; i++) {
			// For example, three items fill cells 0 to 2 and hide cells 3 to 7.
			if(_GetItemList.Count > i) {
				ItemGetCellList[i].cachedGameObject.SetActive(true);
				ItemGetCellList[i].UserObj = _GetItemList[i];
			} else {
				ItemGetCellList[i].cachedGameObject.SetActive(false);
			}
		}

		RewardGrid.Reposition();
	}
}
