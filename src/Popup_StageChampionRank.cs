using UnityEngine;

/// <summary>
/// 스테이지 챔피언 순위 팝업 (지역 탭과 순위 유저)
/// </summary>
public class Popup_StageChampionRank : PopupInstance<Popup_StageChampionRank>
{
	/// <summary>
	/// 순위를 나누는 지역 탭
	/// </summary>
	public class AreaTab
	{
		public string AreaName;
	}

	/// <summary>
	/// 순위에 오른 유저 : 순위, 클리어 시간(초)
	/// </summary>
	public class ChampionRankUser
	{
		public User TargetUser;
		public int Rank;
		public double Time;
	}

	public UIButton CloseButton;

	static Popup_StageChampionRank()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageChampionRank";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}
}
