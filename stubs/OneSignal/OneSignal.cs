// Stand-in for the OneSignal push-notification plug-in: Init, SendTag, SetSubscription, EnableNotificationsWhenActive.
// Plain: no push service; it keeps what it is told (app id, handler, tags, subscription).
using System.Collections.Generic;
using UnityEngine;

public class OneSignal : MonoBehaviour
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static string AppId { get; private set; }
	public static bool Subscribed { get; private set; }
	public static bool NotificationsWhenActive { get; private set; }
	public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();
	static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate) {
		AppId = appId;
		handler = inNotificationDelegate;
		Subscribed = true;
	}

	public static void SendTag(string tagName, string tagValue) { Tags[tagName] = tagValue; }
	public static void SetSubscription(bool enable) { Subscribed = enable; }
	public static void EnableNotificationsWhenActive(bool enable) { NotificationsWhenActive = enable; }
}
