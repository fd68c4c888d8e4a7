/*
 * Marks new while the player's arena draft reward flag is set.
 */
using UnityEngine;

public class ArenaNewIcon : NewIcon {

    protected override void UpdateNewIcon()
    {
        IsNew = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.IsArenaDraftReward;
    }


}
