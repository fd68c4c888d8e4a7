/*
 * A general message box with a confirm button and an optional cancel button. setMessage and
 * setPopupConfirm show the cancel button only when a confirm callback is given. setPopupCencel
 * always shows confirm alone and registers the same callback for confirm and for Remove. Every
 * setter ends by resizing the box to the text. ShowProcess clears both callbacks, so setters must
 * be called after Show, as in Show().setMessage(...).
 */
using UnityEngine;  
using System;
using System.Collections.Generic;

public class Popup_Message : PopupInstance<Popup_Message> {

	public UILabel MessageLabel;
	public UIButton ConfirmButton;
	public UIButton CancelButton;
	public UILabel ConfirmLabel;
	public UILabel CancelLabel;

	private Action ConfirmCallback;
    private Action CancelCallback;

    private UISprite BgSprite;

	
	static Popup_Message() {
        _IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Message/Popup_Message";
	}

	protected override void onInit() {
		base.onInit();
        // This is the background sprite on the same object, which RepositionMessage resizes.
        BgSprite = GetComponent<UISprite>();

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);
        
		EventDelegate OnClickCancel = new EventDelegate();
		// Cancel goes through Remove, so the cancel callback runs before the popup closes.
		OnClickCancel.Set(this, "Remove");
		CancelButton.onClick.Add(OnClickCancel);
	}

	protected override void onStart() {
		base.onStart();

		CancelButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_Confirm", "Close"));
	}
	
	protected override void UIUpdate() {
		base.UIUpdate();
        StartCoroutine( BgEffectRator() );
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open", false, 1f);
    }
	
	protected override void ShowProcess() {		
        base.ShowProcess();

		ConfirmCallback = null;
        CancelCallback = null;
	}
	
	public Popup_Message setMessage(string Message) {
		setPopupConfirm(Message, null, null);
		return this;
	}

	public Popup_Message setPopupCencel(string Message, Action _ConfirmCallback = null, string ConfirmString = null) {
		ConfirmLabel.text = string.IsNullOrEmpty(ConfirmString) ? SingleInstance<StringManager>.Instance.getString("Confirm") : ConfirmString;
		
		setMessage(null, Color.white, Message);

		ConfirmCallback = _ConfirmCallback;
        // The confirm callback is also stored as the cancel callback, so removing the popup runs
        // it too.
        CancelCallback = _ConfirmCallback;
	    ButtonPosition(false);

		RepositionMessage();
		return this;
	}

	public void setPopupConfirm(string Message, Action _ConfirmCallback = null, Action _CancelCallback = null, string ConfirmString = null, string CancelString = null) {
		ConfirmLabel.text = string.IsNullOrEmpty(ConfirmString) ? SingleInstance<StringManager>.Instance.getString("Confirm") : ConfirmString;
        CancelLabel.text = string.IsNullOrEmpty(CancelString) ? SingleInstance<StringManager>.Instance.getString("Cancel") : CancelString;

		setMessage(null, Color.white, Message);
		setConfirmCallback(_ConfirmCallback, _CancelCallback);

		RepositionMessage();
	}
	
	private void setConfirmCallback(Action _Callback, Action _CancelCallback)
	{
		ConfirmCallback = _Callback;
        CancelCallback = _CancelCallback;

		// With no confirm callback, one centered confirm button is shown.
		if(ConfirmCallback == null)
		{
			ButtonPosition(false);
		}else{
			ButtonPosition(true);
		}
	}
	
	private void setMessage(string SpecialMsg, Color specialColor, string Msg) {
		if( !string.IsNullOrEmpty(SpecialMsg) )
		{
            // When SpecialMsg is given, it is prefixed as a colored, bold heading line above the
            // message.
            MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b[/c]]\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
		}else{
			MessageLabel.text = Msg;
		}
	}
	
	private void ButtonPosition(bool IsCancel)
	{
		if(IsCancel)
		{
			Vector3 tmpPos = ConfirmButton.cachedTransform.localPosition;
			// Two buttons sit symmetrically, with confirm at x 115 and cancel at -115.
			tmpPos.x = 115f;
			ConfirmButton.cachedTransform.localPosition = tmpPos;
			
			CancelButton.cachedGameObject.SetActive(true);
			
			tmpPos = CancelButton.cachedTransform.localPosition;
			tmpPos.x = -115f;
			CancelButton.cachedTransform.localPosition = tmpPos;
		}else{
			Vector3 tmpPos = ConfirmButton.cachedTransform.localPosition;
			tmpPos.x = 0f;
			ConfirmButton.cachedTransform.localPosition = tmpPos;
			
			CancelButton.cachedGameObject.SetActive(false);
		}
	}
	
	private void RepositionMessage()
	{
		// The height is the label plus 214, but never less than 340. For example, a label of
		// height 100 gives 314, which becomes 340, and a label of 200 gives 414.
		int totalHeight = 194 + MessageLabel.height;
        totalHeight = Mathf.Max(totalHeight + 20, 340);
		
		// The button centre sits 48 units above the bottom edge plus half its height. With a total
		// of 340 and a button height of 80, that is -170 + 48 + 40 = -82.
		float buttonHeight = -(totalHeight / 2f) + 48 + ((ConfirmButton.BtnSprite.height / 2));

        ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, buttonHeight, 0f);
		CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, buttonHeight, 0f);

		buttonHeight += (ConfirmButton.BtnSprite.height / 2);
		
		// Centres the message between the button's top and 38 units below the box top. With the
		// numbers above and a spacingY of 0, the top is -42, (170 + 42 - 38) / 2 = 87, and 87 - 42
		// gives y 45. Integer division drops half units when the sizes are odd.
		float totalMessageHeight = (totalHeight / 2) - (buttonHeight) - 38f - MessageLabel.spacingY;
		totalMessageHeight = (totalMessageHeight / 2) + (buttonHeight);

		MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, totalMessageHeight, 0f);
        
        BgSprite.height = totalHeight;
	}
	
	void onClickConfirm() {
		if(ConfirmCallback != null)
			ConfirmCallback();
        onClickExit();
    }

	/// <summary>
	/// The cancel callback runs before the base removal closes the popup.
	/// </summary>
	public override void Remove() {
		if(CancelCallback != null)
			CancelCallback();

		base.Remove();
	}
}
