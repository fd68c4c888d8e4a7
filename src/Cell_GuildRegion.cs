/*
 * Shows one selectable region entry in a scrolling list and keeps a single selection across all
 * entries through static fields. Assigning TargetData writes the region text to the label and
 * repaints the highlight. A click records the entry's DataNo as the selected number, repaints the
 * previously selected cell to its off state, then repaints this one as on.
 */
using UnityEngine;

public class Cell_GuildRegion : Common_Init
{
	[SerializeField] private UIButton CellButton;
	[SerializeField] private UILabel RegionLabel;
    [SerializeField] private UISprite BgSprite;

	/// <summary>
	/// Shared by every cell; matching on DataNo lets a reused cell show the highlight only while it
	/// holds the selected region.
	/// </summary>
	public static int SelectedCellDataNo;
	public static Cell_GuildRegion SelectedCell;
	public UIDragScrollView DragScrollView;

    private GuildRegion regionData;
    private Popup_GuildRegion.ENUM_REGION_TYPE RegionType;

	public GuildRegion TargetData
	{
		get
		{
			return regionData;
		}
		set
		{
			regionData = value;
            SetRegionData(regionData);
            UpdateSelectedInfo();
        }
	}

	public Popup_GuildRegion PopupGuildRegion;

	//--Init
	protected override void onInit()
	{
		base.onInit ();

		EventDelegate OnClick = new EventDelegate();
		OnClick.Set(this, "OnClickButton");
		OnClick.parameters [0].value = CellButton;
		CellButton.onClick.Add (OnClick);
	}

	protected override void onStart()
	{
		base.onStart ();
	}

	private void SetRegionData(GuildRegion data)
	{
		regionData = data;
        RegionLabel.text = regionData.RegionText;
	}

	private void OnClickButton(UIButton targetButton)
	{
		SelectedCellDataNo = regionData.DataNo;
		// Runs after SelectedCellDataNo changes, so the old cell compares against the new number
		// and turns off.
		if (SelectedCell != null)
		    SelectedCell.UpdateSelectedInfo();
		SelectedCell = this;
		UpdateSelectedInfo();
	}

	public void UpdateSelectedInfo()
	{
        if (regionData != null)
        {
		    if (SelectedCellDataNo == regionData.DataNo)
		    {
		        BgSprite.spriteName = "btn_popup_loca_on";
                RegionLabel.color = new Color(74f / 255f, 25f / 255f, 0f, 1);
            }
		    else
		    {
		        BgSprite.spriteName = "btn_popup_loca_off";
                RegionLabel.color = Color.white;
            }
        }
    }
}
