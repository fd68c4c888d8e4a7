/*
 * Lets the player choose a nickname. It caps and filters what can be typed, checks the entry
 * locally, asks the player to confirm, and then sends it to the server. Control passes from
 * onClickConfirm to a confirm popup, whose callback requestNickName sends the request.
 * responseNickName then either continues to login or shows the message for the returned error
 * code. The popup can't be closed by the player or the background, so a nickname has to be
 * accepted before it goes away.
 */
using UnityEngine;
using System.Collections.Generic;                              
                                    
public class Popup_UserNickName : PopupInstance<Popup_UserNickName>
{
	static Popup_UserNickName()
	{
		_IsPreventTouch 						= true;
		_IsBg 									= true;
		_IsBgExit 								= false;
		_PopupName 								= "Prefabs/UI/Popup/Popup_UserNickName/Popup_UserNickName";
	}	
	private UIInput 		NickInput;
	public UILabel			LickDetailLabel;
	
	protected override void onInit()
	{
		base.onInit();		
		IsEnableExit = false;
		
		// Takes the first UIInput under the popup. onInit must run before any click handler,
		// because both handlers read NickInput without a null check.
		NickInput			= GetComponentInChildren<UIInput>();
		NickInput.onValidate = SingleInstance<GameManager>.Instance.CheckInput;
		NickInput.characterLimit = SingleInstance<GameManager>.Instance.GameNickNameLimit;

		// Inserts the nickname limit into the localized detail text through its format
		// placeholder, so the label and the input's characterLimit use the same number.
		LickDetailLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("UserNickNameDetail"), SingleInstance<GameManager>.Instance.GameNickNameLimit).ToString();
		IsEnableExit 		= false;
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Deactivates every direct child of the main UI camera's transform on each UI update.
		Transform uiCameraTrans = UICamera.mainCamera.transform;

		for(int index = 0; index < uiCameraTrans.childCount; index++)
		{
			uiCameraTrans.GetChild(index).gameObject.SetActive(false);
		}
	}
		
	public void onClickConfirm()
	{
		// An empty value shows error 1 and a value rejected by IsCheckId shows error 2. Only a
		// value that passes both checks reaches the confirm popup, which is given requestNickName
		// as its callback.
		if(!string.IsNullOrEmpty(NickInput.value))
		{
			if(SingleInstance<GameManager>.Instance.IsCheckId(NickInput.value) == true)
			{
				PopupInstance<Popup_Confirm>.Show().setPopupConfirm(NickInput.label.text, new UnityEngine.Color(0.57254905f, 0.84313726f, 0.09411765f), SingleInstance<StringManager>.Instance.getString("UserNickNameConfirmMessage") , SingleInstance<StringManager>.Instance.getString("Confirm"), requestNickName);					
			}
			else
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UsernickNameNickError2"));
			}
		}
		else
		{			
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UsernickNameNickError1"));
		}			
	}

	private void requestNickName()
	{		
		if(string.IsNullOrEmpty(NickInput.value) == false)
		{			
			Dictionary<string, string> param = new Dictionary<string, string>();
			// Sends the label's displayed text, not NickInput.value, as user_nick. The emptiness
			// check above still tests value.
			param.Add("user_nick", NickInput.label.text);
		
			SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_nickname.php", param, responseNickName, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
		}
	}

	private void responseNickName(SimpleJSON.JSONNode data)
	{
		// A response with no "error" key counts as success and moves on to login.
		if(data["error"] == null)
		{
			Scene.LogIn();
		}	
		else
		{	
			string error = data["error"].Value;
				
			// Error codes not listed here show no message, and the popup stays open.
			switch(error)
			{
				case "nick_count":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameCountError"));	
					break;
				case "nick_pattern":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNamePatternError"));	
					break;
				case "duplicate_nick":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameDuplicateError"));	
					break;
				case "ban_nick":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameBanError"));	
					break;
			}
		}
	}

}
