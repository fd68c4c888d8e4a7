/// <summary>
/// 로비 왼쪽 버튼 (LobbyObj.LeftBtns 의 순서)
/// </summary>
public enum LEFT_BTN_TYPE
{
	QUEST,
	RANKING,
	MAIL,
	RESTORE,
	SHOP,
	FACEBOOK,
	FRIEND,
	CHALLENGE,
}
