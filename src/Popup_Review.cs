/*
 * Shows the review request popup with confirm and cancel buttons, and decides through
 * IsReviewPopupOn whether it should appear at all. The popup qualifies only when the GameManager
 * flag and IsReviewCondition are both set and the current game version differs from the version
 * stored under IOS_APP_LINK_VERSION. Confirming opens the link read from IOS_App_Link. Both
 * confirm and Remove record the current version, so IsReviewPopupOn stays false until the game
 * version changes.
 */
using UnityEngine;

public class Popup_Review : PopupInstance<Popup_Review> {
	public UILabel MessageLabel;
	public UIButton ConfirmButton;
	public UIButton CancelButton;
	public UILabel ConfirmLabel;
	public UILabel CancelLabel;
	UISprite BgSprite;

	static string ReviewVersionCheckString;
	static bool _IsReviewCondition;
	public static bool IsReviewCondition { 
		get {
			return _IsReviewCondition;
		}
		set {
			_IsReviewCondition = value;
		}
	}
	public static bool IsReviewPopupOn { 
		get {
			// The stored version is read once and cached in the static field;
			// UpdateReviewGameVersion keeps both in step afterwards.
			if(string.IsNullOrEmpty(ReviewVersionCheckString))
				ReviewVersionCheckString = SingleInstance<ClientDataManager>.Instance.getGameClientData("IOS_APP_LINK_VERSION");
			return SingleInstance<GameManager>.Instance.IsReviewPopupOn && IsReviewCondition && 
				SingleInstance<GameManager>.Instance.GameVersion.CompareTo(ReviewVersionCheckString) != 0;
		}
	}

	static Popup_Review()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Review/Popup_Review";
	}

	protected override void onInit(){
		base.onInit();
		
		BgSprite = GetComponent<UISprite>();

		EventDelegate ConfirmEvent = new EventDelegate();
		ConfirmEvent.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(ConfirmEvent);
		
		EventDelegate CancelEvent = new EventDelegate();
		// Cancel calls Remove directly, which records the version before closing.
		CancelEvent.Set(this, "Remove");
		CancelButton.onClick.Add(CancelEvent);
	}

	protected override void onStart(){
		base.onStart();
		CancelButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_Confirm", "Close"));
		setMessage(SingleInstance<StringManager>.Instance.getString("ReviewMessage"));
	}
	
	protected override void UIUpdate(){
		base.UIUpdate();
		StartCoroutine(BgEffectRator());
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open");
	}
	
	void setMessage(string Message){
		setMessage(null, Color.white, Message);
		
		ButtonPosition(true);
		RepositionMessage();
	}

	void setMessage(string SpecialMsg, Color specialColor, string Msg){
		if(!string.IsNullOrEmpty(SpecialMsg)){
			MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b[/c]]\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
		}else{
			MessageLabel.text = Msg;
		}
	}

	void ButtonPosition(bool IsCancel){
		if(IsCancel){
			ConfirmButton.cachedTransform.localPosition = new Vector3(115, ConfirmButton.cachedTransform.localPosition.y, ConfirmButton.cachedTransform.localPosition.z);
			
			CancelButton.cachedGameObject.SetActive(true);
			CancelButton.cachedTransform.localPosition = new Vector3(-115, CancelButton.cachedTransform.localPosition.y, CancelButton.cachedTransform.localPosition.z);
		}else{
			ConfirmButton.cachedTransform.localPosition = new Vector3(0, ConfirmButton.cachedTransform.localPosition.y, ConfirmButton.cachedTransform.localPosition.z);
			
			CancelButton.cachedGameObject.SetActive(false);
		}
	}
	
	void RepositionMessage(){
		// Background height is the label height plus 194, plus 20 more, never below 340: a
		// 100-unit label gives max(314, 340) = 340, and a 200-unit label gives 414.
		int Height = 194 + MessageLabel.height;
		Height = Mathf.Max(Height + 20, 340);

		// Buttons sit 48 units above the bottom edge, measured to their lower side; with height
		// 340 and a 60-unit button sprite the centre is -170 + 48 + 30 = -152.
		float Position = -(float)Height/2 + 48 + ConfirmButton.BtnSprite.height/2;
		ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, Position, 0);
		CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, Position, 0);

		Position += ConfirmButton.BtnSprite.height/2;
		// The message is centred in the space between the buttons' top edge and 38 units below the
		// popup top, less the line spacing; with the numbers above and spacing 0, the top edge is
		// -122 and the label sits at (170 - (-122) - 38) / 2 - 122 = 5.
		Position = (Height/2 - Position - 38 - MessageLabel.spacingY) / 2f + Position;
		
		MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, Position, 0);

		BgSprite.height = Height;
	}

	void onClickConfirm(){
		Application.OpenURL(SingleInstance<ClientDataManager>.Instance.getClientData("IOS_App_Link"));
		UpdateReviewGameVersion();
		onClickExit();
	}
	
	public override void Remove(){
		UpdateReviewGameVersion();
		base.Remove();
	}

	void UpdateReviewGameVersion(){
		ReviewVersionCheckString = SingleInstance<GameManager>.Instance.GameVersion;
		SingleInstance<ClientDataManager>.Instance.setGameClientData("IOS_APP_LINK_VERSION", SingleInstance<GameManager>.Instance.GameVersion);
	}
}
