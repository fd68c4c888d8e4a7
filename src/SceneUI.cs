/*
 * Sorts the navigation panel one below the popups' default depth on start, and leaves
 * GlobalNavigation on exit.
 */
using UnityEngine;
using static CommonNew;

public class SceneUI : UIParent
{
	protected override void onStart ()
	{
		base.onStart ();

		NaviPanel.sortingOrder = SingleInstance<PopupManager>.Instance.DefaultDepth - 1;
	}

	protected override void onExit ()
	{
		base.onExit ();
		
		GlobalNavigation.Remove( this );
	}
}
