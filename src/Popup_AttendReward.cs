/*
 * Attendance board. onInit reads rewards from INFO_ATTEND in attend_no order and builds one grid
 * cell per parsed reward, numbered from day 1, each wired to onClickDay. setAttend marks every
 * cell as already taken, ready to take, or not yet, based on the player's AttendDay. Tapping a
 * cell plays its stamp animation and then shows the matching reward in Popup_ItemGet. Closing runs
 * AnimationCallback once and clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 출석부 : 날짜별 보상을 보여주고, 오늘 보상 칸을 눌러 받는다. 닫으면 AnimationCallback을 부른다.
/// </summary>
public class Popup_AttendReward : PopupInstance<Popup_AttendReward>
{
	public UIGrid AttendGrid;
	public UIButton CloseButton;
	public UILabel AttendDayLabel;

	/// <summary>
	/// 출석부를 닫을 때 부른다
	/// </summary>
	public Action AnimationCallback;

	/// <summary>
	/// CellList and RewardList share indexes: cell i shows RewardList[i] and day i + 1.
	/// </summary>
	List<AttendReward> CellList;
	List<Item> RewardList;

	static Popup_AttendReward()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_AttendReward/Popup_AttendReward";
	}

	protected override void onInit()
	{
		base.onInit();
		CellList = new List<AttendReward>();
		RewardList = new List<Item>();

		// 출석 보상 (INFO_ATTEND : 날짜 순)
		DataTable Result = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_ATTEND order by attend_no asc");
		for (int i = 0; Result != null && i < Result.Rows.Count; i++)
		{
			Item Reward = SingleInstance<GameManager>.Instance.MakeObjForString((string)Result.Rows[i]["attend_reward"]) as Item;
			// Rows whose reward string does not yield an Item are skipped, so the days after a
			// skipped row move up by one, because day numbers follow list position and not
			// attend_no.
			if (Reward != null)
				RewardList.Add(Reward);
		}

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_AttendReward/AttendReward") as GameObject;
		for (int i = 0; i < RewardList.Count; i++)
		{
			AttendReward Cell = NGUITools.AddChild(AttendGrid.cachedGameObject, CellPrefab).GetComponent<AttendReward>();
			Cell.setAttendDay(RewardList[i], i + 1);
			EventDelegate OnClickDay = new EventDelegate(this, "onClickDay");
			OnClickDay.parameters[0].value = Cell;
			Cell.Button.onClick.Add(OnClickDay);
			CellList.Add(Cell);
		}
		AttendGrid.Reposition();

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}

	/// <summary>
	/// IsToday : 오늘 보상을 받을 차례로 보여준다
	/// </summary>
	public void setAttend(bool IsToday)
	{
		int AttendDay = MonoSingleInstance<AccountManager>.Instance.Player.AttendDay;
		AttendDayLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("AttendDay"), AttendDay).ToString();
		for (int i = 0; i < CellList.Count; i++)
		{
			int Day = CellList[i].Day;
			// With AttendDay 5 and IsToday true, days 1–4 are ALREADY, day 5 is GET and day 6
			// onward is NOT; with IsToday false, day 5 is ALREADY as well.
			if (Day < AttendDay || (Day == AttendDay && !IsToday))
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.ALREADY);
			else if (Day == AttendDay)
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.GET);
			else
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.NOT);
		}
	}

	// 오늘 칸을 누르면 도장 연출 후 보상을 보여준다
	void onClickDay(AttendReward cell)
	{
		// The index is taken before the animation starts; a cell not in CellList gives -1, and the
		// range check then skips the reward popup.
		int Index = CellList.IndexOf(cell);
		cell.AttendAnimation(() => {
			if (Index >= 0 && Index < RewardList.Count)
			{
				Popup_ItemGet ItemGet = PopupInstance<Popup_ItemGet>.Show();
				ItemGet.setGetList(new List<CommonObj> { RewardList[Index] });
				ItemGet.ShowReward();
			}
		});
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		// The field is cleared before the call, so the callback runs only once even if exit is
		// triggered again.
		Action Callback = AnimationCallback;
		AnimationCallback = null;
		if (Callback != null)
			Callback();
	}
}
