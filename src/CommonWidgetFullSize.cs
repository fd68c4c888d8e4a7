/*
 * On Awake, sizes this object's widget to the popup manager's screen width and defined screen
 * height, each rounded to an integer.
 */
using UnityEngine;

public class CommonWidgetFullSize : MonoBehaviour {
	void Awake () {
		UIWidget Widget = GetComponent<UIWidget>();
		Vector2 Size = SingleInstance<PopupManager>.Instance.ScreenSize;
		
		Widget.width = NGUIManager.RoundToInt(Size.x);
		Widget.height = NGUIManager.RoundToInt(SingleInstance<PopupManager>.Instance.DefineScreenHeight);
	}
}
