/*
 * Provides static NGUI helpers: one lines up a parent's active direct child widgets in a
 * horizontal row, the other rounds a float to an integer with halves going away from zero.
 * WidgetsSort measures the row's total width first, then places each widget in child order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIManager
{
    //Center : pivot포지션의 위치에 따라 오브젝트들을 균등하게 배치한다.
    //Left : pivot포지션의 위치에 따라 오브젝트들을 균등하게 배치한다.
    public static void WidgetsSort(GameObject parent, float Gap, UIWidget.Pivot SortType = UIWidget.Pivot.Center)
    {
        List<UIWidget> activeChild = new List<UIWidget>();
        float ResultWidth = 0f;
        bool First = true;

        UIWidget[] Wlist = parent.GetComponentsInChildren<UIWidget>(true);

        Transform T = parent.transform;
        int Length = T.childCount;
        for (int i = 0; i < Length; ++i)
        {
            UIWidget temp = T.GetChild(i).GetComponent<UIWidget>();

            // Children without a UIWidget, or whose own active flag is off, are left out of both
            // the width and the layout.
            if (temp == null || temp.cachedGameObject.activeSelf == false)
                continue;

            // Width is scaled by local x scale, and the gap is added only between widgets, so
            // widths 100 and 50 with gap 10 total 160.
            ResultWidth += temp.width * temp.cachedTransform.localScale.x;
            if (First == false)
            {
                ResultWidth += Gap;
            }
            else
            {
                First = false;
            }
            activeChild.Add(temp);
        }
        // Sort types other than Center and Left keep left at 0, so the row starts at the parent
        // origin.
        float left = 0;
        switch (SortType)
        {
            case UIWidget.Pivot.Center:
                left = (-ResultWidth / 2f);
                break;
            case UIWidget.Pivot.Left:
                // The row then ends at x = 0.
                left = -ResultWidth;
                break;
        }

        for (int i = 0, imax = activeChild.Count; i < imax; ++i)
        {
            UIWidget widget = activeChild[i];
            Vector3 v = widget.cachedTransform.localPosition;
            float currWidth = widget.width * widget.cachedTransform.localScale.x;

            // The x value puts the widget's left edge at left: with a centered row of 160, a
            // 100-wide center-pivot widget gets x = -30, then left moves to 30.
            switch (widget.pivot)
            {
                ///중심위치
                case UIWidget.Pivot.Top:
                case UIWidget.Pivot.Center:
                case UIWidget.Pivot.Bottom:
                    widget.cachedTransform.localPosition = new Vector3(left + currWidth / 2f, v.y, v.z);
                    break;
                ///왼쪽 위치
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                    widget.cachedTransform.localPosition = new Vector3(left, v.y, v.z);
                    break;
                ///오른쪽 위치
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomRight:
                    widget.cachedTransform.localPosition = new Vector3(left + currWidth, v.y, v.z);
                    break;
            }
            left += (currWidth + Gap);
        }
    }


    public static int RoundToInt(float value)
    {
        // The fraction keeps the sign of value, so 2.5 gives 3, -2.5 gives -3 and -2.4 gives -2.
        float _float = value - (int)value;
        if (_float >= 0.5)
            value += 1;
        else if (_float <= -0.5)
            value -= 1;
        return (int)value;
    }

}
