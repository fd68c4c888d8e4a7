// Stand-in for the Google Analytics V4 plug-in component: StartSession. Plain: nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public bool SessionStarted { get; private set; }
	public void StartSession() { SessionStarted = true; }
}
