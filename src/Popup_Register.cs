/*
 * Account registration popup that checks the entered ID and passwords locally, posts them to a
 * registration API, and reports failures through localized message popups. onClickRegister either
 * sends the request with responseApi as its callback or passes a local error straight to
 * getErrorMessage. responseApi closes the popup on success, or maps the server's error string onto
 * the same enum and reuses getErrorMessage. UIUpdate clears the inputs and the terms check on each
 * refresh.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Popup_Register : Popup_UpDownAnimation<Popup_Register>
{
	private enum ENUM_REGISTER_ERROR
	{
		NONE,
		ACCESS_TERM,
		IDERROR,
		PWERROR1,
		PWERROR2,
		EMAILERROR,
		EXIST_ID
	}

	public BtnCheck CheckObj;
	public BtnCheck SuperObj;
	public UIInput IdInput;
	public UIInput PwInput;
	public UIInput Pw2Input;

	public GameObject AccessRangeObj;
	public GameObject TermRangeObj;

	// 슈퍼계정 관련
	public GameObject SuperAccountObj;

	static Dictionary<string, int> bey;

	/// <summary>
	/// Popup settings shared by every instance: a background is shown, tapping it does not close
	/// the popup, touches behind are blocked, and the prefab is loaded from this path.
	/// </summary>
	static Popup_Register()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;

		_PopupName = "Prefabs/UI/Scene/IntroScene/Popup_Register";
	}
	
	protected override void onStart()
	{
		base.onStart();
		NGUIManager.WidgetsSort(AccessRangeObj, 5f, UIWidget.Pivot.Center);
		NGUIManager.WidgetsSort(TermRangeObj, 5f, UIWidget.Pivot.Center);
		NGUIManager.WidgetsSort(SuperAccountObj, 5f, UIWidget.Pivot.Center);
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();
		
		// Resets the form, including the terms check, but leaves SuperObj as it was.
		IdInput.value = null;
		PwInput.value = null;
		Pw2Input.value = null;
		CheckObj.IsEnable = false;
	}

	public void onClickRegister()
	{
		ENUM_REGISTER_ERROR error = ENUM_REGISTER_ERROR.NONE;
		
		// Checks run in order and each failure overwrites the last, so only the last failing check
		// is reported. For example, an unchecked terms box plus mismatched passwords shows only
		// PWERROR2.
		if (!CheckObj.IsEnable)
			error = ENUM_REGISTER_ERROR.ACCESS_TERM;

		if (!Regex.IsMatch(IdInput.value, @"^[\w-\.-_]+@([\w-]+\.)+[\w-]+$"))
			error = ENUM_REGISTER_ERROR.EMAILERROR;

		// The second regex is unanchored, so it passes if any single ASCII letter or digit
		// appears; together with the length test an ID needs at least six characters.
		if (IdInput.value.Length < 6 || !Regex.IsMatch(IdInput.value, @"[0-9a-zA-Z]"))
			error = ENUM_REGISTER_ERROR.IDERROR;

		if (PwInput.value.Length < 8)
			error = ENUM_REGISTER_ERROR.PWERROR1;

		if (PwInput.value != Pw2Input.value)
			error = ENUM_REGISTER_ERROR.PWERROR2;

		if (error == ENUM_REGISTER_ERROR.NONE)
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("user_id", IdInput.value);
			param.Add("user_pw", PwInput.value);
			
			// The server receives the super-account choice as the string "1" or "0".
			param.Add("is_super", SuperObj.IsEnable  ? "1" : "0");

			SingleInstance<NetworkManager>.Instance.requestApi("gamedata/register_user.php", param, responseApi, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
			
		}
		else
		{
			getErrorMessage(error);
		}
	}
	
	private void responseApi(JSONNode data)
	{
		// A reply with no "error" key counts as success and closes the popup.
		if (data["error"] == null)
		{
			JSONNode userInfo = data["user"];

			onClickExit();
		}
		else
		{
			string errorMsg = data["error"].Value;
			ENUM_REGISTER_ERROR type = ENUM_REGISTER_ERROR.NONE;
			
			// An unrecognised error string leaves type as NONE, so getErrorMessage shows nothing.
			switch(errorMsg)
			{
				case "error_id":
				type = ENUM_REGISTER_ERROR.IDERROR; break;
				case "error_pw":
				type = ENUM_REGISTER_ERROR.PWERROR1; break;
				case "error_email":
				type = ENUM_REGISTER_ERROR.EMAILERROR; break;
				case "exist_id":
				type = ENUM_REGISTER_ERROR.EXIST_ID; break;
			}

			getErrorMessage(type);
		}
	}

	private void getErrorMessage(ENUM_REGISTER_ERROR type)
	{
		// Returning before Show() means NONE never opens an empty message popup.
		if (type == ENUM_REGISTER_ERROR.NONE)
			return;

		Popup_Message popup = PopupInstance<Popup_Message>.Show();

		switch (type)
		{
			case ENUM_REGISTER_ERROR.ACCESS_TERM:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("IntroAccessTermError"));
				break;
			case ENUM_REGISTER_ERROR.EMAILERROR:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("RegisterEmailError"));
				break;
			case ENUM_REGISTER_ERROR.IDERROR:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("RegisterIdError"));
				break;
			case ENUM_REGISTER_ERROR.PWERROR1:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("RegisterPwError1"));
				break;
			case ENUM_REGISTER_ERROR.PWERROR2:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("RegisterPwError2"));
				break;
			case ENUM_REGISTER_ERROR.EXIST_ID:
				popup.setMessage(SingleInstance<StringManager>.Instance.getString("RegisterExistIdError"));
				break;
		}
	}
}
