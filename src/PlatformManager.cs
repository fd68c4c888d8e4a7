/*
 * Forwards user key, login and purchase calls to the Android or iOS platform singleton chosen by
 * the runtime, and watches for the app pausing and resuming. A pause that lasts at least the
 * game's wait limit logs the player out on resume. A platform event left pending through
 * PlatformEvent is checked a few frames after resume, and its fail callback runs if it is still
 * pending.
 */
using UnityEngine;
using System.Collections;

public class PlatformManager : MonoSingleInstance<PlatformManager>, CommonPlatform
{
    /// <summary>
    /// Resolved on every access; runtimes other than Android and iPhone get null.
    /// </summary>
    private CommonPlatform platform
    {
        get
        {
            CommonPlatform platformTemp = null;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    platformTemp = (CommonPlatform)MonoSingleInstance<AndroidManager>.Instance;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    platformTemp = (CommonPlatform)MonoSingleInstance<iOSManager>.Instance;
                    break;
                default:
                    break;
            }

            return platformTemp;
        }
    }

    public string UserKey
    {
        get
        {
            return platform.UserKey;
        }
    }

    void Start()
    {
        CommonPlatform Plat = platform;
    }

    public void Login(System.Action callback)
    {
        platform.Login(callback);
    }

    public void Purchase(string Id, System.Action<bool> callback)
    {
        platform.Purchase(Id, callback);
    }

    void OnApplicationPause(bool IsPause)
    {
        if (IsPause)
        {
            PauseTime = Time.realtimeSinceStartup;
        }

        else
        {
            StartCoroutine(PlatformRoutine());

            // Example: paused at 100 s and resumed at 400 s with CheckWaitMaxTime 300 gives 300 ≥
            // 300, so the player is logged out and the token is kept.
            if (Scene.FocusScene != null && SingleInstance<GameManager>.Instance.CheckWaitMaxTime <= Time.realtimeSinceStartup - PauseTime)
                Scene.LogOut(false);
        }
    }

    private float PauseTime = 0;

    private bool IsPlatformEvent = false;
    private System.Action PlatformFailCallback = null;

    /// <summary>
    /// Shows Popup_Prevent while an event is pending and hides it when the event is cleared. The
    /// fail callback is replaced on every call and becomes null when omitted.
    /// </summary>
    public void PlatformEvent(bool data, System.Action callback = null)
    {
        IsPlatformEvent = data;
        PlatformFailCallback = callback;

        if (IsPlatformEvent)
        {
            PopupInstance<Popup_Prevent>.Show();
        }
        else
        {
            if (PopupInstance<Popup_Prevent>.IsActive)
                PopupInstance<Popup_Prevent>.Hide();
        }
    }

    private IEnumerator PlatformRoutine()
    {
        // Waits three frames after resume before checking. If the event is still pending and the
        // login type is Facebook, the fail callback runs and the event is cleared.
        yield return null;
        yield return null;
        yield return null;

        if (IsPlatformEvent)
        {
            bool Result = (SingleInstance<GameManager>.Instance.LoginType == GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK);
            if (Result) // SSO 실패 시
            {
                if (PlatformFailCallback != null)
                    PlatformFailCallback();

                PlatformEvent(false);
            }
        }
    }
}
