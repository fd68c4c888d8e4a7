using UnityEngine;
using System;

/// <summary>
/// 길드 대전 참가 유저 셀 (왼쪽 : 우리 길드, 오른쪽 : 상대 길드, 패널 : 스쿼드 화면의 길드원)
/// </summary>
public class Cell_GuildGreatBattleBasic : Common_Init
{
	public enum ENUM_GUILDGREATBATTLE_BASICCELL_SIDE
	{
		LEFT,
		PANEL,
		RIGHT,
	}

	public UIButton cellButton;
	public UILabel NickLabel;
	public UILabel LevelLabel;
	public Cell_ItemDefaultInfo CreatureInfo;
	public UISprite LifeBadgeSprite1;
	public UISprite LifeBadgeSprite2;
	public UILabel BattleTimeLabel;

	/// <summary>
	/// 이 셀이 들어있는 스크롤
	/// </summary>
	public UltimateScroll ulScrollView { get; set; }

	User _User;
	public User getUser
	{
		get { return _User; }
	}

	/// <summary>
	/// 지금 이 유저에게 싸움을 걸 수 있는지 (다른 전투 중이 아님)
	/// </summary>
	public bool isEnableBattle { get; private set; }

	ENUM_GUILDGREATBATTLE_BASICCELL_SIDE Side;

	public void setData(User TargetUser, ENUM_GUILDGREATBATTLE_BASICCELL_SIDE CellSide)
	{
		_User = TargetUser;
		Side = CellSide;
		isEnableBattle = true;
		if (_User == null)
			return;

		NickLabel.text = _User.NickName;
		SingleInstance<GuildManager>.Instance.SetUserLevelData(LevelLabel, _User.Level.Value);
		CreatureInfo.UserObj = _User.UserGuildData != null ? _User.UserGuildData.GuildCreature : null;

		LifeBadgeSprite1.cachedGameObject.SetActive(false);
		LifeBadgeSprite2.cachedGameObject.SetActive(false);
		BattleTimeLabel.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// 남은 목숨 표시 (1 : 있음)
	/// </summary>
	public void setBadge(int[] Badge)
	{
		if (Side == ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.PANEL)
			return;
		LifeBadgeSprite1.cachedGameObject.SetActive(Badge != null && Badge.Length > 0 && Badge[0] == 1);
		LifeBadgeSprite2.cachedGameObject.SetActive(Badge != null && Badge.Length > 1 && Badge[1] == 1);
	}

	/// <summary>
	/// 다른 유저와 싸우는 중이면 (status != 0) 끝나는 시간까지 전투를 걸 수 없다
	/// </summary>
	public void setBattleEndTime(DateTime EndTime, int Status)
	{
		TimeSpan Remain = EndTime - DateTime.Now;
		isEnableBattle = Status == 0 || Remain.TotalSeconds <= 0;
		BattleTimeLabel.cachedGameObject.SetActive(!isEnableBattle);
		if (!isEnableBattle)
			BattleTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}", Remain.Minutes.ToString("00"), Remain.Seconds.ToString("00")).ToString();
	}
}
