/*
 * Pulses EffectSprite's alpha between full and a given minimum until StopEffect stops the loop and
 * hides the sprite.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 켜진 버튼의 반짝임. StartEffect(최소 알파 %, 한 번 깜빡이는 시간) 동안 EffectSprite 의 알파가 오르내린다
/// </summary>
public class ButtonOnEffect : Common_Cached
{
	public UISprite EffectSprite;

	public void StartEffect(int MinAlphaPercent, float Period)
	{
		StopAllCoroutines();
		if (EffectSprite == null)
			return;
		EffectSprite.cachedGameObject.SetActive(true);
		if (cachedGameObject.activeInHierarchy)
			StartCoroutine(EffectRoutine(MinAlphaPercent / 100f, Mathf.Max(0.01f, Period)));
	}

	public void StopEffect()
	{
		StopAllCoroutines();
		if (EffectSprite != null)
			EffectSprite.cachedGameObject.SetActive(false);
	}

	private IEnumerator EffectRoutine(float MinAlpha, float Period)
	{
		float time = 0f;
		while (true)
		{
			time += Time.unscaledDeltaTime;
			// Scaling by 2 / Period makes one fade down and back take Period seconds: with Period
			// 1 the minimum is reached at 0.5 s. Unscaled time keeps it pulsing while time scale
			// is zero.
			float t = Mathf.PingPong(time * 2f / Period, 1f);
			EffectSprite.alpha = Mathf.Lerp(1f, MinAlpha, t);
			yield return null;
		}
	}
}
