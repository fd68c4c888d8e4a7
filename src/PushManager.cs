/*
 * Keeps two push notification preferences, general and night, and saves every change to client
 * data under "PushNoti" and "PushNightNoti". Start initializes OneSignal with an app id picked by
 * the game's develop type, turns on notifications while the app is active, then restores both
 * flags. When no value is stored yet, it writes a default first: general push on, which also
 * subscribes through OneSignal, and night push off.
 */
using UnityEngine;

public class PushManager : MonoSingleInstance<PushManager>
{
    private bool _IsPush = false;
    private bool _IsPushNight = false;

    public bool IsPush
    {
        get { return _IsPush; }
        set 
        { 
            _IsPush = value;
            // ToString yields "True" or "False", which is the form Start later hands to
            // bool.Parse.
            SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNoti", this.IsPush.ToString());
        }
    }

    public bool IsPushNight
    {
        get { return _IsPushNight; }
        set
        {
            _IsPushNight = value;
            SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNightNoti", this.IsPushNight.ToString());
        }
    }

    private void Start()
    {
        switch (SingleInstance<GameManager>.Instance.DevelopType)
        {
            case GameManager.ENUM_GAME_DEVELOP_TYPE.SERVER_DEV:
            case GameManager.ENUM_GAME_DEVELOP_TYPE.BALANCE_DEV:
                // Server and balance dev builds share one app id, and release uses another; any
                // other develop type skips Init.
                OneSignal.Init("YOUR_ONESIGNAL_DEV_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
                break;
            case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE:
                OneSignal.Init("YOUR_ONESIGNAL_RELEASE_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
                break;
        }

        OneSignal.EnableNotificationsWhenActive(true);

        string getNoti = SingleInstance<ClientDataManager>.Instance.getGameClientData("PushNoti");
        if( string.IsNullOrEmpty( getNoti ) )
        {
            getNoti = "True";
            SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNoti", getNoti);

            IsEnablePush(true);
        }
        // On later launches the stored string is parsed and written back through the setter, and
        // OneSignal.SetSubscription is not called here.
        IsPush = bool.Parse( getNoti );

        string getNightNoti = SingleInstance<ClientDataManager>.Instance.getGameClientData("PushNightNoti");
        if (string.IsNullOrEmpty(getNightNoti))
        {
            getNightNoti = "False";
            SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNightNoti", getNightNoti);

            IsEnablePushNight(false);
        }
        IsPushNight = bool.Parse(getNightNoti);
    }

    public void IsEnablePushNight(bool data)
    {
        IsPushNight = data;
        // The "night" tag is sent as "0" when night push is on and as an empty string when it is
        // off.
        SendTag("night", IsPushNight ? "0" : string.Empty);
    }

    void SendTag(string key, string value)
    {
        OneSignal.SendTag(key, value);
    }

    public void IsEnablePush(bool data)
    {
        OneSignal.SetSubscription(data);
    }

    /// <summary>
    /// Passed to OneSignal.Init as the notification callback; its body is empty, so received
    /// notifications trigger no game-side action.
    /// </summary>
    void HandleNotification(string message, System.Collections.Generic.Dictionary<string, object> additionalData, bool isActive)
    {

    }
}
