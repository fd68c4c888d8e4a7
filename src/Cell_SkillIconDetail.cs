/*
 * Extends the skill icon with a name label and a comment label, filled after the base call has set
 * up the icon. Skill and action names are bold and followed by a cyan cooldown section that uses
 * only the base cooldown. Passive names gain a lock note with the required rarity when the base
 * call turned the lock mark on.
 */
using UnityEngine;

public class Cell_SkillIconDetail : Cell_SkillIcon {
	public UILabel SkillNameLabel;
	public UILabel SkillCommentLabel;

	/// <summary>
	/// This override declares no defaults, so calls through a Cell_SkillIconDetail reference must
	/// pass all four arguments.
	/// </summary>
	public override void setUserCreatureSkill(Ability creature, Skill.ENUM_SKILL_TYPE SkillType, bool IsChain, bool IsViewLock) {
		// The base call must come first, because IsLock below reads the lock mark it sets.
		base.setUserCreatureSkill(creature, SkillType, IsChain, IsViewLock);

		switch(SkillType) {
		case Skill.ENUM_SKILL_TYPE.SKILL:
			System.Text.StringBuilder Info = CommonNew.StrBuilder;
			Info.AppendFormat("[b]{0}[/b]", creature.mSkill1.Name);
			Info.AppendFormat("[{0}]({1}:", NGUIText.EncodeColor24(new Color(0.0f, 1.0f, 0.9882353f)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
			// The raw cooldown is passed to the localized Sec pattern without the tooltip's
			// two-decimal formatting.
			Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), creature.mAbility.coolDownToSkill1);
			Info.AppendFormat(")[-]");
			
			SkillNameLabel.text = Info.ToString();
			SkillCommentLabel.text = creature.mSkill1.Comment;
			break;
		case Skill.ENUM_SKILL_TYPE.ACTION:
			System.Text.StringBuilder SlideInfo = CommonNew.StrBuilder;
			SlideInfo.AppendFormat("[b]{0}[/b]", creature.mSlideList[0].Name);
			SlideInfo.AppendFormat("[{0}]({1}:", NGUIText.EncodeColor24(new Color(0.0f, 1.0f, 0.9882353f)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
			SlideInfo.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), creature.mAbility.coolDownToAction1);
			SlideInfo.AppendFormat(")[-]");
			
			SkillNameLabel.text = SlideInfo.ToString();
			SkillCommentLabel.text = creature.mSlideList[0].Comment;
			break;
			
			
		case Skill.ENUM_SKILL_TYPE.PASSIVE:
			// When locked, the name becomes the bold name, then " (", the localized lock text
			// holding the required rarity, and ")". Otherwise it is just the bold name.
			if(IsLock) {
				System.Text.StringBuilder Passive1Info = CommonNew.StrBuilder;
				Passive1Info.AppendFormat("[b]{0}[/b] (", creature.mPassiveList[0].Name);
				Passive1Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), creature.mPassiveList[0].EnableRarity);
				Passive1Info.AppendFormat(")");
				
				SkillNameLabel.text = Passive1Info.ToString();
			} else {
				SkillNameLabel.text = CommonNew.StrBuilder.AppendFormat("[b]{0}[/b]", creature.mPassiveList[0].Name).ToString();
			}
			
			SkillCommentLabel.text = creature.mPassiveList[0].Comment;
			break;
			
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
			// The two combination cases repeat this for passive entries 1 and 2.
			if(IsLock) {
				System.Text.StringBuilder Passive2Info = CommonNew.StrBuilder;
				Passive2Info.AppendFormat("[b]{0}[/b] (", creature.mPassiveList[1].Name);
				Passive2Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), creature.mPassiveList[1].EnableRarity);
				Passive2Info.AppendFormat(")");
				
				SkillNameLabel.text = Passive2Info.ToString();
			} else {
				SkillNameLabel.text = CommonNew.StrBuilder.AppendFormat("[b]{0}[/b]", creature.mPassiveList[1].Name).ToString();
			}
			
			SkillCommentLabel.text = creature.mPassiveList[1].Comment;
			break;
			
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
			if(IsLock) {
				System.Text.StringBuilder Passive3Info = CommonNew.StrBuilder;
				Passive3Info.AppendFormat("[b]{0}[/b] (", creature.mPassiveList[2].Name);
				Passive3Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), creature.mPassiveList[2].EnableRarity);
				Passive3Info.AppendFormat(")");

				SkillNameLabel.text = Passive3Info.ToString();
			} else {
				SkillNameLabel.text = CommonNew.StrBuilder.AppendFormat("[b]{0}[/b]", creature.mPassiveList[2].Name).ToString();
			}
			
			SkillCommentLabel.text = creature.mPassiveList[2].Comment;
			break;
		}
	}
}
