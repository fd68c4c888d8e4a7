/*
 * Fills a grid of day cells with the attendance rewards for the player's guild grade. Each cell is
 * marked as already taken, claimable today, or not yet reached, based on the player's
 * GuildAttendDay and the IsToday flag. Tapping a cell plays its stamp animation and then opens the
 * item-get popup with that day's reward. Closing runs AnimationCallback once and clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 길드 출석부 : 길드 등급별 날짜 보상을 보여주고 오늘 칸을 눌러 받는다. 닫으면 AnimationCallback을 부른다.
/// </summary>
public class Popup_GuildAttendReward : PopupInstance<Popup_GuildAttendReward>
{
	public UIGrid AttendGrid;
	public UIButton CloseButton;
	public UILabel AttendDayLabel;

	/// <summary>
	/// 출석부를 닫을 때 부른다
	/// </summary>
	public Action AnimationCallback;

	List<AttendReward> CellList;
	List<Item> RewardList;

	static Popup_GuildAttendReward()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/Popup_GuildAttendReward";
	}

	protected override void onInit()
	{
		base.onInit();
		CellList = new List<AttendReward>();

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}

	/// <summary>
	/// IsToday : 오늘 보상을 받을 차례로 보여준다
	/// </summary>
	public void setAttend(bool IsToday)
	{
		User Player = MonoSingleInstance<AccountManager>.Instance.Player;
		// Without guild data, the grade 1 rewards are used.
		int GradeNo = Player.GuildData != null ? (int)Player.GuildData.Grade : 1;
		// A null reward list is treated as empty, which hides every cell.
		RewardList = SingleInstance<ClientDataManager>.Instance.getGuildAttendData(GradeNo) ?? new List<Item>();

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_AttendReward/AttendReward") as GameObject;
		while (CellList.Count < RewardList.Count)
		{
			AttendReward Cell = NGUITools.AddChild(AttendGrid.cachedGameObject, CellPrefab).GetComponent<AttendReward>();
			EventDelegate OnClickDay = new EventDelegate(this, "onClickDay");
			OnClickDay.parameters[0].value = Cell;
			Cell.Button.onClick.Add(OnClickDay);
			CellList.Add(Cell);
		}

		int AttendDay = Player.GuildAttendDay;
		AttendDayLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("AttendDay"), AttendDay).ToString();
		for (int i = 0; i < CellList.Count; i++)
		{
			CellList[i].cachedGameObject.SetActive(i < RewardList.Count);
			if (i >= RewardList.Count)
				continue;
			int Day = i + 1;
			CellList[i].setAttendDay(RewardList[i], Day);
			// Example with AttendDay 3: days 1 and 2 are ALREADY, day 3 is GET when IsToday is
			// true and ALREADY when it is false, and days 4 onward are NOT.
			if (Day < AttendDay || (Day == AttendDay && !IsToday))
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.ALREADY);
			else if (Day == AttendDay)
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.GET);
			else
				CellList[i].setAttend(ENUM_ATTEND_REWARD_TYPE.NOT);
		}
		AttendGrid.Reposition();
	}

	// 오늘 칸을 누르면 도장 연출 후 보상을 보여준다
	void onClickDay(AttendReward cell)
	{
		// The index is found by cell identity now and picks the reward from RewardList once the
		// animation ends.
		int Index = CellList.IndexOf(cell);
		cell.AttendAnimation(() => {
			// A cell that is not in the list, or is past the reward count, plays the animation but
			// opens no popup.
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
		// The callback is cleared before it runs, so a second close does not call it again.
		Action Callback = AnimationCallback;
		AnimationCallback = null;
		if (Callback != null)
			Callback();
	}
}
