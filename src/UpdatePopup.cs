using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 서버 응답 등으로 유저 정보가 바뀌었을때 updatePopup()을 받는 UI의 기본
/// 활성화 되어 있는 UI는 바로 업데이트하고, 꺼져 있는 UI는 다시 켜질 때 업데이트 한다
/// </summary>
public abstract class UpdatePopup : Common_Init {
	private static List<UpdatePopup> UpdateList = new List<UpdatePopup>();

	private bool IsReservedUpdate;  // 꺼져 있을때 알람을 받았는지

	/// <summary>
	/// 알람으로 업데이트 받을지 여부 (연출 중에는 끈다)
	/// </summary>
	protected bool IsEnableUpdate {
		get;
		set;
	}

	protected override void onInit() {
		base.onInit();
		IsEnableUpdate = true;
		if (!UpdateList.Contains(this))
			UpdateList.Add(this);
	}

	protected override void onEnter() {
		base.onEnter();
		if (IsReservedUpdate && IsEnableUpdate) {
			IsReservedUpdate = false;
			updatePopup();
		}
	}

	// 꺼지면 연출 중에 막아둔 업데이트를 다시 받는다
	protected override void onNotUse() {
		base.onNotUse();
		IsEnableUpdate = true;
	}

	protected override void onExit() {
		base.onExit();
		UpdateList.Remove(this);
	}

	/// <summary>
	/// 유저 정보 갱신
	/// </summary>
	protected virtual void updatePopup() {
	}

	// 알람 한개 처리
	private void Alarm() {
		if (IsDestroyed || this == null)
			return;
		if (cachedGameObject.activeInHierarchy && IsEnableUpdate)
			updatePopup();
		else
			IsReservedUpdate = true;
	}

	/// <summary>
	/// 모든 UpdatePopup 갱신
	/// </summary>
	public static void updatePopupAlarm() {
		UpdatePopup[] list = UpdateList.ToArray();
		for (int i = 0; i < list.Length; i++)
			list[i].Alarm();
	}

	/// <summary>
	/// 유저 상태(재화, 레벨)를 보여주는 UI만 갱신
	/// </summary>
	public static void UpdateStatusPopupAlarm() {
		UpdatePopup[] list = UpdateList.ToArray();
		for (int i = 0; i < list.Length; i++) {
			if (list[i] is GlobalNavigation)
				list[i].Alarm();
		}
	}
}
