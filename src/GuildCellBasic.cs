/*
 * Base for guild lobby cells: subclasses set _type in onInit so that Type reports their kind, and
 * SetCellData stores the raw JSON string.
 */
using UnityEngine;

public class GuildCellBasic : Common_Init
{
    public ENUM_GUILDLOBBY_TYPE Type
    {
        get
        {
            return _type;
        }
    }

    protected ENUM_GUILDLOBBY_TYPE _type = new ENUM_GUILDLOBBY_TYPE();
    private string _jsonData = string.Empty;

    protected override void onInit()
    {
        base.onInit();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public virtual void SetCellData(string jsonData = "")
    {
        _jsonData = jsonData;
    }
}
