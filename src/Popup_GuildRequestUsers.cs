/*
 * Popup that lists pending guild join requests in a pooled scroll. Callers pass the request list
 * to setGuildList, which keeps that list by reference, builds the cells once, points each cell at
 * this popup, and refreshes them. The request cells edit the same list and call setGuildList again
 * after a server reply. The popup's only button closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_GuildRequestUsers : PopupInstance<Popup_GuildRequestUsers>
{

	#region variable
	[SerializeField] private UltimateScroll _UltimateScroll;
	[SerializeField] private UIButton _CencelButton;
	public List<Cell_GuildRequestUserData> Cell_GuildRequestUserDataList;
	public List<GuildRequestUserData> GuildRequestUserDataList;
	#endregion

	//--Con
	public Popup_GuildRequestUsers()
	{
	}

	static Popup_GuildRequestUsers()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildRequestUsers/Popup_GuildRequestUsers";
	}

	//--Init
	protected override void onInit()
	{
		//-- 상위 초기화.
		base.onInit();

		//--EVENT_DELEGATE
		EventDelegate OnClick = new EventDelegate();
		OnClick.Set(this, "OnClickButton");
		OnClick.parameters [0].value = _CencelButton;
		_CencelButton.onClick.Add (OnClick);
	}

	protected override void onStart()
	{
		//-- 상위 스타트.
		base.onStart();
	}

	private void OnClickButton(UIButton targetButton)
	{

		//-- 닫기
		if(targetButton == _CencelButton)
		{
			onClickExit();
			return;
		}
	}
	
	public void ResponseGuildData(SimpleJSON.JSONNode json)
	{
		
	}

    #region GuildScroll
    private int getGuildCount()
    {
        return GuildRequestUserDataList.Count;
    }

    private void setGuildCell(int CellIndex, int index)
    {
        // Maps the pooled cell at CellIndex to the data entry at index as the scroll reuses cells.
        Cell_GuildRequestUserDataList[CellIndex].TargetData = GuildRequestUserDataList[index];
    }

    public void setGuildList(List<GuildRequestUserData> dataList)
    {
        // Stored by reference, so removals made by cells are seen by getGuildCount.
        GuildRequestUserDataList = dataList;
		// Position and clip offset are reset before the refresh so the list shows from the top.
		_UltimateScroll.cachedTransform.localPosition = Vector3.zero;
		_UltimateScroll.ScrollView.panel.clipOffset = Vector2.zero;

        if(_UltimateScroll.IsInit == false)
        {
            GameObject objCell = 
				Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildRequestUsers/Cell_GuildRequestUserData") as GameObject;


            Cell_GuildRequestUserDataList = _UltimateScroll.setUltimateScroll<Cell_GuildRequestUserData>(
                    objCell, getGuildCount, setGuildCell);


			for (int i = 0; i < Cell_GuildRequestUserDataList.Count; ++i)
			{
				Cell_GuildRequestUserData info = Cell_GuildRequestUserDataList [i];
				info.DragScrollView.scrollView = _UltimateScroll.ScrollView;
				info.GuildRequestUsersInfo = this;
			}
        }

		_UltimateScroll.CallNotiAllCell ();
		_UltimateScroll.ScrollView.ResetPosition();
    }
    #endregion

}
