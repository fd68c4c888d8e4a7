/*
 * Lets the player pick a guild region from a scrolling list, either a main region or a sub region
 * within one main region. SetRegionType is the entry point: it clears the shared selection, resets
 * the scroll, and builds the region list by probing string keys. It then fills the scroll and
 * preselects the entry that matches the creating cell's last region. Confirm passes the selected
 * region's main and sub numbers to the guild-creation cell and closes; cancel only closes; both
 * clear the selected cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_GuildRegion : PopupInstance<Popup_GuildRegion>
{
	#region variable

    [SerializeField] private UltimateScroll UlScrollView;
    [SerializeField] private UIButton CancelButton;
	[SerializeField] private UIButton ConfirmButton;

    private List< GuildRegion> GuildRegionDataList;
    private List<Cell_GuildRegion> Cell_GuildRegionDataList;
    private ENUM_REGION_TYPE regionType;

	public enum ENUM_REGION_TYPE
	{
        MAIN,//--큰지역
        SUB,//--작은지역
	}

    #endregion

    public Cell_GuildRegion saveRegionCell;
	//--Con
	public Popup_GuildRegion()
	{
	}

	static Popup_GuildRegion()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildRegion/Popup_GuildRegion";
	} 

	//--Init
	protected override void onInit()
	{
		//-- 상위 초기화.
		base.onInit();

		EventDelegate OnClick = new EventDelegate();
		OnClick.Set(this, "OnClickButton");
		OnClick.parameters [0].value = ConfirmButton;
		ConfirmButton.onClick.Add (OnClick);

		EventDelegate OnClick3 = new EventDelegate();
		OnClick3.Set(this, "OnClickButton");
		OnClick3.parameters [0].value = CancelButton;
		CancelButton.onClick.Add (OnClick3);
    }

	protected override void onStart()
	{
		//-- 상위 스타트.
		base.onStart();
	}

	protected override void UIUpdate()
	{
        base.UIUpdate();
        UlScrollView.ScrollView.ResetPosition();
    }

    #region GuildScroll
    private int getGuildCount()
    {
        return GuildRegionDataList.Count;
    }

    private void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildRegionDataList[CellIndex].TargetData = GuildRegionDataList[index];
    }

    public void setGuildList(bool IsReposition = true)
    {
        // The scroll and its pooled cells are built once; later calls only refresh the cells from
        // GuildRegionDataList.
        if (UlScrollView.IsInit == false)
        {
            GameObject objCell 
				= Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildRegion/Cell_RegionData") as GameObject;

            Cell_GuildRegionDataList = UlScrollView.setUltimateScroll<Cell_GuildRegion>(
                    objCell, getGuildCount, setGuildCell);


			// Each pooled cell drags the shared scroll view and keeps a reference back to this
			// popup.
			for (int i = 0; i < Cell_GuildRegionDataList.Count; ++i)
			{
				Cell_GuildRegion info = Cell_GuildRegionDataList [i];
				info.DragScrollView.scrollView = UlScrollView.ScrollView;
				info.PopupGuildRegion = this;
			}
        }
		UlScrollView.CallNotiAllCell();
        UlScrollView.ScrollView.ResetPosition();
        // Preselection checks the pooled cells' current data: MAIN matches the creating cell's
        // last main number, SUB its last sub number, and the first match becomes the selection.
        for (int i = 0; i < Cell_GuildRegionDataList.Count; ++i)
        {
            Cell_GuildRegion info = Cell_GuildRegionDataList[i];
            GuildRegion gr = info.TargetData;
            if (regionType == ENUM_REGION_TYPE.MAIN)
            {
                if (gr.RegionMain == CellGuildCreateArea.LastRegionMain)
                {
                    Cell_GuildRegion.SelectedCellDataNo = info.TargetData.DataNo;
                    Cell_GuildRegion.SelectedCell = info;
                    info.UpdateSelectedInfo();
                    break;
                }
            }
            else
            {
                if (gr.RegionSub == CellGuildCreateArea.LastRegionSub)
                {
                    Cell_GuildRegion.SelectedCellDataNo = info.TargetData.DataNo;
                    Cell_GuildRegion.SelectedCell = info;
                    info.UpdateSelectedInfo();
                    break;
                }
            }
        }
    }
    #endregion

    #region ProcessGuildRegion
    /// <summary>
    /// Adds regions with consecutive numbers from the starting value until a key is missing from
    /// the region strings; MAIN with keys 1 to 5 yields five entries and stops at 6.
    /// </summary>
    private void InitRegionData(int dataNo = 1, int dataSubNo = 1)
    {
        GuildRegionDataList = new List<GuildRegion>();
        switch (this.regionType)
        {
            case ENUM_REGION_TYPE.MAIN:
                while (true)
                {
                    string regionKey = CommonNew.StrBuilder2.AppendFormat("{0}", dataNo).ToString();
                    if (SingleInstance<StringManager>.Instance.IsExistKeyRegion(regionKey))
                    {
                        GuildRegionDataList.Add(new GuildRegion(this.regionType, dataNo));
                        string txt = SingleInstance<StringManager>.Instance.getGuildRegionString(dataNo.ToString());
                        dataNo++;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                break;
            // SUB keeps the main number fixed and counts sub numbers from dataSubNo, so main 2
            // probes 2-1, 2-2 and onward until a key is absent.
            case ENUM_REGION_TYPE.SUB:
                while (true)
                {
                    string regionKey = CommonNew.StrBuilder2.AppendFormat("{0}-{1}", dataNo, dataSubNo).ToString();
                    if (SingleInstance<StringManager>.Instance.IsExistKeyRegion(regionKey))
                    {
                        GuildRegionDataList.Add(new GuildRegion(this.regionType, dataNo, dataSubNo));
                        string txt = SingleInstance<StringManager>.Instance.getGuildRegionString(dataNo.ToString());
                        dataSubNo++;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                break;
        }
    }

	private Cell_GuildCreate CellGuildCreateArea;
    public void SetRegionType(ENUM_REGION_TYPE type, Cell_GuildCreate cellGuildCreate, int subMainNo = 1)
    {
		CellGuildCreateArea = cellGuildCreate;
        // The selection is cleared before the list is rebuilt, so preselection in setGuildList
        // starts fresh.
        Cell_GuildRegion.SelectedCellDataNo = 0;
        Cell_GuildRegion.SelectedCell = null;
        UlScrollView.ScrollView.cachedTransform.localPosition = Vector3.zero;
        UlScrollView.ScrollView.panel.clipOffset = Vector2.zero;

        this.regionType = type;
        // subMainNo becomes the starting main number; for SUB it is the main region whose subs are
        // listed.
        InitRegionData(subMainNo);

        setGuildList();
    }
    #endregion


    private void OnClickButton(UIButton targetButton)
	{
		if(targetButton == ConfirmButton)
		{
			if (Cell_GuildRegion.SelectedCell != null)
			{
                Cell_GuildRegion.SelectedCell.UpdateSelectedInfo();
				// Hands the chosen main and sub numbers to the guild-creation cell through
				// Cell_GuildCreate's static reference; MAIN entries carry sub 1.
				Cell_GuildCreate.Cell_GuildCreateArea.SetRegionData(Cell_GuildRegion.SelectedCell.TargetData.RegionMain , Cell_GuildRegion.SelectedCell.TargetData.RegionSub);
			}
			onClickExit ();
		}
		else if(targetButton == CancelButton)
		{
            onClickExit();

        }
        // Cleared after either button, so the next opening starts without a selected cell.
        Cell_GuildRegion.SelectedCell = null;
    }
}
