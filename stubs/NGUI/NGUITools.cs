// Stand-in for NGUI: NGUITools (children, components, activity), NGUIText (colour codes, [..] symbols) and RealTime.
using UnityEngine;

public static class NGUITools {
	/// <summary>An empty child object under the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent) {
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>An instance of the prefab under the parent: parent's layer, position zero, scale one (name keeps "(Clone)").</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab);
		if (go != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go) {
		if (parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>A new child object carrying a T, named after T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component {
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new child UISprite (100x100) of the atlas; depth int.MaxValue = in front of the object's other widgets.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue) {
		if (depth == int.MaxValue) {
			depth = 0;
			if (go != null) foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
		}
		UISprite sprite = AddChild<UISprite>(go);
		sprite.width = 100;
		sprite.height = 100;
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component {
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	/// <summary>The first T on the object or above it (inactive objects included).</summary>
	public static T FindInParents<T>(GameObject go) where T : Component { return go != null ? FindInParents<T>(go.transform) : null; }

	public static T FindInParents<T>(Transform trans) where T : Component {
		for (Transform t = trans; t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>Tells the widgets under the object that they moved to another panel; nothing is batched here, so nothing to redo.</summary>
	public static void MarkParentAsChanged(GameObject go) { }

	/// <summary>
	/// This stub always destroys at once. NGUI's DestroyImmediate calls Object.DestroyImmediate
	/// only in the editor and Object.Destroy elsewhere.
	/// </summary>
	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
}

public static class NGUIText {
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	/// <summary>"RRGGBB" for a colour, as used in [RRGGBB] label markup.</summary>
	public static string EncodeColor24(Color c) {
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
		return ((r << 16) | (g << 8) | b).ToString("X6");
	}

	/// <summary>If a markup symbol ([b], [-], [ff0000], [url=..] …) starts at index, moves index past it and returns true.</summary>
	public static bool ParseSymbol(string text, ref int index) {
		if (text == null || index < 0 || index >= text.Length || text[index] != '[') return false;
		int end = text.IndexOf(']', index + 1);
		if (end < 0) return false;
		string s = text.Substring(index + 1, end - index - 1);
		bool ok;
		switch (s) {
			case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
			case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
				ok = true; break;
			default:
				ok = s.StartsWith("url=") || ((s.Length == 2 || s.Length == 6 || s.Length == 8) && IsHex(s));
				break;
		}
		if (ok) index = end + 1;
		return ok;
	}

	static bool IsHex(string s) { foreach (char ch in s) if (!System.Uri.IsHexDigit(ch)) return false; return true; }
}

/// <summary>Time that ignores the time scale.</summary>
public static class RealTime {
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
