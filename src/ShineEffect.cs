/*
 * A full-screen flash popup. SetShineEffect colours a transparent sprite a bit larger than the
 * screen and restarts one coroutine. The coroutine waits the delay, raises alpha to full over half
 * the duration and runs OverCallback. It then lowers alpha back to zero over the other half,
 * closes the popup and runs FinishCallback. All timing uses unscaled time.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 화면 번쩍임. Delay 뒤 Duration 의 반 동안 색이 차오르고(OverCallback), 나머지 반 동안 빠진다(FinishCallback)
/// </summary>
public class ShineEffect : PopupInstance<ShineEffect>
{
	public UISprite ShineSprite;

	static ShineEffect()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Common/ShineEffect";
	}

	/// <summary>
	/// color 를 주지 않으면 흰색
	/// </summary>
	public void SetShineEffect(float Delay = 0f, float Duration = 0.5f, Action OverCallback = null, Action FinishCallback = null, Color color = default(Color))
	{
		// default(Color) is transparent black, so only that exact value is replaced by white; any
		// other colour, black included when its alpha is not 0, is kept.
		if (color == default(Color))
			color = Color.white;
		// Starts fully transparent; only the alpha is animated later.
		ShineSprite.color = new Color(color.r, color.g, color.b, 0f);
		// Sized 10 units wider and taller than the screen, rounded up, so the sprite covers the
		// whole screen.
		ShineSprite.width = Mathf.CeilToInt(SingleInstance<PopupManager>.Instance.ScreenSize.x) + 10;
		ShineSprite.height = Mathf.CeilToInt(SingleInstance<PopupManager>.Instance.ScreenSize.y) + 10;
		// A new call stops the running flash, so callbacks of the earlier call are never run.
		StopAllCoroutines();
		StartCoroutine(ShineRoutine(Delay, Duration, OverCallback, FinishCallback));
	}

	private IEnumerator ShineRoutine(float Delay, float Duration, Action OverCallback, Action FinishCallback)
	{
		float time = 0f;
		while (time < Delay)
		{
			// Unscaled time keeps the flash moving even when the game's time scale is 0 or
			// changed.
			time += Time.unscaledDeltaTime;
			yield return null;
		}

		// Example: Duration 0.5 gives 0.25 seconds up and 0.25 down; Duration 0 gives 0.01 each,
		// avoiding division by zero.
		float half = Mathf.Max(0.01f, Duration / 2f);
		for (time = 0f; time < half; time += Time.unscaledDeltaTime)
		{
			ShineSprite.alpha = time / half;
			yield return null;
		}
		// Set to exactly 1 because the loop stops before time reaches half.
		ShineSprite.alpha = 1f;
		if (OverCallback != null)
			OverCallback();

		for (time = 0f; time < half; time += Time.unscaledDeltaTime)
		{
			ShineSprite.alpha = 1f - time / half;
			yield return null;
		}
		ShineSprite.alpha = 0f;

		// The popup closes before FinishCallback runs.
		onClickExit();
		if (FinishCallback != null)
			FinishCallback();
	}
}
