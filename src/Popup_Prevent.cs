using UnityEngine;

/// <summary>
/// 연출 중 터치를 막는 투명 팝업
/// </summary>
public class Popup_Prevent : PopupInstance<Popup_Prevent>
{
	static Popup_Prevent()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Prevent";
	}
}
