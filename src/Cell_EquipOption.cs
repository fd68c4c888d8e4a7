/*
 * A row with left and right text over a background widget, plus an optional decoration line.
 * setLabel writes one side, and CellWidth resizes the background while moving and resizing both
 * labels to match.
 */
using UnityEngine;

public class Cell_EquipOption : Common_Init {
	
	public enum ENUM_LABEL_TYPE
	{
		LEFT,
		RIGHT
	}
	
	public UISprite DecoLine;
	UIWidget BgWidget;
	
	bool _IsDecoLine;
				   
	public UILabel LeftLabel,
	               RightLabel;

	
	public bool IsDecoLine
	{
		get
		{
			return _IsDecoLine;
		}
		set
		{
			_IsDecoLine = value;
			DecoLine.cachedGameObject.SetActive(IsDecoLine);
		}
	}
	
	
	
	public int CellWidth
	{
		get
		{
			return BgWidget.width;
		}
		set
		{
			// Shrinking from 400 to 300 gives an offset of 100: the left label moves right by 50,
			// the right label left by 50, and each loses 100 width. Odd offsets lose the half unit
			// in the integer division.
			int offset =  BgWidget.width - value;
			BgWidget.width = value;
			
			Vector3 LeftLabelPos = LeftLabel.cachedTransform.localPosition;
			LeftLabelPos.x += offset/2;
			LeftLabel.transform.localPosition = LeftLabelPos;
			LeftLabel.width -= offset;
			
			Vector3 RightLabelPos = RightLabel.cachedTransform.localPosition;
			RightLabelPos.x -= offset/2;
			RightLabel.transform.localPosition = RightLabelPos;
			RightLabel.width -= offset;

		}
	}
	
	protected override void onInit ()
	{
		base.onInit ();
		IsDecoLine = false;
		BgWidget = GetComponent<UIWidget>();
	}
	
	public void setLabel(ENUM_LABEL_TYPE Type,string LabelString)
	{
		switch(Type)
		{
		case ENUM_LABEL_TYPE.LEFT :
			LeftLabel.text = LabelString;
			
			break;
		case ENUM_LABEL_TYPE.RIGHT :
			RightLabel.text = LabelString;
			break;
		}
	}
}
