/*
 * Shows the rewards of a summon, craft or option change as cards that flip one after another.
 * setReward fills a grid from a reusable cell pool and hides the buttons. It then starts a
 * coroutine that waits for each card's flip callback before showing the buttons. When a pull and a
 * positive count are passed, Retry closes this popup and opens the summon confirmation for the
 * same pull. Closing also removes any craft effect popup that was handed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 소환/제작/옵션 변경으로 얻은 크리처, 장비를 카드로 뒤집어 보여주는 팝업
/// </summary>
public class Popup_SummonResult : PopupInstance<Popup_SummonResult>
{
	public UIGrid ResultGrid;
	public GameObject ButtonArea;
	public UIButton ConfirmButton;
	public UIButton RetryButton;
	public UILabel RetryLabel;

	List<Cell_SummonResultItem> CellList;
	List<CommonObj> RewardList;
	Item_Pull RetryPull;
	int RetryCount;
	Ability RetryFixedCreature;
	Popup_EquipMakeEffect MakeEffect;

	static Popup_SummonResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_SummonResult";
	}

	protected override void onInit()
	{
		base.onInit();
		CellList = new List<Cell_SummonResultItem>();
		RewardList = new List<CommonObj>();

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);

		EventDelegate OnClickRetry = new EventDelegate();
		OnClickRetry.Set(this, "onClickRetry");
		RetryButton.onClick.Add(OnClickRetry);
	}

	/// <summary>
	/// 얻은 목록을 보여준다. pull이 있으면 같은 소환을 다시 할 수 있다. MakeEffect가 있으면 닫을 때 제작 연출도 닫는다.
	/// </summary>
	public void setReward(List<CommonObj> list, Item_Pull pull = null, int count = 0, Ability FixedCreature = null, Popup_EquipMakeEffect makeEffect = null)
	{
		// Copying the list keeps later edits by the caller from changing what is shown. A null
		// list shows nothing.
		RewardList = new List<CommonObj>(list ?? new List<CommonObj>());
		RetryPull = pull;
		RetryCount = count;
		RetryFixedCreature = FixedCreature;
		MakeEffect = makeEffect;

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Summon/Cell_SummonResultItem") as GameObject;
		// The pool only grows. For example, with 10 cells already built and 3 rewards, no cells
		// are added and cells 3 to 9 are hidden below.
		while (CellList.Count < RewardList.Count)
			CellList.Add(NGUITools.AddChild(ResultGrid.cachedGameObject, CellPrefab).GetComponent<Cell_SummonResultItem>());

		for (int i = 0; i < CellList.Count; i++)
		{
			bool IsUse = i < RewardList.Count;
			CellList[i].cachedGameObject.SetActive(IsUse);
			if (IsUse)
			{
				CellList[i].UserItem = RewardList[i];
				CellList[i].InitCard();
			}
		}
		ResultGrid.Reposition();

		// The buttons stay hidden until OpenRoutine has flipped every card.
		ButtonArea.SetActive(false);
		RetryButton.cachedGameObject.SetActive(RetryPull != null && RetryCount > 0);
		if (RetryButton.cachedGameObject.activeSelf)
			RetryLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRetry"), RetryCount).ToString();

		// Stopping the earlier routine lets a second setReward restart the flipping from the first
		// card.
		StopAllCoroutines();
		StartCoroutine(OpenRoutine());
	}

	// 카드를 차례로 뒤집는다
	IEnumerator OpenRoutine()
	{
		for (int i = 0; i < RewardList.Count && i < CellList.Count; i++)
		{
			bool IsOpen = false;
			// Each card sets IsOpen through its callback, so the next card waits until this one
			// finishes.
			CellList[i].StartCoverEvent(() => IsOpen = true);
			while (!IsOpen)
				yield return null;
		}
		ButtonArea.SetActive(true);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty);
	}

	// 같은 소환 다시 하기
	void onClickRetry()
	{
		// These are read before onClickExit, because exiting clears RetryPull.
		Item_Pull Pull = RetryPull;
		Ability Fixed = RetryFixedCreature;
		onClickExit();

		Popup_SummonConfirm Confirm = PopupInstance<Popup_SummonConfirm>.Show();
		Confirm.FixedCreature = Fixed;
		// A retry is never offered as a free pull.
		Confirm.setPullConfirm(Pull, false);
	}

	protected override void onClickExit()
	{
		StopAllCoroutines();
		// The effect reference is taken and cleared before the base exit, then removed afterwards,
		// so it is removed at most once per setReward.
		Popup_EquipMakeEffect Effect = MakeEffect;
		MakeEffect = null;
		RetryPull = null;
		base.onClickExit();
		if (Effect != null)
			Effect.Remove();
	}
}
