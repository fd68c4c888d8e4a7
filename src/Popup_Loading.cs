/*
 * Loading popup with touch blocking, no background and no background exit. Each time its UI is
 * refreshed, its child sprites stay hidden for a delay and then fade in.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 로딩
/// </summary>
public class Popup_Loading : PopupInstance<Popup_Loading> 
{
	// 정리
	public enum LoadingType
	{
		Background = 0,
		Basic,
		Type1,
	};
	/// <summary>
	/// PopupInstance reads these static settings before it loads the named prefab.
	/// </summary>
	static Popup_Loading()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/Common/Loading";
	}

	UISprite[] Sprites;					// 로딩 라벨

	private LoadingType _loadingType;	// 로딩 타입

	protected override void onInit()
	{
		base.onInit();
		Sprites = GetComponentsInChildren<UISprite>(true);
		IsEnableExit = false;	// 팝업 종료 불가
	}
	/// <summary>
	/// 타입 변경
	/// </summary>
	/// <param name="loadingType">Loading type.</param>
	public LoadingType loadingType
	{
		get
		{
			return _loadingType;
		}
		set
		{
			_loadingType = value;

			// Background hides every sprite and leaves only the popup. Basic and Type1 both show
			// the sprites. The setter uses Sprites, so it works only after onInit has filled that
			// array.
			switch(loadingType)
			{
			case LoadingType.Background:
				for(int i = 0; i < Sprites.Length; i++)
				{
					Sprites[i].enabled = false;
				}
				break;
			case LoadingType.Basic:
			case LoadingType.Type1:

				for(int i = 0; i < Sprites.Length; i++)
				{
					Sprites[i].enabled = true;
				}
				break;
			}
		}
	}	

	// 업데이트
	protected override void UIUpdate()
	{
		base.UIUpdate();

		// 알파 값 초기화
		for (int i = 0; i < Sprites.Length; i++)
		{
			Sprites[i].alpha = 0.0f;
		}

		// Alphas are reset just above, so each refresh restarts the fade from zero.
		StartCoroutine(LoadingAlphaRountine());
	}

	// 로딩 효과 계산
	IEnumerator LoadingAlphaRountine()
	{
		// 딜레이
		yield return new WaitForSeconds(1f);

		// 알파값 적용
		float time = Time.realtimeSinceStartup;		
		while(true)
		{
			// 알파값 적용
			for (int i = 0; i < Sprites.Length; i++)
			{
				// Alpha grows 2 per second of real time. At 0.25 s it is 0.5, and the loop ends
				// after 0.5 s. Only the one-second delay before it follows scaled time.
				Sprites[i].alpha = (Time.realtimeSinceStartup - time) * 2f;
			}
			if( Time.realtimeSinceStartup - time > 0.5f)
				break;
			yield return null;
		}
	}
}
