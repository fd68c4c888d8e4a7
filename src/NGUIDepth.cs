/*
 * Keeps a non-NGUI renderer sorted against the NGUI draw calls around it by copying the panel's
 * sorting order and setting its materials one render queue step in front of or behind its parent.
 * Instances sit in a static list while enabled, and Start finds the parent panel and widget. The
 * static UpdateDepth must be called to apply the queues to every registered instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIDepth : Common_Cached
{
	public enum ENUM_NGUI_DEPTH_TYPE
	{
		FRONT,
		BACK
	};

	static List<NGUIDepth> NGUIList = new List<NGUIDepth>();

	public ENUM_NGUI_DEPTH_TYPE type;
	UIPanel ParentPanel;
	UIWidget ParentWidget;
	
	public int AddDepth;

	void Start()
	{
		FindParent ();
    }

	void OnEnable(){
		NGUIList.Add (this);
	}

	void OnDisable(){
		NGUIList.Remove (this);
	}


	public static void UpdateDepth()
	{
		for (int i = 0; i < NGUIList.Count; ++i) {
			NGUIList[i].Depth();
		}
	}


	void Depth()
	{
		// With a drawn parent widget, its draw call's queue is the base: queue 3005 with FRONT and
		// AddDepth 0 gives 3006, and BACK gives 3004.
		if (ParentWidget != null && ParentWidget.drawCall != null) {
			int NewSortOrder = ParentWidget.panel.sortingOrder;
			int NewDepth = 0;
			switch (type) {
			case ENUM_NGUI_DEPTH_TYPE.FRONT:
				NewDepth = ParentWidget.drawCall.renderQueue + 1 + AddDepth;
				break;
			case ENUM_NGUI_DEPTH_TYPE.BACK:
				NewDepth = ParentWidget.drawCall.renderQueue - 1 + AddDepth;
				break;
			}
			
			if (cachedRenderer.sortingOrder != NewSortOrder) {
				cachedRenderer.sortingOrder = NewSortOrder;
			}
			
			// Materials are rewritten only when the first material's queue differs, so repeated
			// UpdateDepth calls skip renderers that are unchanged.
			if (NewDepth != cachedRenderer.material.renderQueue) {
				for (int i = 0; i < cachedRenderer.materials.Length; ++i) {
					cachedRenderer.materials [i].renderQueue = NewDepth;
				}
			}
		} else if (ParentPanel != null) {
			// Without a drawn widget, the panel's first draw call is the base, or 3000 if the
			// panel has none yet.
			int NewSortOrder = ParentPanel.sortingOrder;
			int NewRenderQueue = 3000;

			if (ParentPanel.drawCalls.Count > 0) {
				NewRenderQueue = ParentPanel.drawCalls [0].renderQueue;
			}

			switch (type) {
			case ENUM_NGUI_DEPTH_TYPE.FRONT:
				NewRenderQueue = NewRenderQueue + 1 + AddDepth;
				break;
			case ENUM_NGUI_DEPTH_TYPE.BACK:
				NewRenderQueue = NewRenderQueue - 1 + AddDepth;
				break;
			}

			if (cachedRenderer.sortingOrder != NewSortOrder) {
				cachedRenderer.sortingOrder = NewSortOrder;
			}

			if (NewRenderQueue != cachedGameObject.GetComponent<Renderer>().material.renderQueue) {
				for (int i = 0; i < cachedRenderer.materials.Length; ++i) {
					cachedRenderer.materials [i].renderQueue = NewRenderQueue;
				}
			}
		}
	}

	public void FindParent()
	{
		ParentPanel = NGUITools.FindInParents<UIPanel> (cachedGameObject);
        // The search starts at the parent, so this object's own widget is never picked; a widget
        // that belongs to a different panel than the nearest one is dropped, which switches Depth
        // to panel mode.
        ParentWidget = NGUITools.FindInParents<UIWidget>(cachedTransform.parent);

        if (ParentPanel != null && ParentWidget != null && ParentWidget.panel != ParentPanel)
            ParentWidget = null;
	}

}
