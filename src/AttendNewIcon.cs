/*
 * Marks new while the player's IsAttend flag is true.
 */
using UnityEngine;

public class AttendNewIcon : NewIcon {
	protected override void UpdateNewIcon()
	{
		IsNew = MonoSingleInstance<AccountManager>.Instance.Player.IsAttend;
	}
}
