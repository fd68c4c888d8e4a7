/*
 * Shows the cost being spent as a label that rises and fades out from a given world position.
 * After 0.6 seconds it closes itself and passes the stored server data to the callback.
 * StartAnimation builds one line for each positive price and restarts the coroutine.
 * AnimationRoutine sets the label's alpha and height from the elapsed unscaled time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using SimpleJSON;

/// <summary>
/// 입장 비용이 빠져나가는 연출 후 콜백을 부르는 팝업
/// </summary>
public class Popup_PriceAnimation : PopupInstance<Popup_PriceAnimation>
{
	public class PriceData
	{
		public float Price;
		public Item.ENUM_ITEM_BUY_TYPE PriceType;

		public PriceData(float price, Item.ENUM_ITEM_BUY_TYPE type)
		{
			Price = price;
			PriceType = type;
		}
	}

	public UILabel PriceLabel;
	public UISprite PriceIcon;

	const float AniTime = 0.6f;
	const float MoveHeight = 80f;

	JSONNode _Data;
	Action<JSONNode> _Callback;

	static Popup_PriceAnimation()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_PriceAnimation";
	}

	/// <summary>
	/// StartPos(월드 좌표)에서 비용을 보여주고 연출이 끝나면 callback(data)를 부른다
	/// </summary>
	public void StartAnimation(Vector3 StartPos, JSONNode data, Action<JSONNode> callback, params PriceData[] PriceList)
	{
		_Data = data;
		_Callback = callback;

		StringBuilder Builder = CommonNew.StrBuilder;
		// Null and non-positive prices are skipped. For example, prices of 1500 and 300 produce
		// the two lines -1,500 and -300.
		for (int i = 0; PriceList != null && i < PriceList.Length; i++)
		{
			if (PriceList[i] == null || PriceList[i].Price <= 0)
				continue;
			if (Builder.Length > 0)
				Builder.Append('\n');
			Builder.AppendFormat("-{0:#,0}", PriceList[i].Price);
		}
		PriceLabel.text = Builder.ToString();
		// The icon uses the first entry's price type as its sprite name.
		PriceIcon.cachedGameObject.SetActive(PriceList != null && PriceList.Length > 0);
		if (PriceIcon.cachedGameObject.activeSelf)
			PriceIcon.spriteName = PriceList[0].PriceType.ToString();

		// The world position is set here, and the routine then moves the label in local space from
		// wherever it lands.
		PriceLabel.cachedTransform.position = StartPos;
		// Stops any earlier run, so a reused popup does not finish twice.
		StopAllCoroutines();
		StartCoroutine(AnimationRoutine());
	}

	IEnumerator AnimationRoutine()
	{
		Vector3 From = PriceLabel.cachedTransform.localPosition;
		float Elapsed = 0f;
		while (Elapsed < AniTime)
		{
			// Example: at 0.3 s the rate is 0.5, so alpha is 0.5 and the label is 40 units up.
			// Unscaled time keeps it running even when the time scale is 0.
			float Rate = Elapsed / AniTime;
			PriceLabel.alpha = 1f - Rate;
			PriceLabel.cachedTransform.localPosition = From + new Vector3(0f, MoveHeight * Rate, 0f);
			yield return null;
			Elapsed += Time.unscaledDeltaTime;
		}

		// The callback and data are copied and cleared before closing, so the callback runs once
		// with this run's data.
		Action<JSONNode> Callback = _Callback;
		JSONNode Data = _Data;
		_Callback = null;
		_Data = null;
		onClickExit();
		if (Callback != null)
			Callback(Data);
	}
}
