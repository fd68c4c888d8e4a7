using UnityEngine;

/// <summary>
/// 전투 입장 화면의 버프 / 포션 셀 (보유 수 또는 가격, 선택 표시)
/// </summary>
public class Cell_BattleBuff : Common_Init
{
	public UIButton Button;
	public UISprite BuffSprite;
	public UILabel NameLabel;
	public UILabel CountLabel;
	public CommonPrice Price;
	public UISprite SelectSprite;

	Buff _UserBuff;
	public Buff UserBuff
	{
		get { return _UserBuff; }
	}

	bool _IsSelect;
	public bool IsSelect
	{
		get { return _IsSelect; }
		set
		{
			_IsSelect = value;
			SelectSprite.cachedGameObject.SetActive(_IsSelect);
		}
	}

	/// <summary>
	/// 버프와 스테이지 단계별 가격. 가지고 있는 버프는 가격 대신 개수를 보여준다
	/// </summary>
	public void setBuffData(Buff TargetBuff, int PriceLevel)
	{
		_UserBuff = TargetBuff;
		if (_UserBuff == null)
			return;

		SingleInstance<GameManager>.Instance.setItemImage(BuffSprite, _UserBuff, true);
		NameLabel.text = _UserBuff.ItemName;

		int ItemNo = _UserBuff.ItemNo;
		Item HaveBuff = MonoSingleInstance<AccountManager>.Instance.Player.Bag.BuffList.Find(target => target.ItemNo == ItemNo);
		bool IsHave = HaveBuff != null && HaveBuff.ItemAmount > 0;

		CountLabel.cachedGameObject.SetActive(IsHave);
		Price.cachedGameObject.SetActive(!IsHave);
		if (IsHave)
			CountLabel.text = CommonNew.StrBuilder.AppendFormat("X{0}", HaveBuff.ItemAmount).ToString();
		else
			Price.setPrice(_UserBuff.BuffPriceStageData(PriceLevel), Item.ENUM_ITEM_BUY_TYPE.GOLD);
	}
}
