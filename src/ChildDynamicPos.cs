/*
 * Places a UI object on one axis at an edge of its nearest ancestor UIWidget, at half or full of
 * that widget's width or height, plus Padding. Every live instance adds itself to a shared static
 * list in Awake and removes itself in OnDestroy. This lets UpdatePos reposition all of them at
 * once. Each instance also places itself once in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildDynamicPos : MonoBehaviour {

    public enum ENUM_PARENT_ANCHOR_TYPE
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM
    }

    public ENUM_PARENT_ANCHOR_TYPE ParentAnchorType;

    public enum ENUM_PARENT_SIZE
    {
        HALF, WHOLE
    }

    public ENUM_PARENT_SIZE ParentSize;

    public float Padding;

    /// <summary>
    /// Shared by all instances across scenes. It holds exactly the objects that have run Awake and
    /// not yet been destroyed.
    /// </summary>
    static List<ChildDynamicPos> posList = new List<ChildDynamicPos>();

    void Awake()
    {
        posList.Add(this);
    }

    void OnDestroy()
    {
        posList.Remove(this);
    }


    void Start()
    {
        updatePosition();
    }

    public void updatePosition()
    {
        // The search starts at the parent's GameObject, so this requires transform.parent to be
        // non-null. When no UIWidget is found, the position is left untouched.
        UIWidget parent = NGUITools.FindInParents<UIWidget>(transform.parent.gameObject);

        if (parent != null)
        {

            float width = 0;

            // LEFT and BOTTOM negate the size so the child goes to the negative side of the
            // parent's centre. For example, LEFT on a 200-wide parent with HALF and Padding 10
            // gives -200 / 2 + 10 = -90.
            switch (ParentAnchorType)
            {
                case ENUM_PARENT_ANCHOR_TYPE.LEFT:
                case ENUM_PARENT_ANCHOR_TYPE.RIGHT:
                    width = parent.width;
                    if (ParentAnchorType == ENUM_PARENT_ANCHOR_TYPE.LEFT)
                    {
                        width *= -1;
                    }
                    break;
				case ENUM_PARENT_ANCHOR_TYPE.TOP:
				case ENUM_PARENT_ANCHOR_TYPE.BOTTOM:
					width = parent.height;
					if (ParentAnchorType == ENUM_PARENT_ANCHOR_TYPE.BOTTOM)
					{
                        width *= -1;
					}
					break;
            }

            switch (ParentSize)
            {
                case ENUM_PARENT_SIZE.HALF:
                    width /= 2;
                    break;
                case ENUM_PARENT_SIZE.WHOLE:
                    break;
            }

            // Only x is replaced for LEFT/RIGHT and only y for TOP/BOTTOM. The other axes keep
            // their local values.
            Vector3 pos = transform.localPosition;
            switch (ParentAnchorType)
            {
                case ENUM_PARENT_ANCHOR_TYPE.LEFT:
                case ENUM_PARENT_ANCHOR_TYPE.RIGHT:
                    pos.x = width + Padding;
                    
                    break;

                case ENUM_PARENT_ANCHOR_TYPE.TOP:
                case ENUM_PARENT_ANCHOR_TYPE.BOTTOM:
                    pos.y = width + Padding;
                    break;
            }

            transform.localPosition = pos;


        }
            

      
    }

    /// <summary>
    /// Re-runs placement for every registered instance, for use after parent widgets change size.
    /// </summary>
    public static void UpdatePos()
    {
        foreach (ChildDynamicPos pos in posList)
        {
            pos.updatePosition();
        }
    }
}
