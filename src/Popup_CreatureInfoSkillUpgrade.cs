/*
 * Raises a creature's skill or action level with skill points. setSkillUpgrade stores the creature
 * and draws both skill cells, their level labels and the player's point total. Each upgrade button
 * calls onClickUpgrade with its skill type. The request goes to creature_skill_level_up.php; on
 * response the view is redrawn from the creature data, and a sound plays only when the response
 * has no "error" node.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 크리처의 스킬 / 액션 레벨을 스킬 포인트로 올리는 팝업
/// </summary>
public class Popup_CreatureInfoSkillUpgrade : PopupInstance<Popup_CreatureInfoSkillUpgrade>
{
	public Cell_SkillIconDetail SkillCell;
	public Cell_SkillIconDetail ActionCell;
	public UILabel SkillLevelLabel;
	public UILabel ActionLevelLabel;
	public UIButton SkillUpgradeBtn;
	public UIButton ActionUpgradeBtn;
	public UILabel SkillPointLabel;
	public UIButton CloseButton;

	Ability UserCreature;

	static Popup_CreatureInfoSkillUpgrade()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoSkillUpgrade";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickSkill = new EventDelegate(this, "onClickUpgrade");
		OnClickSkill.parameters[0].value = Skill.ENUM_SKILL_TYPE.SKILL;
		SkillUpgradeBtn.onClick.Add(OnClickSkill);

		EventDelegate OnClickAction = new EventDelegate(this, "onClickUpgrade");
		OnClickAction.parameters[0].value = Skill.ENUM_SKILL_TYPE.ACTION;
		ActionUpgradeBtn.onClick.Add(OnClickAction);

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}

	public void setSkillUpgrade(Ability Creature)
	{
		UserCreature = Creature;
		UpdateSkill();
	}

	Skill getSkill(Skill.ENUM_SKILL_TYPE Type)
	{
		// Any type other than SKILL maps to the first slide entry, so the action path needs
		// mSlideList to be non-empty.
		return Type == Skill.ENUM_SKILL_TYPE.SKILL ? (Skill)UserCreature.mSkill1 : UserCreature.mSlideList[0];
	}

	void UpdateSkill()
	{
		if (UserCreature == null)
			return;

		SkillCell.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.SKILL, false, true);
		ActionCell.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.ACTION, false, true);
		setLevel(SkillLevelLabel, SkillUpgradeBtn, getSkill(Skill.ENUM_SKILL_TYPE.SKILL));
		setLevel(ActionLevelLabel, ActionUpgradeBtn, getSkill(Skill.ENUM_SKILL_TYPE.ACTION));

		User Player = MonoSingleInstance<AccountManager>.Instance.Player;
		SkillPointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", Player.SkillPoint, Player.SkillPointMax).ToString();
	}

	void setLevel(UILabel Label, UIButton Button, Skill TargetSkill)
	{
		// The level cap depends on the creature's rarity, so the same skill can cap at different
		// levels on different creatures.
		int MaxLevel = TargetSkill.MaxSkillLevel(UserCreature.CharRarity);
		Label.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}/{1}", TargetSkill.Level, MaxLevel).ToString();
		// The button is disabled at the cap, e.g. at "Lv.5/5".
		Button.isEnabled = TargetSkill.Level < MaxLevel;
	}

	void onClickUpgrade(Skill.ENUM_SKILL_TYPE Type)
	{
		Skill TargetSkill = getSkill(Type);
		// Checks the cap and the points again before sending, so a maxed skill sends nothing, and
		// zero points show an error message instead.
		if (TargetSkill.Level >= TargetSkill.MaxSkillLevel(UserCreature.CharRarity))
			return;
		if (MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint <= 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureSkillPointError"));
			return;
		}

		Dictionary<string, string> param = new Dictionary<string, string>();
		// The creature is identified by CharTag, and skill_type is sent as the enum's integer
		// value.
		param.Add("creature_no", UserCreature.CharTag.ToString());
		param.Add("skill_type", ((int)Type).ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_skill_level_up.php", param, ResponseUpgrade, Popup_Loading.LoadingType.Basic);
	}

	void ResponseUpgrade(JSONNode data)
	{
		if (data["error"] == null)
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_upgrade");
		// The redraw runs even when the response reports an error.
		UpdateSkill();
	}
}
