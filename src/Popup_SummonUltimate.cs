/*
 * Shows the creature won from an ultimate summon event: its illustration, its name coloured by
 * rarity and a formatted rarity line, with a reward sound when the creature is set.
 */
using UnityEngine;

/// <summary>
/// 궁극 소환 이벤트로 얻은 크리처를 보여주는 팝업
/// </summary>
public class Popup_SummonUltimate : PopupInstance<Popup_SummonUltimate>
{
	public UISprite IllustSprite;
	public UILabel NameLabel;
	public UILabel RarityLabel;
	public UIButton ConfirmButton;

	Ability _SummonCreature;

	static Popup_SummonUltimate()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_SummonUltimate";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	public void setReward(Ability Creature)
	{
		_SummonCreature = Creature;
		// With a null creature, the labels and the sprite keep what they showed before and no
		// sound plays.
		if (_SummonCreature == null)
			return;

		SingleInstance<GameManager>.Instance.setIllustImage(IllustSprite, _SummonCreature);
		NameLabel.text = _SummonCreature.mInfo.CharName;
		NameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(_SummonCreature.CharRarity);
		// The localized "SummonRarity" string is a format with {0}, which is filled with
		// CharRarity.
		RarityLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRarity"), _SummonCreature.CharRarity).ToString();
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", false, 1f);
	}
}
