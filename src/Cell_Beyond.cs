using UnityEngine;
using System.Collections;

/// <summary>
/// 초월 슬롯 하나 : 올린 크리처, 성공 확률, 비용, 남은 시간과 상태 버튼
/// </summary>
public class Cell_Beyond : Common_Init
{
	public UIButton Button;
	public UIButton BeyondButton;
	public UILabel BeyondButtonLabel;
	public Cell_ItemDefaultInfo CreatureInfo;
	public UILabel RateLabel;
	public UILabel TimeLabel;
	public CommonPrice Price;
	public UISprite NewIconSprite;
	public UILabel ResultLabel;

	Beyond _UserBeyond;
	public Beyond UserBeyond
	{
		get { return _UserBeyond; }
	}

	float EventValue = 1f;
	int BeforeBeyondLevel;

	/// <summary>
	/// 슬롯 정보. EventRate : 초월 이벤트 배율 (성공 확률)
	/// </summary>
	public void setUserBeyond(Beyond TargetBeyond, float EventRate)
	{
		_UserBeyond = TargetBeyond;
		EventValue = EventRate;
		Ability Creature = _UserBeyond.TargetCreature;

		CreatureInfo.UserObj = Creature;
		RateLabel.cachedGameObject.SetActive(Creature != null);
		Price.cachedGameObject.SetActive(Creature != null);
		if (Creature != null)
		{
			BeforeBeyondLevel = Creature.CharBeyond;
			Beyond.BeyondInfoData Data = SingleInstance<ClientDataManager>.Instance.getBeyondData(Creature.CharBeyond + 1);
			RateLabel.text = CommonNew.StrBuilder.AppendFormat("{0}%", Mathf.Min(100f, Data.BeyondRate * EventValue)).ToString();
			Price.setPrice(Data.BeyondPrice, Item.ENUM_ITEM_BUY_TYPE.BEYOND);
		}
		ResultLabel.cachedGameObject.SetActive(false);
		UpdateStatus(_UserBeyond.BeyondType);
		UpdateNewIcon();
	}

	/// <summary>
	/// 상태 버튼과 남은 시간 표시
	/// </summary>
	public void UpdateStatus(Beyond.ENUM_BEYOND_TYPE Type)
	{
		BeyondButtonLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("Beyond_{0}", Type).ToString());
		BeyondButton.isEnabled = Type != Beyond.ENUM_BEYOND_TYPE.WAITING;
		TimeLabel.cachedGameObject.SetActive(Type == Beyond.ENUM_BEYOND_TYPE.BEYOND_IMMEDIATE);
		StopAllCoroutines();
		if (Type == Beyond.ENUM_BEYOND_TYPE.BEYOND_IMMEDIATE && cachedGameObject.activeInHierarchy)
			StartCoroutine(TimeRoutine());
	}

	IEnumerator TimeRoutine()
	{
		while (_UserBeyond != null && _UserBeyond.BeyondType == Beyond.ENUM_BEYOND_TYPE.BEYOND_IMMEDIATE)
		{
			System.TimeSpan Remain = System.TimeSpan.FromSeconds(RemainTime);
			TimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}", (int)Remain.TotalHours, Remain.Minutes.ToString("00"), Remain.Seconds.ToString("00")).ToString();
			yield return new WaitForSeconds(1f);
		}
		UpdateStatus(_UserBeyond.BeyondType);
	}

	double RemainTime
	{
		get { return System.Math.Max(0, _UserBeyond.BeyondTime - SingleInstance<GameManager>.Instance.NowTime); }
	}

	/// <summary>
	/// 바로 끝내기 비용 : 남은 시간 한 시간마다 BeyondImmediateCash
	/// </summary>
	public int CalculateImmediateCash()
	{
		int PerHour;
		if (!int.TryParse(SingleInstance<ClientDataManager>.Instance.getClientData("BeyondImmediateCash"), out PerHour))
			PerHour = 1;
		return Mathf.Max(1, Mathf.CeilToInt((float)(RemainTime / 3600.0)) * PerHour);
	}

	/// <summary>
	/// 할 일이 있으면 (빈 슬롯에 올릴 크리처가 있거나 초월이 끝남) 새 표시
	/// </summary>
	public void UpdateNewIcon()
	{
		bool IsNew = _UserBeyond != null && (_UserBeyond.BeyondType == Beyond.ENUM_BEYOND_TYPE.BEYOND_END
			|| (_UserBeyond.TargetCreature == null && Popup_Beyond.BeyondCreatureList.Count > 0));
		NewIconSprite.cachedGameObject.SetActive(IsNew);
	}

	/// <summary>
	/// 초월 결과 연출 (등급이 올랐으면 성공)
	/// </summary>
	public void StartBeyondAnimation(Ability Creature)
	{
		bool IsSuccess = Creature != null && Creature.CharBeyond > BeforeBeyondLevel;
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", IsSuccess ? "effect_upgrade" : "effect_fail");
		if (_UserBeyond != null)
			setUserBeyond(_UserBeyond, EventValue);
		ResultLabel.cachedGameObject.SetActive(true);
		ResultLabel.text = SingleInstance<StringManager>.Instance.getString(IsSuccess ? "BeyondSuccess" : "BeyondFail");
		ResultLabel.color = IsSuccess ? Color.yellow : Color.white;
		if (!IsSuccess && Creature != null)
		{
			// a failure: the result popup with the success bonus the creature has gained
			Popup_BeyondResult Result = PopupInstance<Popup_BeyondResult>.Show();
			Result.setEvent(Creature);
			Result.StartAnimation();
		}
	}
}
