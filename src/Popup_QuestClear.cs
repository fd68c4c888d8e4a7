/*
 * Queues clear notifications and plays them one at a time. StartAnimation maps the clear type to
 * its title sprite, appends a ClearData, and starts the StartAni coroutine only when nothing is
 * playing. StartAni waits five frames, shows the head entry's title, comment and optional bundle
 * sprite, plays the alpha tween and removes that entry. When the tween finishes, onFinishEvent
 * starts the next entry. Once the queue is empty, it clears IsPlaying and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_QuestClear : PopupInstance<Popup_QuestClear> {
	public enum ENUM_CLEAR_TYPE
	{
		LEGEND,
		STAGE_ALL_START_CLEAR,
		STAGE_REPEAT_CLEAR,
		QUEST_CLEAR
	}

	/// <summary>
	/// Read-only record of one queued notification; the bundle and sprite names stay null when no
	/// detail image is wanted.
	/// </summary>
	class ClearData{
		ENUM_CLEAR_TYPE _Type;
		string _Comment;
		string _ImageName;
		string _BundleName;
		string _SpriteName;

		protected ClearData(){}
		
		public ClearData(ENUM_CLEAR_TYPE Type, string Comment, string ImageName, string BundleName = null, string SpriteName = null){
			_Type = Type;
			_Comment = Comment;
			_ImageName = ImageName;
			_BundleName = BundleName;
			_SpriteName = SpriteName;
		}

		public ENUM_CLEAR_TYPE Type {
			get { return _Type; }
		}
		public string Comment {
			get { return _Comment; }
		}
		public string ImageName {
			get { return _ImageName; }
		}
		public string BundleName {
			get { return _BundleName; }
		}
		public string SpriteName {
			get { return _SpriteName; }
		}
	}


	static string QuestClearImage = "tx_questclear";
	static string StageClearRepeatImage = "tx_accrue_clear";
	static string StageClearAllStarImage = "tx_3star_clear";
	static string LegendClearImage = "tx_legend";

	public UISprite BgSprite;
	public UISprite TitleSprite;
	public TweenAlpha AlphaAni;
	public UILabel DetailLabel;
	public UISprite DetailImageSprite;
	public GameObject DetailObj;

	List<ClearData> ClearDataList = new List<ClearData>();

	private bool IsPlaying {
		get; set;
	}

	static Popup_QuestClear(){
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_QuestClear/Popup_QuestClear";
	}

	protected override void onInit(){
		base.onInit();

		EventDelegate Event = new EventDelegate();
		Event.Set(this, "onFinishEvent");
		AlphaAni.SetOnFinished(Event);

		IsEnableExit = false;
	}
	
	public void StartAnimation(ENUM_CLEAR_TYPE Type, string Comment, string BundleName = null, string SpriteName = null){
		switch(Type){
			case ENUM_CLEAR_TYPE.QUEST_CLEAR:
				ClearDataList.Add(new ClearData(Type, Comment, QuestClearImage, BundleName, SpriteName));
				break;

			case ENUM_CLEAR_TYPE.STAGE_REPEAT_CLEAR:
				ClearDataList.Add(new ClearData(Type, Comment, StageClearRepeatImage, BundleName, SpriteName));
				break;

			case ENUM_CLEAR_TYPE.LEGEND:
				ClearDataList.Add(new ClearData(Type, Comment, LegendClearImage, BundleName, SpriteName));
				break;

			case ENUM_CLEAR_TYPE.STAGE_ALL_START_CLEAR:
				ClearDataList.Add(new ClearData(Type, Comment, StageClearAllStarImage, BundleName, SpriteName));
				break;
		}

		// IsPlaying stops a call made during playback from starting a parallel coroutine; the new
		// entry waits in the list until onFinishEvent reaches it.
		if(!IsPlaying){
			IsPlaying = true;
			StartCoroutine(StartAni());
		}
	}

	void onFinishEvent(){
		if(ClearDataList.Count > 0){
			StartCoroutine(StartAni());
		}else{
			IsPlaying = false;
			onClickExit();
		}
	}
	
	IEnumerator StartAni(){
		// Hides the background, then waits five frames before filling in the content.
		BgSprite.alpha = 0;
		int Count = 0;
		while(Count < 5){
			Count++;
			yield return null;
		}


		SingleInstance<SoundManager>.Instance.playEffectOne("Sound_Effect_QuestClear", "ClearEffect");
		TitleSprite.spriteName = ClearDataList[0].ImageName;
		DetailLabel.text = ClearDataList[0].Comment;

		// The atlas is loaded from the asset bundle using BundleName as both the bundle and the
		// object name.
		if(!string.IsNullOrEmpty(ClearDataList[0].BundleName)){
			DetailImageSprite.cachedGameObject.SetActive(true);
			UIAtlas Atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(ClearDataList[0].BundleName, ClearDataList[0].BundleName);
			DetailImageSprite.atlas = Atlas;
			DetailImageSprite.spriteName = ClearDataList[0].SpriteName;
			SingleInstance<GameManager>.Instance.setSpriteOriginSize(DetailImageSprite);
			// Large sprites are scaled uniformly so the longer side fits 90 units: a 180x120
			// sprite gets scale 90/180 = 0.5, while one within 90x90 keeps scale 1.
			if(DetailImageSprite.width > 90 || DetailImageSprite.height > 90){
				float scale = 90f/(DetailImageSprite.width > DetailImageSprite.height ? DetailImageSprite.width : DetailImageSprite.height);
				DetailImageSprite.cachedTransform.localScale = new Vector3(scale, scale, scale);
			}else{
				DetailImageSprite.cachedTransform.localScale = Vector3.one;
			}
		}else{
			DetailImageSprite.cachedGameObject.SetActive(false);
		}

		NGUIManager.WidgetsSort(DetailObj, 5, UIWidget.Pivot.Center);

		AlphaAni.ResetToBeginning();
		AlphaAni.enabled = true;
		AlphaAni.Play();
		// The entry is removed only after it is displayed, so ClearDataList[0] is the one being
		// shown up to here, and onFinishEvent's count check sees only entries still waiting.
		ClearDataList.RemoveAt(0);
	}

}
