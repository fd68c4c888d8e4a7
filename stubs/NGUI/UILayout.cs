// Stand-in for NGUI: UIGrid, UIScrollView and UIDragScrollView. Nothing is laid out or dragged: Reposition and
// ResetPosition keep state only; MoveRelative moves the view and its panel's clip offset like NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public Arrangement arrangement = Arrangement.Horizontal;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive;
	[SerializeField] bool mReposition;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	/// <summary>Asks for a Reposition on the next Update.</summary>
	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }

	/// <summary>The children, in order (only the active ones when hideInactive).</summary>
	public List<Transform> GetChildList() {
		List<Transform> l = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) {
			Transform c = transform.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) l.Add(c);
		}
		return l;
	}

	/// <summary>Would place the children in cells; nothing is laid out here, the request is cleared.</summary>
	public void Reposition() { mReposition = false; }
	protected virtual void Update() { if (mReposition) Reposition(); }
}

public class UIScrollView : MonoBehaviour {
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>Shifts the content: the view moves by relative and its panel's clip offset the other way.</summary>
	public void MoveRelative(Vector3 relative) {
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}
	/// <summary>Would move the content back to its start; nothing was scrolled by dragging here.</summary>
	public void ResetPosition() { }
	/// <summary>The project's patch: reset to the far end (newest chat line); no layout here either.</summary>
	public void ResetPositionReverse() { }
	/// <summary>Stops the spring easing the view back; there is none here.</summary>
	public void DisableSpring() { }
}

/// <summary>Forwards drags on its object to a scroll view (the nearest one above if none is set).</summary>
public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
	/// <summary>
	/// This only finds the scroll view and never forwards a drag. In NGUI, UIDragScrollView also
	/// passes press, drag and scroll events to it.
	/// </summary>
	protected virtual void OnEnable() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
}
