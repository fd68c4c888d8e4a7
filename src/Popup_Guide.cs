/*
 * Shows a message with a row of action buttons plus a cancel button. Each action button closes the
 * popup and then runs its own callback. Buttons are cloned from the hidden GuideButton template
 * and kept for reuse. Each clone is bound to its own index in BtnDataList, which every call to
 * setMessage replaces.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 안내 메시지와 이동 버튼들을 보여주는 팝업
/// </summary>
public class Popup_Guide : PopupInstance<Popup_Guide>
{
	/// <summary>
	/// 안내 버튼 정보 (버튼 이름, 눌렀을 때 할 일)
	/// </summary>
	public class GuideBtnData
	{
		public string BtnName;
		public Action Callback;

		public GuideBtnData(string name, Action callback)
		{
			BtnName = name;
			Callback = callback;
		}
	}

	public UILabel MessageLabel;
	public UIGrid ButtonGrid;
	public UIButton GuideButton;
	public UIButton CancelButton;
	public UILabel CancelLabel;

	List<UIButton> ButtonList;
	List<UILabel> ButtonLabelList;
	/// <summary>
	/// The current button data. Its indexes line up with ButtonList and ButtonLabelList.
	/// </summary>
	GuideBtnData[] BtnDataList;

	static Popup_Guide()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guide";
	}

	protected override void onInit()
	{
		base.onInit();
		ButtonList = new List<UIButton>();
		ButtonLabelList = new List<UILabel>();
		// The template stays hidden. Only its clones appear in the grid.
		GuideButton.cachedGameObject.SetActive(false);

		EventDelegate OnClickCancel = new EventDelegate();
		OnClickCancel.Set(this, "onClickExit");
		CancelButton.onClick.Add(OnClickCancel);
	}

	public void setMessage(string Message, GuideBtnData[] BtnData)
	{
		setMessage(Message, null, BtnData);
	}

	public void setMessage(string Message, string CancelString, GuideBtnData[] BtnData)
	{
		MessageLabel.text = Message;
		// A null or empty CancelString falls back to the localized Cancel text.
		CancelLabel.text = string.IsNullOrEmpty(CancelString) ? SingleInstance<StringManager>.Instance.getString("Cancel") : CancelString;
		// Null BtnData is treated as no buttons, so every existing button is hidden.
		BtnDataList = BtnData ?? new GuideBtnData[0];

		while (ButtonList.Count < BtnDataList.Length)
		{
			UIButton Btn = NGUITools.AddChild(ButtonGrid.cachedGameObject, GuideButton.cachedGameObject).GetComponent<UIButton>();
			UILabel Label = Btn.GetComponentInChildren<UILabel>(true);
			// A clone without a label gets a new one, so ButtonLabelList stays index-aligned with
			// ButtonList.
			if (Label == null)
				Label = NGUITools.AddChild<UILabel>(Btn.cachedGameObject);

			EventDelegate OnClickGuide = new EventDelegate(this, "onClickGuideBtn");
			// The index is fixed when the button is made. For example, the third clone always
			// reports 2.
			OnClickGuide.parameters[0].value = ButtonList.Count;
			Btn.onClick.Add(OnClickGuide);

			ButtonList.Add(Btn);
			ButtonLabelList.Add(Label);
		}

		for (int i = 0; i < ButtonList.Count; i++)
		{
			// A null entry hides its own button, and later buttons keep their indexes.
			bool IsUse = i < BtnDataList.Length && BtnDataList[i] != null;
			ButtonList[i].cachedGameObject.SetActive(IsUse);
			if (IsUse)
				ButtonLabelList[i].text = BtnDataList[i].BtnName;
		}
		ButtonGrid.Reposition();
	}

	void onClickGuideBtn(int Index)
	{
		// The callback is fetched before closing. An out-of-range or null entry just closes the
		// popup.
		Action Callback = (BtnDataList != null && Index < BtnDataList.Length && BtnDataList[Index] != null) ? BtnDataList[Index].Callback : null;
		onClickExit();
		if (Callback != null)
			Callback();
	}
}
