using UnityEngine;
using System.Collections;

/// <summary>
/// 시작 로고 화면들(SplashEventBasic)을 차례로 보여 주고 IntroScene 으로 간다
/// </summary>
public class SplashBasic : Common_Cached
{
	public SplashEventBasic[] SplashEvents;
	public UISprite BlackSprite;
	public float ShowTime = 2f;
	public string NextSceneName = "IntroScene";

	private int EventIndex = -1;

	void Start()
	{
		if (SplashEvents == null)
			SplashEvents = GetComponentsInChildren<SplashEventBasic>(true);
		for (int i = 0; i < SplashEvents.Length; i++)
		{
			SplashEvents[i].SetSphashBasic(this);
			SplashEvents[i].cachedGameObject.SetActive(false);
		}
		SetBlackEffect(true);
		StartCoroutine(NextRoutine(0f));
	}

	/// <summary>
	/// 검은 화면을 덮거나(true) 걷는다(false)
	/// </summary>
	public void SetBlackEffect(bool IsBlack)
	{
		if (BlackSprite != null)
			BlackSprite.alpha = IsBlack ? 1f : 0f;
	}

	/// <summary>
	/// 지금 로고를 ShowTime 보여 준 뒤 다음 로고로 (끝이면 다음 씬)
	/// </summary>
	public void NextSplashEvent()
	{
		StartCoroutine(NextRoutine(ShowTime));
	}

	private IEnumerator NextRoutine(float Wait)
	{
		yield return new WaitForSeconds(Wait);
		SetBlackEffect(true);
		if (EventIndex >= 0 && EventIndex < SplashEvents.Length)
			SplashEvents[EventIndex].cachedGameObject.SetActive(false);

		EventIndex++;
		if (EventIndex < SplashEvents.Length)
			SplashEvents[EventIndex].StartEvent();
		else
			UnityEngine.SceneManagement.SceneManager.LoadScene(NextSceneName);
	}
}
