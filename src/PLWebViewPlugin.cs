/*
 * Shows a web view in two stages: startWebView saves the URL and asks the Java class WebPlugin to
 * load an activity with the four margins as strings, then runActivityComplete attaches a
 * WebViewObject to this GameObject, applies the same margins and loads the saved URL. Margins must
 * be set before startWebView to reach both stages.
 */
using UnityEngine;

public class PLWebViewPlugin : MonoBehaviour {


    public System.Action<bool> canGoBackCallback;
    public System.Action closeCallback;

    AndroidJavaObject currentActivity;
    string _url = string.Empty;
    WebViewObject _webViewObject;

    /// <summary>
    /// Margins are held in left, top, right, bottom order, and both stages read them by that index.
    /// </summary>
    int[] margins = new int[4];

    static System.Action<string> app;

	public PLWebViewPlugin() {

	}
    public void setMargin(int margin)
    {
        setMargin(margin, margin, margin, margin);
    }

    public void setMargin(int left, int top, int right, int bottom)
    {
        margins[0] = left;
        margins[1] = top;
        margins[2] = right;
        margins[3] = bottom;
    }

    public void startWebView(string url, System.Action<bool> canGoBack = null)
    {
        if (canGoBack != null)
        {
            // A null argument keeps any callback set earlier instead of clearing it.
            canGoBackCallback = canGoBack;
        }
		_url = url;

		// WebView에 표시할 Url을 받아와서 Activity 로 넘겨줍니다.
		AndroidJavaClass playerClass = new AndroidJavaClass("com.selberix.webview.WebPlugin");

        playerClass.CallStatic("loadActivity", url, margins[0].ToString(), margins[1].ToString(), margins[2].ToString(), margins[3].ToString());
    }

    public void runActivityComplete()
    {
        Debug.Log("runActivityComplete");

        WebViewObject webObj = gameObject.AddComponent<WebViewObject>();

        webObj.Init
        (
            msg => 
            {
            },
            false
        );

        webObj.SetMargins(margins[0], margins[1], margins[2], margins[3]);
        webObj.SetVisibility(true);
        webObj.LoadURL(_url);

        // Elsewhere than Android, the script defines window.Unity.call, which signals the app by
        // loading a 'unity:' URL in a short-lived iframe.
        if (Application.platform != RuntimePlatform.Android)
        {
		//웹뷰에서 닫기 이벤트
	        webObj.EvaluateJS
	        (
	            "window.addEventListener('load', function() {" +
	            "\twindow.Unity = {" +
	            "\t\tcall:function(msg) {" +
	            "\t\t\tvar iframe = document.createElement('IFRAME');" +
	            "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
	            "\t\t\tdocument.documentElement.appendChild(iframe);" +
	            "\t\t\tiframe.parentNode.removeChild(iframe);" +
	            "\t\t\tiframe = null;" +
	            "\t\t}" +
	            "\t}" +
	            "}, false);"
	        );
		}
		_webViewObject = webObj;
    }

	public void GoBack() {
		_webViewObject.GoBack ();
	}
    public void CloseWebView()
    {
        // Destroy takes effect after the current frame, so the close callback still runs here.
        GameObject.Destroy(this.gameObject);

        if (closeCallback != null)
        {
            closeCallback();
        }
    }

    public void urlLoading(string canGoBackFlag)
    {
        // true : 돌아가기  false : 닫기
        bool canGoBack = (canGoBackFlag.CompareTo("1") == 0) ? true : false;

        if (canGoBackCallback != null)
        {
            canGoBackCallback(canGoBack);
        }
    }


}
