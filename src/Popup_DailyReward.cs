/*
 * Sets this popup type's shared flags and prefab path once in the static constructor, then wires
 * the exit button's click to onClickExit when the popup initializes.
 */
using SimpleJSON;
using UnityEngine;

public class Popup_DailyReward : PopupInstance<Popup_DailyReward>
{
	public UIButton ExitBtn;

	/// <summary>
	/// Static fields of a generic base are separate for each type argument, so these settings apply
	/// only to Popup_DailyReward.
	/// </summary>
	static Popup_DailyReward()
	{
		PopupInstance<Popup_DailyReward>._IsBg = true;

		PopupInstance<Popup_DailyReward>._IsBgExit = false;

		PopupInstance<Popup_DailyReward>._IsPreventTouch = true;

		PopupInstance<Popup_DailyReward>._PopupName = "Prefabs/UI/Popup/Popup_DailyReward/Popup_DailyReward";
	}

	public Popup_DailyReward()
	{
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate eventDelegate = new EventDelegate();
		// The method is bound by its name as a string, so renaming onClickExit silently breaks the
		// link without a compile error.
		eventDelegate.Set(this, "onClickExit");
		this.ExitBtn.onClick.Add(eventDelegate);
	}
}
