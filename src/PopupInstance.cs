using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// Popup을 관리하는 싱글톤 기반의 시스템
/// </summary>
public abstract class PopupInstance<T> : Common_Popup where T : PopupInstance<T>
{
	/// <summary>
	/// 팝업 클래스의 이름.
	/// 자식 클래스에서 무조건 설정할것
	/// </summary>
	protected static string _PopupName;
	/// <summary>
	/// 터치 방지 인지
	/// </summary>
	protected static bool _IsPreventTouch = true;
	/// <summary>
	/// 배경 표시 여부
	/// </summary>
	protected static bool _IsBg = true;
	/// <summary>
	/// 배경 클릭시 종료 여부
	/// </summary>
	protected static bool _IsBgExit = false;

	private bool IsUIUpdate;    // 팝업이 업데이트 상태 여부

	protected List<Common_Popup> ChildPopupList;

	// 모든 씬에 대한 팝업 ( <<SceneName, Popup)
	private static Dictionary<string, T> ScenePopupDic = new Dictionary<string, T>();
	private static bool IsInit = false;

	// 팝업이 있는 씬 이름
	private string PopupSceneName;

	// 현제 씬 이름
	private static string FocusSceneName
	{
		get
		{
			return Scene.FocusSceneName;
		}
	}
	// 지금 팝업 
	private static T TargetPopup(string SceneName = null)
	{
		if (string.IsNullOrEmpty(SceneName))
		{
			SceneName = FocusSceneName;
		}

		if (ScenePopupDic.ContainsKey(SceneName))
			return ScenePopupDic[SceneName];
		else
			return null;
	}


	/// <summary>
	/// 팝업 여부
	/// </summary>
	public static bool IsActive
	{
		get
		{
			T PopupObj = Popup();
			return PopupObj.popupScript.cachedGameObject.activeSelf;
		}
	}

	/// <summary>
	/// 팝업 생성
	/// </summary>
	/// <returns>The popup.</returns>
	public static T Popup()
	{
		Init();

		// 팝업이 없으면 생성
		if (TargetPopup() == null)
		{
			// 팝업 불러 오기
			GameObject Prefab = Resources.Load(_PopupName) as GameObject;

			ScenePopupDic.Add(FocusSceneName, SingleInstance<PopupManager>.Instance.addPopup(Prefab, false, false, false, true).GetComponent<T>());
			ScenePopupDic[FocusSceneName].PopupSceneName = FocusSceneName;

			// 비활성화
			ScenePopupDic[FocusSceneName].popupScript.cachedGameObject.SetActive(false);
		}
		return TargetPopup();
	}

	protected override void onExit()
	{
		base.onExit();
		if (IsGlobalNavi)
		{
			GlobalNavigation.Remove(this);
		}
		ScenePopupDic.Remove(PopupSceneName);
	}
	protected virtual void ShowProcess()
	{
		ShowPopup();
	}

	protected void ShowPopup()
	{
		if (_IsBg)
		{
			var Bg = SingleInstance<PopupManager>.Instance.AddPopupBg(popupScript);
		}

		// 터치 방지 여부
		popupScript.PreventTouchCollider.enabled = _IsPreventTouch;
		// 뒤로 가기 여부
		popupScript.EnableBgExit(_IsPreventTouch, _IsBgExit);

		// 팝업 순서 변경
		popupScript.popupDepth = SingleInstance<PopupManager>.Instance.PopupNowDepth;
		popupScript.cachedGameObject.SetActive(true);
	}

	/// <summary>
	/// 팝업을 보여 준다
	/// </summary>
	public static T Show()
	{
		T PopupObj = Popup();
		if (PopupObj.IsEnablePopup)
		{
			PopupObj.ShowProcess();
		}
		return PopupObj;
	}
	private static void Init()
	{
		if (!IsInit)
		{
			typeof(T).TypeInitializer.Invoke(null, null);
			IsInit = true;
		}
	}

	/// <summary>
	/// 팝업을 숨긴다
	/// </summary>
	public static void Hide()
	{
		Hide(FocusSceneName);
	}
	public static void Hide(string SceneName)
	{
		if (TargetPopup(SceneName) != null)
		{
			TargetPopup(SceneName).onClickExit();
		}
	}

	protected override void onInit()
	{
		base.onInit();
		IsUIUpdate = true;
		ChildPopupList = new List<Common_Popup>();
	}
	// 종료 처리 
	protected override void onClickExit()
	{
		base.onClickExit();
		ClearChildPopup();

		if (IsGlobalNavi)
		{
			GlobalNavigation.RemoveParent(popupScript.Popup);
		}

		// 팝업 재활용 (꺼딘 상태임)
		ShowUI();
		// 되살림
		SingleInstance<PopupManager>.Instance.removePopupBg(popupScript);
		popupScript.cachedGameObject.SetActive(false);
		// 팝업 업데이트
		IsUIUpdate = true;
	}

	protected override void onStart()
	{
		base.onStart();
		RepositionWidget();
	}
	// 활성 될때마다 팝업 업데이트
	protected override void onEnter()
	{
		base.onEnter();
		if (IsUIUpdate)
		{
			UIUpdate();
			IsUIUpdate = false;
		}
	}

	// UI 업데이트
	protected virtual void UIUpdate()
	{

	}

	/// <summary>
	/// 컨트롤 관리 해야할 팝업을 추가 시킨다.
	/// </summary>
	/// <param name="child">Child.</param>
	protected void PushChildPopup(Common_Popup child)
	{
		if (!ChildPopupList.Contains(child))
		{
			ChildPopupList.Add(child);
		}
	}
	// 자식 팝업 정리
	protected void ClearChildPopup()
	{
		for (int i = 0; i < ChildPopupList.Count; i++)
		{
			ChildPopupList[i].Remove();
		}
		ChildPopupList.Clear();
	}
	/// <summary>
	/// Debug용 팝업 배경 애니메이션 ( ITween 보다 TweenManager 사용 추천 )
	/// </summary>
	protected void StartBgAnimation()
	{
		// 테스트용으로만 쓰길 권장
		popupScript.Bg.alpha = 0f;

		Hashtable Table = new Hashtable();

		Table.Add("looptype", iTween.LoopType.none);
		Table.Add("easetype", iTween.EaseType.easeOutCubic);
		Table.Add("time", 0.3f);
		Table.Add("onupdatetarget", cachedGameObject);
		Table.Add("onupdate", "onUpdateBgAlpha");

		Table.Add("from", 0);
		Table.Add("to", 1);

		Table.Add("oncompletetarget", cachedGameObject);
		Table.Add("oncomplete", "onFinishBgAlpha");

		iTween.ValueTo(cachedGameObject, Table);
	}
	// 배경 알파 업데이트
	private void onUpdateBgAlpha(float value)
	{
		popupScript.Bg.alpha = value;
	}
	// 배경 알파 완료
	protected virtual void onFinishBgAlpha()
	{
		HideUI();
	}
}
