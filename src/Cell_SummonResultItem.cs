/*
 * A summon result card that starts face down. UserItem fills the item info and a rarity-colored
 * name, InitCard puts the cover back, and StartCoverEvent plays a two-step flip. The cover shrinks
 * horizontally over FlipTime, then the item info widens while the name fades in. The callback runs
 * only after the card is fully open.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 소환 결과 카드 (덮개를 뒤집으면 얻은 크리처/장비가 보인다)
/// </summary>
public class Cell_SummonResultItem : Common_Init
{
	public UISprite CoverSprite;
	public Cell_ItemDefaultInfo ItemInfo;
	public UILabel NameLabel;

	const float FlipTime = 0.2f;

	CommonObj _UserItem;
	public CommonObj UserItem
	{
		get { return _UserItem; }
		set
		{
			_UserItem = value;
			ItemInfo.UserObj = _UserItem;
			NameLabel.text = _UserItem != null ? _UserItem.ObjectName : string.Empty;
			if (_UserItem != null)
				NameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(_UserItem.ObjectRarity);
		}
	}

	/// <summary>
	/// 덮인 상태로 되돌린다
	/// </summary>
	public void InitCard()
	{
		// Stops a flip still in progress so it can't overwrite the reset scale and alpha.
		StopAllCoroutines();
		CoverSprite.cachedGameObject.SetActive(true);
		CoverSprite.cachedTransform.localScale = Vector3.one;
		ItemInfo.cachedGameObject.SetActive(false);
		NameLabel.alpha = 0f;
	}

	/// <summary>
	/// 카드를 뒤집고, 다 뒤집히면 callback을 부른다
	/// </summary>
	public void StartCoverEvent(Action callback)
	{
		StartCoroutine(CoverRoutine(callback));
	}

	IEnumerator CoverRoutine(Action callback)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_card_open");

		// Unscaled time lets the flip run while time scale is zero. Each half lasts 0.2 seconds.
		for (float Elapsed = 0f; Elapsed < FlipTime; Elapsed += Time.unscaledDeltaTime)
		{
			CoverSprite.cachedTransform.localScale = new Vector3(1f - Elapsed / FlipTime, 1f, 1f);
			yield return null;
		}
		CoverSprite.cachedGameObject.SetActive(false);
		ItemInfo.cachedGameObject.SetActive(true);

		for (float Elapsed = 0f; Elapsed < FlipTime; Elapsed += Time.unscaledDeltaTime)
		{
			float Rate = Elapsed / FlipTime;
			ItemInfo.cachedTransform.localScale = new Vector3(Rate, 1f, 1f);
			NameLabel.alpha = Rate;
			yield return null;
		}
		// The loop ends just short of 1, so the final scale and alpha are set exactly here.
		ItemInfo.cachedTransform.localScale = Vector3.one;
		NameLabel.alpha = 1f;

		if (callback != null)
			callback();
	}
}
