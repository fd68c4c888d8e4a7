// Stand-in for the publisher's Android plug-ins that the game reaches through AndroidJavaClass: the clipboard
// (com.selberix.util.MyClipboardManager) and the web view activity (com.selberix.webview.WebPlugin.loadActivity), which
// opens at once and tells the game's "WebViewObject" (PLWebViewPlugin.runActivityComplete) to show its page.
using UnityEngine;

namespace Selberix
{
	public static class PLJavaPlugins
	{
		/// <summary>The text on the phone's clipboard.</summary>
		public static string Clipboard;

		internal static void CallStatic(string className, string method, object[] args)
		{
			switch (className + "." + method)
			{
				case "com.selberix.util.MyClipboardManager.copyText": Clipboard = (string)args[0]; break;
				case "com.selberix.webview.WebPlugin.loadActivity":
					GameObject web = GameObject.Find("WebViewObject");
					if (web != null) web.SendMessage("runActivityComplete");
					break;
			}
		}
	}
}
