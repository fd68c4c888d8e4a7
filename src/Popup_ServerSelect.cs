/*
 * Lets the player choose between two servers before connecting. onInit writes the labels and shows
 * the background matching the server already stored in GameManager. It binds each server button to
 * onClickServer with a fixed server type and binds the connect button to onClickConnect. Picking a
 * server stores it in GameManager, cross-fades the two backgrounds and replays the effect tweens.
 * Connecting only closes the popup, so the stored ServerType is the result.
 */
using UnityEngine;

public class Popup_ServerSelect : PopupInstance<Popup_ServerSelect>
{
	public GameObject ServerCreateObj1;
	public GameObject ServerCreateObj2;

	public UILabel	NewCreateLabel1;
	public UILabel	NewCreateLabel2;

	public UIButton	ServerBtn1;
	public UIButton	ServerBtn2;

	public UISprite ServerBg1;
	public UISprite ServerBg2;

	public TweenAlpha ServerBgTween1;
	public TweenAlpha ServerBgTween2;

	public TweenAlpha EffectAlphaTween;
	public TweenScale EffectScaleTween;
	public UISprite EffectSprite;

	public TweenAlpha Effect2AlphaTween;
	public TweenScale Effect2ScaleTween;
	public UISprite Effect2Sprite;

	public UIButton ConnectBtn;

	static Popup_ServerSelect ()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_ServerSelect/Popup_ServerSelect";
	}

	#region OverrideFunction
	protected override void onInit()
	{
		base.onInit();

		NewCreateLabel1.text = SingleInstance<StringManager>.Instance.getString("ServerSelectEnable");
		NewCreateLabel2.text = SingleInstance<StringManager>.Instance.getString("ServerSelectEnable");

		// Both labels get the same colour, given as 0 to 255 RGB channels divided by 255 into
		// Unity's 0 to 1 range.
		NewCreateLabel1.color = new Color(103f / 255f, 231f / 255f, 254f / 255f);
		NewCreateLabel2.color = new Color(103f / 255f, 231f / 255f, 254f / 255f);

		EffectSprite.alpha = 0f;
		Effect2Sprite.alpha = 0f;

		// ERASHED lights ServerBg2 and GRASHED lights ServerBg1, the same pairing onClickServer
		// fades toward; NONE hides both.
		switch(SingleInstance<GameManager>.Instance.ServerType)
		{
		case GameManager.ENUM_SERVER_TYPE.NONE :
			ServerBg1.alpha = 0f;
			ServerBg2.alpha = 0f;
			break;
		case GameManager.ENUM_SERVER_TYPE.ERASHED :
			ServerBg1.alpha = 0f;
			ServerBg2.alpha = 1f;
			break;
		case GameManager.ENUM_SERVER_TYPE.GRASHED :
			ServerBg1.alpha = 1f;
			ServerBg2.alpha = 0f;
			break;
		}

		EventDelegate Callback1 = new EventDelegate();
		// The method is bound by name and parameters[0] is its ServerType argument, so button 1
		// always passes ERASHED and button 2 always passes GRASHED.
		Callback1.Set(this, "onClickServer");
		Callback1.parameters[0].value = GameManager.ENUM_SERVER_TYPE.ERASHED;
		ServerBtn1.onClick.Add(Callback1);
		EventDelegate Callback2 = new EventDelegate();
		Callback2.Set(this, "onClickServer");
		Callback2.parameters[0].value = GameManager.ENUM_SERVER_TYPE.GRASHED;
		ServerBtn2.onClick.Add(Callback2);

		EventDelegate Callback = new EventDelegate();
		Callback.Set(this, "onClickConnect");
		ConnectBtn.onClick.Add(Callback);
	}

	protected override void onStart()
	{
		base.onStart();
		NGUIManager.WidgetsSort(ServerCreateObj1, 25f, UIWidget.Pivot.Right);
		NGUIManager.WidgetsSort(ServerCreateObj2, 25f, UIWidget.Pivot.Left);
	}

	#endregion

	private void onClickServer(GameManager.ENUM_SERVER_TYPE ServerType)
	{
		SingleInstance<GameManager>.Instance.ServerType = ServerType;
		// Each tween is reset before its from and to are set, so Play starts from the new values;
		// both tweens start from ServerBg1's current alpha. A type other than the two bound ones
		// changes no background.
		switch(SingleInstance<GameManager>.Instance.ServerType)
		{
		case GameManager.ENUM_SERVER_TYPE.ERASHED :
			ServerBgTween1.ResetToBeginning();
			ServerBgTween1.from = ServerBg1.alpha;
			ServerBgTween1.to = 0f;
			ServerBgTween2.ResetToBeginning();
			ServerBgTween2.from = ServerBg1.alpha;
			ServerBgTween2.to = 1f;
			break;
		case GameManager.ENUM_SERVER_TYPE.GRASHED :
			ServerBgTween1.ResetToBeginning();
			ServerBgTween1.from = ServerBg1.alpha;
			ServerBgTween1.to = 1f;
			ServerBgTween2.ResetToBeginning();
			ServerBgTween2.from = ServerBg1.alpha;
			ServerBgTween2.to = 0f;
			break;
		}

		// Rewinding the effect tweens first makes each click replay the full effect even if the
		// previous one is still running.
		EffectAlphaTween.ResetToBeginning();
		EffectScaleTween.ResetToBeginning();
		Effect2AlphaTween.ResetToBeginning();
		Effect2ScaleTween.ResetToBeginning();
		ServerBgTween1.Play();
		ServerBgTween2.Play();
		EffectAlphaTween.Play();
		EffectScaleTween.Play();
		Effect2AlphaTween.Play();
		Effect2ScaleTween.Play();
	}

	private void onClickConnect()
	{
		onClickExit();
	}
}
