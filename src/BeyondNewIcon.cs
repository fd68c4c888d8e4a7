/*
 * Marks new when Popup_Beyond lists creatures or any player beyond entry is BEYOND_END.
 */
using UnityEngine;

public class BeyondNewIcon : NewIcon {
    protected override void UpdateNewIcon()
    {
        IsNew = Popup_Beyond.BeyondCreatureList.Count > 0 || MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.Find(target => target.BeyondType == Beyond.ENUM_BEYOND_TYPE.BEYOND_END) != null;
    }
}
