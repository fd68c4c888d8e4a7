/*
 * Fills a guild summary widget from a GuildData: title, subtitle, emblem, member count and the
 * position of the member icon. SetGuildData activates the object, stores its inputs and then sets
 * each child in turn. The emblem child is a GuildEmblem, also exposed through Emblem.
 */
using UnityEngine;

public class GuildInfoData : Common_Init
{
    public enum ENUM_GUILD_HUMAN_POSITION
    {
        RIGHT,
        LEFT_BOTTOM
    }

    public enum ENUM_GUILD_SUBTITLE_TYPE
    {
        MASTER_NAME,
        GUILD_ADDRESS,
    }

    public GuildData GuildDataInfo
    {
        get
        {
            return _guildDataInfo;
        }
    }

    public GuildEmblem Emblem
    {
        get
        {
            return emblem;
        }
    }

    // Component
    [SerializeField]
    private GuildEmblem emblem;
    [SerializeField]
    private UILabel guileTitle;
    [SerializeField]
    private UILabel guileSubTitle;
    [SerializeField]
    private UISprite humanSprite;
    [SerializeField]
    private UILabel humanLabel;

    // Property
    private ENUM_GUILD_HUMAN_POSITION _humanPos = new ENUM_GUILD_HUMAN_POSITION();
    private ENUM_GUILD_SUBTITLE_TYPE _subTitleType = new ENUM_GUILD_SUBTITLE_TYPE();
    private GuildData _guildDataInfo;

    protected override void onInit()
    {
        base.onInit();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// data and data.GuildInfo are dereferenced without checks, and data.GuildMasterUser is too for
    /// MASTER_NAME.
    /// </summary>
    public void SetGuildData(GuildData data, ENUM_GUILD_SUBTITLE_TYPE subType, ENUM_GUILD_HUMAN_POSITION humanPos = ENUM_GUILD_HUMAN_POSITION.RIGHT)
    {
        cachedGameObject.SetActive(true);

        _guildDataInfo = data;

        _subTitleType = subType;
        _humanPos = humanPos;

        // A null or empty guild name falls back to the literal text Guild Name.
        string name = string.IsNullOrEmpty(data.GuildInfo.Name) ? "Guild Name" : data.GuildInfo.Name;

        string subTitle = string.Empty;

        switch (_subTitleType)
        {
            case ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME:
                subTitle = CommonNew.StrBuilder2.AppendFormat("{0} : {1}", StringManager.Instance.getString("GuildMaster"), data.GuildMasterUser.NickName).ToString();
                guileSubTitle.color = Color.yellow;

                guileSubTitle.cachedGameObject.SetActive(true);
                break;
            // Looks up the main region and the main-sub pair, e.g. RegionMainNo 3 and RegionSubNo
            // 7 look up "3" and "3-7". This subtitle is built, but its label is hidden.
            case ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS:
                string mainRegionID = data.GuildInfo.RegionMainNo.ToString();
                string subRegionID = CommonNew.StrBuilder2.AppendFormat("{0}-{1}", data.GuildInfo.RegionMainNo, data.GuildInfo.RegionSubNo).ToString();

                subTitle = CommonNew.StrBuilder2.AppendFormat("{0} {1}", StringManager.Instance.getGuildRegionString(mainRegionID), StringManager.Instance.getGuildRegionString(subRegionID)).ToString();

                guileSubTitle.color = Color.gray;

                guileSubTitle.cachedGameObject.SetActive(false);
                break;
        }

        emblem.SetEmblemMark(data.GuildInfo.EmblemBgNo, data.GuildInfo.EmblemSymbolNo, data.GuildInfo.EmblemColorNo);

        guileTitle.text = name;
        guileSubTitle.text = subTitle;

        // GuildManager writes the member count into humanLabel.
        SingleInstance<GuildManager>.Instance.SetGuildMemberCount(humanLabel, data.GuildInfo.MemberCount);

        switch (_humanPos)
        {
            case ENUM_GUILD_HUMAN_POSITION.RIGHT:
                // Places the member icon to the right of the title using the title's width: a
                // title at (0,0) with width 200 puts the icon at (240,19).
                Vector3 newPos = guileTitle.cachedTransform.localPosition;
                newPos.x += guileTitle.width;
                newPos.x += 40;
                newPos.y += 19;

                humanSprite.cachedTransform.localPosition = newPos;
                break;
            case ENUM_GUILD_HUMAN_POSITION.LEFT_BOTTOM:
                // This layout clears the subtitle text set above and pins the icon at (108,-5).
                guileSubTitle.text = string.Empty;
                humanSprite.cachedTransform.localPosition = new Vector3(108, -5f);
                break;
        }
    }
}
