/// <summary>
/// 메시지 팝업 버튼 콜백
/// </summary>
public delegate void PopupMsgCallBack();
