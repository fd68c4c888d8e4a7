/*
 * Shows an id and password popup whose login button passes only the id to LoginCallback and then
 * closes.
 */
using UnityEngine;

public class Popup_Login : Popup_UpDownAnimation<Popup_Login>{
	[SerializeField]
	public UIInput IdInput;

	[SerializeField]
	public UIInput PwInput;

	[SerializeField]
	public UIButton 
		LoginBtn,
		CancelBtn;


	public System.Action<string> LoginCallback;

	/// <summary>
	/// Popup settings shared by the type: background shown, no background-tap close, touches
	/// blocked, and the prefab path to load.
	/// </summary>
	static Popup_Login(){
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Scene/IntroScene/Popup_Login";
	}

	#region Implement
	protected override void onInit(){
		base.onInit ();
		EventDelegate onClickLogin = new EventDelegate ();
		onClickLogin.Set (this, "onClickLogin");
		LoginBtn.onClick.Add (onClickLogin);

		EventDelegate onClickcancel = new EventDelegate ();
		onClickcancel.Set (this, "onClickExit");
		CancelBtn.onClick.Add (onClickcancel);
	}

	/// <summary>
	/// Clears both fields each time the popup refreshes.
	/// </summary>
	protected override void UIUpdate(){
		base.UIUpdate ();
		IdInput.value = null;
		PwInput.value = null;
	}
	#endregion

	#region Control Function
	public void onClickLogin()
	{
		LoginCallback.Invoke (IdInput.value);
		onClickExit ();
	}
	#endregion
}
