/*
 * Starts OneSignal push notifications, with HandleNotification registered as the callback for
 * incoming notifications.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Selberix
{
    public class PLNotification : OneSignal
    {
        const string APPID = ""; // 앱아이디
        const string googleProjectNumber = ""; // googlePN

        public PLNotification()
        {
        }

        public void init ()
        {
            OneSignal.Init (string.Empty, string.Empty, HandleNotification);
        }

        void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            Debug.Log ("GameControllerExample:HandleNotification:message" + message);
            string debugString = "Notification opened with text: " + message;

            // When extra data is present, a "discount" entry takes precedence over
            // "actionSelected" in the text built for the notification.
            if (additionalData != null)
            {
                if (additionalData.ContainsKey("discount"))
                    debugString = (string)additionalData["discount"];
                else if (additionalData.ContainsKey("actionSelected"))
                    debugString = "Pressed ButtonId: " + additionalData["actionSelected"];
            }
        }
    }
}
