using UnityEngine;

/// <summary>
/// 길드 정보 화면의 '나' 탭 : 내 길드 직책과 활동 기록
/// </summary>
public class Area_GuildMyInfo : Common_Init
{
	public UILabel NickNameLabel;
	public UILabel LevelLabel;
	public UILabel GuildClassLabel;
	public Cell_ItemDefaultInfo GuildCreatureInfo;
	public Area_MyDonation WeekData;
	public Area_MyDonation TotalData;

	/// <summary>
	/// 지금 유저의 길드 정보를 보여준다
	/// </summary>
	public void SetUserData()
	{
		User Player = MonoSingleInstance<AccountManager>.Instance.Player;
		UserGuild Data = Player.UserGuildData;

		NickNameLabel.text = Player.NickName;
		SingleInstance<GuildManager>.Instance.SetUserLevelData(LevelLabel, Player.Level.Value);
		GuildClassLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("GuildClass{0}", (int)Data.GuildClass).ToString());
		GuildCreatureInfo.UserObj = Data.GuildCreature;
		WeekData.SetMyDonationData(Popup_GuildDonation.ENUM_TYPE_DATE.WEEK, Data);
		TotalData.SetMyDonationData(Popup_GuildDonation.ENUM_TYPE_DATE.TOTAL, Data);
	}
}
