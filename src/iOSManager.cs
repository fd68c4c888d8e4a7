/*
 * Stubs CommonPlatform for iOS: UserKey returns null, and Login and Purchase return without ever
 * calling their callbacks.
 */
using UnityEngine;

public class iOSManager : MonoSingleInstance<iOSManager>, CommonPlatform
{
    #region CommonPlatformInterface
    public string UserKey
    {
        get
        {
            return null;
        }
    }

    public void Login(System.Action callback)
    {
        return;
    }

    public void Purchase(string Id, System.Action<bool> callback)
    {
        return;
    }
    #endregion
}
