/*
 * Copies text to, and reads text from, the Android clipboard through a Java helper class. copyText
 * posts the helper call onto the current activity's UI thread with runOnUiThread. readCopyText
 * calls the helper directly on the calling thread and returns its string.
 */
using UnityEngine;

namespace Selberix
{
    public class PLUtil
    {
        public PLUtil()
        {
        }

        public static void copyText(string text)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass clipClass = new AndroidJavaClass("com.selberix.util.MyClipboardManager");

            var activityRunnable = new AndroidJavaRunnable(() =>
            {
                clipClass.CallStatic("copyText", text);
            });
            activity.Call("runOnUiThread", activityRunnable);
        }

        public static string readCopyText()
        {
            AndroidJavaClass clipClass = new AndroidJavaClass("com.selberix.util.MyClipboardManager");
            return clipClass.CallStatic<string>("readCopyText");
        }
    }
}
