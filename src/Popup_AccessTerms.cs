/*
 * A terms popup with two modes. AGREE shows only the agree button and blocks exit, while VIEW
 * shows only close and allows exit. Setting Type fills both labels from getAccessTerms, so the
 * label and button fields must already be assigned. Agreeing saves NewAccessTermsTime under
 * "AccessTermsTime" in game client data and then closes. A missing or non-numeric saved value
 * reads as 0.
 */
using UnityEngine;

/// <summary>
/// 이용약관 팝업 (최초 실행시 동의, 설정에서 보기)
/// </summary>
public class Popup_AccessTerms : PopupInstance<Popup_AccessTerms>
{
	public enum ENUM_ACCESSTERMS_TYPE
	{
		AGREE,
		VIEW,
	}

	public UILabel PersonalLabel;
	public UILabel ServiceLabel;
	public UIButton AgreeButton;
	public UIButton CloseButton;

	const string AccessTermsKey = "AccessTermsTime";

	static Popup_AccessTerms()
	{
		// These popup settings are set once before any instance exists: touch is blocked and a
		// background is shown, but tapping the background does not close the popup.
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_AccessTerms";
	}

	/// <summary>
	/// 동의한 약관의 시간 (없으면 0)
	/// </summary>
	public static int AccessTermsTime
	{
		get
		{
			int Time;
			return int.TryParse(SingleInstance<ClientDataManager>.Instance.getGameClientData(AccessTermsKey), out Time) ? Time : 0;
		}
		private set
		{
			SingleInstance<ClientDataManager>.Instance.setGameClientData(AccessTermsKey, value.ToString());
		}
	}

	/// <summary>
	/// 서버에서 받은 새 약관의 시간
	/// </summary>
	public int NewAccessTermsTime { get; set; }

	ENUM_ACCESSTERMS_TYPE _Type;
	public ENUM_ACCESSTERMS_TYPE Type
	{
		get { return _Type; }
		set
		{
			_Type = value;
			string[] Terms = SingleInstance<ClientDataManager>.Instance.getAccessTerms();
			// The array needs at least two entries: index 0 is the personal text and index 1 is
			// the service text.
			PersonalLabel.text = Terms[0];
			ServiceLabel.text = Terms[1];
			AgreeButton.cachedGameObject.SetActive(_Type == ENUM_ACCESSTERMS_TYPE.AGREE);
			CloseButton.cachedGameObject.SetActive(_Type == ENUM_ACCESSTERMS_TYPE.VIEW);
			IsEnableExit = _Type == ENUM_ACCESSTERMS_TYPE.VIEW;
		}
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate OnClickAgree = new EventDelegate();
		// NGUI binds these handlers by method name, so renaming onClickAgree or onClickExit breaks
		// the binding without a compile error.
		OnClickAgree.Set(this, "onClickAgree");
		AgreeButton.onClick.Add(OnClickAgree);

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}

	// 동의 : 약관 시간을 저장하고 닫는다
	void onClickAgree()
	{
		// NewAccessTermsTime must be set before agreeing; otherwise its default 0 is saved.
		AccessTermsTime = NewAccessTermsTime;
		onClickExit();
	}
}
