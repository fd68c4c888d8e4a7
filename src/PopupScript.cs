using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 화면에 보이는 팝업을 관리하는 스크립트
/// </summary>
public class PopupScript : Common_Init {
	private int _popupDepth;

	private bool IsUpdateDepth; // PopupScript에서 depth 변경에 대해 업데이트 하고 있는지

	public GameObject PreventObj; // 팝업을 종료 시킬 오브젝트

	/// <summary>
	/// PopupDepth 종속 판넬. 	
	/// PopupManager가 PopupDepth를 Depth를 조정을 하기 때문에 PopupDepth +N 으로 
	/// 변경 값을 계산하는게 좋을 듯
	/// </summary>
	private UIPanel[] Panels;
	/// <summary>
	/// 터치 막을 Collider
	/// </summary>
	/// <value>The prevent touch collider.</value>
	public BoxCollider PreventTouchCollider
	{
		get;
		set;
	}
	private UIButton button;

	private Common_Popup _Popup;

	/// <summary>
	/// PopupManager가 팝업에 대한 순서 책정을 해주는 Depth 값
	/// </summary>
	/// <value>The popup depth.</value>
	public int popupDepth
	{
		get
		{ 
			return _popupDepth; 
		}
		set
		{
			// 변수 정리
			_popupDepth = value;
			// 전체 값 업데이트
			UpdateDepth ();
		}
	}
	/// <summary>
	/// 팝업 Depth 과 관련 Depth 중에 최대값
	/// </summary>
	/// <value>The max popup depth.</value>
	public int MaxPopupDepth
	{
		get;
		set;
	}
	/// <summary>
	/// 어떤 팝업의 배경 효과인지(근본 팝업 인지 확인)
	/// </summary>
	/// <value>The popup.</value>
	public bool isBg 
	{ 
		get; 
		set; 
	}
	public Common_Popup Popup
	{
		get { return _Popup; }
		set { _Popup = value; }
	}
	private UISprite _Bg;
	/// <summary>
	/// 팝업 배경 제어
	/// </summary>
	/// <value>The bg.</value>
	public UISprite Bg
	{
		get{ return _Bg; }
	}

	private UIPanel _ParentPanel;
	public UIPanel ParentPanel
	{
		get{ return _ParentPanel; }
	}

	protected override void onInit ()
	{
		base.onInit ();
		_ParentPanel = GetComponent<UIPanel>();
		_Bg = NGUITools.AddChild<UISprite> (cachedGameObject);
		Bg.depth = SingleInstance<PopupManager>.Instance.BgDepth-1;
		Bg.width = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;
		Bg.height = SingleInstance<PopupManager>.Instance.DefineScreenHeight;
	}

	protected override void onUse ()
	{
		base.onUse ();
		// 팝업 추가
		SingleInstance<PopupManager>.Instance.AddPopupList (this);
	}
	protected override void onNotUse ()
	{
		base.onNotUse ();
		// 팝업 종료
		SingleInstance<PopupManager>.Instance.DeletePopupList (this);
	}

	/// <summary>
    /// 팝업 순서 업데이트
    /// </summary>
    public void UpdateDepth()
    {
		// 팝업 각각 값
		int Depth = int.MaxValue;

		// 판넬 정리
		Panels = GetComponentsInChildren<UIPanel>(true);

		List<UIPanel> SortPanels = new List<UIPanel>();
		for(int i = 0; i < Panels.Length; i++)
		{
			if(ParentPanel != Panels[i])
			{
				int Index = 0;
				while(Index < SortPanels.Count)
				{
					if(SortPanels[Index].depth >= Panels[i].depth)
					{
						// 넣기
						break;
					}
					Index++;
				}

			    SortPanels.Insert(Index, Panels[i]);

			}
			else
			{
			    Panels[i].depth = popupDepth;
			    Panels[i].sortingOrder =  Panels[i].depth;
			}
		}

		for(int i = 0; i < SortPanels.Count; i++)
		{
		    SortPanels[i].depth = popupDepth + i + 1;
			SortPanels[i].sortingOrder =  SortPanels[i].depth;
		}
	
	    // 최대 값 변경
	    MaxPopupDepth = popupDepth + SortPanels.Count;
    }

    // 배경 설정
    public void setBackGround()
    {		
		MonoSingleInstance<UIBgManager>.Instance.setBg(Bg);
    }
	/// <summary>
	/// 팝업 지우기
	/// </summary>
	public void removePopup()
	{
		SingleInstance<PopupManager>.Instance.removePopupBg(this);
		DestroyImmediate (cachedGameObject);
	}
	/// <summary>
	/// 팝업시 종료 시키는 버튼 제어
	/// </summary>
	public void EnableBgExit(bool preventTouch, bool isBgExit)
	{
		BoxCollider collider = NGUITools.AddMissingComponent <BoxCollider>(cachedGameObject);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.ResizeCollider();
		}

		if (PreventObj != null)
		{
			if (preventTouch && isBgExit)
			{
				if (button == null)
				{
					button = PreventObj.AddComponent<UIButton>();

					Common_Popup common_Popup = Popup;
					EventDelegate eventDelegate = null;

					if (common_Popup != null)
					{
						eventDelegate = new EventDelegate();
						eventDelegate.Set(common_Popup, "onClickExit");
					}
					else
					{
						eventDelegate = new EventDelegate();
						eventDelegate.Set(this, "onClickExit");
					}

					button.onClick.Add(eventDelegate);
				}
				else
				{
					button.enabled = true;
				}
			}
			else if (button != null)
			{
				button.enabled = false;
			}
		}
	}

	public void AddGlobalNavi(string Title, GlobalNavigation.ENUM_NAVI_TYPE Type = GlobalNavigation.ENUM_NAVI_TYPE.TEXT, bool IsEnableBtn = true, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
	{
		if (Popup.IsEnablePopup)
		{
			GlobalNavigation Navi = GlobalNavigation.AddParent(Popup, Type, IsEnableBtn, ResourceTypes);
			Navi.setTitleText(Title);
			Popup.IsGlobalNavi = true;
		}
	}
	public void setNaviShopCallback(Action callback, string ShopNameTitle)
	{
		GlobalNavigation Navi = GlobalNavigation.NaviObj;
		if (Navi.IsCompareParent(Popup))
		{
			Navi.setShopCallback(callback, ShopNameTitle);
		}
	}

#region UIButton callback

	private void onClickExit()
	{
		SingleInstance<PopupManager>.Instance.removePopup(this, false);
	}
#endregion
}
