using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 팝업(Common_Popup)과 씬 UI(SceneUI)의 기본.
/// HideUI()로 자기 아래에 깔린 UI를 꺼두고, ShowUI()로 다시 켠다.
/// </summary>
public abstract class UIParent : GlobalNaviUI {
	private static List<UIParent> UIList = new List<UIParent>();

	// 이 UI가 HideUI로 꺼둔 UI
	private List<UIParent> HideList = new List<UIParent>();

	/// <summary>
	/// 다른 UI의 HideUI에 꺼지지 않는지
	/// </summary>
	public bool IsPreventHide {
		get;
		protected set;
	}

	protected override void onInit() {
		base.onInit();
		if (!UIList.Contains(this))
			UIList.Add(this);
	}

	protected override void onExit() {
		ShowUI();
		UIList.Remove(this);
		base.onExit();
	}

	/// <summary>
	/// UI를 켜고 끈다
	/// </summary>
	protected virtual void EnableUI(bool data) {
		cachedGameObject.SetActive(data);
	}

	// 화면 순서 (씬 UI는 팝업보다 항상 아래)
	private int UIOrder {
		get {
			Common_Popup popup = this as Common_Popup;
			if (popup != null && popup.popupScript != null)
				return popup.popupScript.popupDepth;
			return int.MinValue;
		}
	}

	/// <summary>
	/// 이 UI 아래에 보이고 있는 UI를 숨긴다
	/// </summary>
	protected void HideUI() {
		int order = UIOrder;
		UIParent[] list = UIList.ToArray();
		for (int i = 0; i < list.Length; i++) {
			UIParent ui = list[i];
			if (ui == this || ui == null || ui.IsDestroyed || ui.IsPreventHide)
				continue;
			if (!ui.cachedGameObject.activeInHierarchy || ui.UIOrder >= order)
				continue;
			ui.EnableUI(false);
			HideList.Add(ui);
		}
	}

	/// <summary>
	/// HideUI로 숨긴 UI를 다시 보여준다
	/// </summary>
	protected void ShowUI() {
		for (int i = HideList.Count - 1; i >= 0; i--) {
			UIParent ui = HideList[i];
			if (ui != null && !ui.IsDestroyed)
				ui.EnableUI(true);
		}
		HideList.Clear();
	}
}
