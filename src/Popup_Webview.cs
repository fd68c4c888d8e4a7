/*
 * Shows an in-app web page inside a popup that keeps a title bar above the page and space below
 * it. onInit connects the buttons and works out pixel margins from the screen size. StartWebView
 * then applies those margins and opens the page. The back button shows only when the web view
 * reports that it can go back, and exiting closes the native web view along with the popup.
 */
using UnityEngine;

public class Popup_Webview : PopupInstance<Popup_Webview>
{
	static Popup_Webview()
	{
		_IsBg 									= false;
		_IsBgExit 								= false;
		_IsPreventTouch 						= true;

		_PopupName 								= "Prefabs/UI/Popup/Popup_Webview/Popup_Webview";
	}


	public UILabel 		TitleLabel;
	public UIButton		ExitBtn;
	public UIButton		BackBtn;
	public UISprite 	TopBgSprite;
             
	private int 		TopMargin
	{
		get
		{
			return _TopMargin;
		}
	}		
	private int 		_TopMargin = 0;

	private int 		BottomMargin
	{
		get
		{
			return _BottomMargin;
		}
	}		
	private int 		_BottomMargin = 0;


	protected override void onInit()
	{
		base.onInit();

		EventDelegate exitBtnEvent = new EventDelegate();
		// EventDelegate finds the handler by its method name, so renaming onClickExit or
		// onClickBack breaks the button without a compile error.
		exitBtnEvent.Set(this, "onClickExit");
		ExitBtn.onClick.Add(exitBtnEvent);

		EventDelegate backBtnEvent = new EventDelegate();
		backBtnEvent.Set(this, "onClickBack");
		BackBtn.onClick.Add(backBtnEvent);
			
		// The margins scale design units to pixels. For example, with ScreenSize.y 1400,
		// DefineScreenHeight 1280, TopBgSprite height 100 and a ratio of 0.5, max is 60 and the
		// top margin is floor(160 × 0.5) = 80.
		float ratio = (float)Screen.width/(float)SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;
		float max = (SingleInstance<PopupManager>.Instance.ScreenSize.y - SingleInstance<PopupManager>.Instance.DefineScreenHeight)/2.0f;
		_TopMargin 	= Mathf.FloorToInt((TopBgSprite.height + max) * ratio);
		_BottomMargin = Mathf.FloorToInt(PreventScreen.Target.BottomSprite.height * ratio);

	} 		


	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Keeps the back button hidden on each update; it appears only through IsActiveBackBtn.
		BackBtn.gameObject.SetActive(false);
	}


	private void IsActiveBackBtn(bool data)
	{
		BackBtn.gameObject.SetActive(data);
	}
	

	public void StartWebView(string Url, string Title = null)
	{
		// A null or empty title hides the title label.
		if(string.IsNullOrEmpty(Title))
		{
			TitleLabel.gameObject.SetActive(false);
		}
		else
		{
			TitleLabel.gameObject.SetActive(true);
			TitleLabel.text = Title;
		}

		// Registers the callback before the page starts, so the back button follows the page's
		// navigation history from the first load.
		PLServiceManager.WebView.canGoBackCallback = IsActiveBackBtn;
		PLServiceManager.WebView.setMargin(0, TopMargin, 0, BottomMargin);

		PLServiceManager.WebView.startWebView(Url, null);
	}


	private void onClickBack()
	{
		PLServiceManager.WebView.GoBack();
	}

	protected override void onClickExit()
	{
		base.onClickExit();
	
		PLServiceManager.WebView.CloseWebView();
	}

}
