/*
 * Marks new when the player's NewBookList has entries, and rechecks each time the icon is entered.
 */
using UnityEngine;

public class CreatureNewIcon : NewIcon {

    protected override void onEnter()
    {
        base.onEnter();
        updatePopup();
    }

		protected override void UpdateNewIcon ()
		{
        IsNew = MonoSingleInstance<AccountManager>.Instance.Player.NewBookList.Count > 0;
    }
}
