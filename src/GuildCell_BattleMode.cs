/*
 * Battle-mode guild lobby cell that declares the three battle-mode kinds switched on by
 * GuildBattleModeGate and holds a list of gates.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildCell_BattleMode : GuildCellBasic
{
    public enum ENUM_GUILD_BATTLEMODE
    {
        HOLY_PLACE_OCCUPATION,
        GREAT_BATTLE,
        GIANT_BATTLE,
    }

    public List<GuildBattleModeGate> BattleGateList;

    protected override void onInit()
    {
        base.onInit();

        // Set after base.onInit so that Type reports BATTLEMODE.
        _type = ENUM_GUILDLOBBY_TYPE.BATTLEMODE;
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public override void SetCellData(string jsonData = "")
    {
        base.SetCellData(jsonData);
    }
}
