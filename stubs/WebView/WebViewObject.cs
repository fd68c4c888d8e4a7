// Stand-in for unity-webview's WebViewObject: Init, LoadURL, EvaluateJS, SetMargins, SetVisibility, GoBack.
// Plain: no browser; it keeps the url, margins, visibility and history.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	readonly List<string> history = new List<string>();

	public string Url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }
	public bool Visibility { get; private set; }
	public int[] Margins = new int[4];

	public void Init(Action<string> cb, bool transparent) { callback = cb; }
	public void LoadURL(string url) { history.Add(url); }
	public void EvaluateJS(string js) { }
	public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }
	public void SetVisibility(bool v) { Visibility = v; }
	public void GoBack() { if (history.Count > 1) history.RemoveAt(history.Count - 1); }
}
