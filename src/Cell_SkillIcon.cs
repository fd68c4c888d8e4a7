/*
 * Builds a skill icon at runtime and fills it for one skill slot of a creature. onInit adds a row
 * of three soul sprites, a decoration cover, a lock mark and a chain mark, all from the skill
 * atlas. setUserCreatureSkill then picks the slot's skill and sets the thumbnail, lock, chain,
 * souls and tint. NGUI's OnTooltip message builds hover text for the same slot from the stored
 * creature and type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_SkillIcon : Common_Init {

	/// <summary>
	/// The depth fields are read only in onInit, so changes made after it do not affect sprites
	/// already created.
	/// </summary>
	[HideInInspector]
	public int SoulDepth = 21;
	[HideInInspector]
	public int SkillDecoDepth = 20;
	[HideInInspector]
	public int SkillLockDepth = 21;
	[HideInInspector]
	public int SkillChainDepth = 21;

	/// <summary>
	/// When true, combination passives are tinted black unless the player's bag holds the partner
	/// creature.
	/// </summary>
	public bool IsChainCheckHaveCreature = true;

	static string SoulSpriteName = "soul_icon";
	static string SkillSpriteName = "skill_btn_cover1";
	static string PassiveSpriteName = "skill_btn_cover2";
	static string LockSpriteName = "skill_locked_icon";
	static string ChainSpriteName = "icon_chain";
	static string SkillAtlas = "UI_Skill_Atlas";

	UISprite SkillThum;
	UISprite SkillDecoSprite;
	UISprite SkillLockSprite;
	UISprite SkillChainSprite;

	UIGrid SoulGrid;

	Skill.ENUM_SKILL_TYPE _SkillType;
	
	public bool IsEnableSoulBubble {
		get { return _IsEnableSoulBubble; }
		set {
			_IsEnableSoulBubble = value;
			SoulGrid.cachedGameObject.SetActive(IsEnableSoulBubble);
		}
	}
	
	/// <summary>
	/// Reflects the lock mark's state as set by the last setUserCreatureSkill call.
	/// </summary>
	protected bool IsLock {
		get { return SkillLockSprite.cachedGameObject.activeSelf; }
	}
	
	SlideStruct _UserSlide;
	SkillStruct _UserSkill;
	Ability UserCreature;
	UIButton Button;

	List<UISprite> SoulSpriteList;
	
	bool _IsEnableSoulBubble;

	protected override void onInit ()
	{	
		base.onInit ();

		Button = GetComponent<UIButton> ();
		SkillThum = GetComponent<UISprite>();
		SoulSpriteList = new List<UISprite>();

		// The soul row is a new child grid placed 30 above the icon. It skips inactive children,
		// so the visible souls stay centred.
		SoulGrid = NGUITools.AddChild(cachedGameObject).AddComponent<UIGrid>();
		SoulGrid.cellWidth = 20;
		SoulGrid.cellHeight = 20;
		SoulGrid.hideInactive = true;
		SoulGrid.arrangement = UIGrid.Arrangement.Horizontal;
		SoulGrid.pivot = UIWidget.Pivot.Center;
		SoulGrid.cachedTransform.localPosition = new Vector3(0, 30, 0);
		UIAtlas skillAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(SkillAtlas, SkillAtlas);

		// Exactly three soul sprites are made, and setSoulCount shows the first Count of them.
		for(int i = 0; i < 3; i++) {
			UISprite soul = NGUITools.AddSprite(SoulGrid.cachedGameObject, skillAtlas, SoulSpriteName);

            soul.depth = SoulDepth;
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(soul, 0.6f);
			SoulSpriteList.Add(soul);
		}
	
		SkillDecoSprite = NGUITools.AddSprite(cachedGameObject, skillAtlas, SkillSpriteName);
		SkillDecoSprite.depth = SkillDecoDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillDecoSprite, 1.0f);

		SkillLockSprite = NGUITools.AddSprite(cachedGameObject, skillAtlas, LockSpriteName);
		SkillLockSprite.depth = SkillLockDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillLockSprite, 1.0f);

		SkillChainSprite = NGUITools.AddSprite(cachedGameObject, skillAtlas, ChainSpriteName);
		SkillChainSprite.depth = SkillChainDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillChainSprite, 1.0f);
		SkillChainSprite.cachedTransform.localPosition = new Vector3(0, -30, 0);

		setSoulCount(0);
	}

	/// <summary>
	/// IsChain controls whether the chain mark may appear and IsViewLock whether the lock mark may
	/// appear. A null creature hides the whole cell.
	/// </summary>
	public virtual void setUserCreatureSkill(Ability creature,  Skill.ENUM_SKILL_TYPE SkillType, bool IsChain = false, bool IsViewLock = true) {
		_SkillType = SkillType;
		UserCreature = creature;

		if(UserCreature == null) {
			cachedGameObject.SetActive(false);
		} else {
			cachedGameObject.SetActive(true);

			Skill CurSkill = null;
			bool EnableChain = false;

			// ACTION uses the first slide and SKILL uses skill1. PASSIVE, PASSIVE_COMBI1 and
			// PASSIVE_COMBI2 use passive list entries 0, 1 and 2, and only the two combination
			// cases allow the chain mark.
			switch(_SkillType) {
			case Skill.ENUM_SKILL_TYPE.ACTION:
				CurSkill = UserCreature.mSlideList[0];
				SkillDecoSprite.spriteName = SkillSpriteName;
				break;
				
			case Skill.ENUM_SKILL_TYPE.SKILL:
				CurSkill = UserCreature.mSkill1;
				SkillDecoSprite.spriteName = SkillSpriteName;
				// Only this case updates the soul count, so the other types keep whatever count
				// was shown before.
				setSoulCount(creature.mAbility.soulToSkill1);
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE:
				CurSkill = UserCreature.mPassiveList[0];
				SkillDecoSprite.spriteName = PassiveSpriteName;
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
				CurSkill = UserCreature.mPassiveList[1];
				SkillDecoSprite.spriteName = PassiveSpriteName;
				EnableChain = true;
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
				CurSkill = UserCreature.mPassiveList[2];
				SkillDecoSprite.spriteName = PassiveSpriteName;
				EnableChain = true;
				break;
			}
			
			SkillThum.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(CurSkill.SkillAtlas, CurSkill.SkillAtlas, false);
			SkillThum.spriteName = CurSkill.Image;
			// For example, a creature of rarity 3 with a skill needing rarity 4 shows the lock, as
			// long as IsViewLock is true.
			SkillLockSprite.cachedGameObject.SetActive(UserCreature.CharRarity < CurSkill.EnableRarity && IsViewLock);
			SkillChainSprite.cachedGameObject.SetActive(IsChain && EnableChain);
			// For a combination passive on the local player's creature (TargetUser null or the
			// player), the thumbnail is white when the bag's count for the partner creature number
			// is above zero. It is black otherwise, including when that number is missing from the
			// bag, and every other case stays white.
			if(EnableChain && IsChainCheckHaveCreature) {
				if(UserCreature.TargetUser == null || UserCreature.TargetUser == MonoSingleInstance<AccountManager>.Instance.Player) {
					// The combination passive is found by matching its SkillType to the requested
					// slot type, then cast to PassiveCombi.
					PassiveCombi combi = UserCreature.mPassiveList.Find(target => {
						return target.SkillType == SkillType;
					}) as PassiveCombi;
					
					Dictionary<int, int> BagCreatureCount = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureNoDic;
					SkillThum.color = BagCreatureCount.ContainsKey(combi.PassiveCombiCreatureNo) && BagCreatureCount[combi.PassiveCombiCreatureNo] > 0 ?
						Color.white : Color.black;
				} else {
					SkillThum.color = Color.white;
				}
			} else {
				SkillThum.color = Color.white;
			}
			if(Button != null) {
				Button.normalSprite = SkillThum.spriteName;
			}
		}
	}
	
	/// <summary>
	/// Sprite i shows when i &lt; Count, so 2 shows the first two, 0 or less hides all, and
	/// anything above 3 shows all three. Reposition then re-centres the visible ones.
	/// </summary>
	void setSoulCount(int Count) {
		Transform SoulTransform = SoulGrid.cachedTransform;

		for(int i = 0; i < SoulSpriteList.Count; i++) {
			if(Count > i) {
				SoulSpriteList[i].cachedGameObject.SetActive(true);
			} else {
				SoulSpriteList[i].cachedGameObject.SetActive(false);
			}
		}

		SoulGrid.Reposition();
	}

	/// <summary>
	/// With no creature set, nothing is shown. Otherwise the tooltip always gets the show/hide
	/// flag, but text is built only when showing.
	/// </summary>
	void OnTooltip(bool data) {
		if(UserCreature == null) {
			return;
		}

		Popup_InfoTooltip Tooltip = Tooltip<Popup_InfoTooltip>.Show(data, SkillThum);
		if (data) {
			switch(_SkillType) {
			case Skill.ENUM_SKILL_TYPE.SKILL:
				// The text is the name, then a red section with the localized CoolTime word and
				// the cooldown passed through the localized Sec pattern, closed by the [-] colour
				// end tag. The comment follows after a blank line. The cooldown is base plus
				// added, with up to two decimals: 4 + 0.5 gives "4.5" and 3.333 gives "3.33".
				System.Text.StringBuilder SkillInfo = CommonNew.StrBuilder;
				SkillInfo.AppendFormat(UserCreature.mSkill1.Name);
				SkillInfo.AppendFormat("[{0}]({1} : ", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
				SkillInfo.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), (UserCreature.mAbility.coolDownToSkill1 + UserCreature.mAddAbility.coolDownToSkill1).ToString("0.##"));
				SkillInfo.AppendFormat(")[-]");
				SkillInfo.AppendFormat("\n\n{0}", UserCreature.mSkill1.Comment);
				Tooltip.setToolTip(SkillInfo.ToString());
				break;

			case Skill.ENUM_SKILL_TYPE.ACTION:
				System.Text.StringBuilder SlideInfo = CommonNew.StrBuilder;
				SlideInfo.AppendFormat(UserCreature.mSlideList[0].Name);
				SlideInfo.AppendFormat("[{0}]({1} : ", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
				SlideInfo.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), (UserCreature.mAbility.coolDownToAction1 + UserCreature.mAddAbility.coolDownToAction1).ToString("0.##"));
				SlideInfo.AppendFormat(")[-]");
				SlideInfo.AppendFormat("\n\n{0}", UserCreature.mSlideList[0].Comment);
				Tooltip.setToolTip(SlideInfo.ToString());
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE:
				System.Text.StringBuilder Passive1Info = CommonNew.StrBuilder.Append(UserCreature.mPassiveList[0].Name);
				// The red lock note with the required rarity uses the same comparison as the lock
				// mark, but ignores IsViewLock.
				if(UserCreature.mPassiveList[0].EnableRarity > UserCreature.CharRarity) {
					Passive1Info.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
					Passive1Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), UserCreature.mPassiveList[0].EnableRarity);
					Passive1Info.Append(")[-]");
				}
				
				Passive1Info.AppendFormat("\n\n{0}", UserCreature.mPassiveList[0].Comment);
				Tooltip.setToolTip(Passive1Info.ToString());
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
				// Entries 1 and 2 repeat the PASSIVE layout for the two combination passives.
				System.Text.StringBuilder Passive2Info = CommonNew.StrBuilder.Append(UserCreature.mPassiveList[1].Name);
				if(UserCreature.mPassiveList[1].EnableRarity > UserCreature.CharRarity) {
					Passive2Info.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
					Passive2Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), UserCreature.mPassiveList[1].EnableRarity);
					Passive2Info.Append(")[-]");
				}
				
				Passive2Info.AppendFormat("\n\n{0}", UserCreature.mPassiveList[1].Comment);
				Tooltip.setToolTip(Passive2Info.ToString());
				break;
				
			case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
				System.Text.StringBuilder Passive3Info = CommonNew.StrBuilder.Append(UserCreature.mPassiveList[2].Name);
				if(UserCreature.mPassiveList[2].EnableRarity > UserCreature.CharRarity) {
					Passive3Info.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
					Passive3Info.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), UserCreature.mPassiveList[2].EnableRarity);
					Passive3Info.Append(")[-]");
				}
				
				Passive3Info.AppendFormat("\n\n{0}", UserCreature.mPassiveList[2].Comment);
				Tooltip.setToolTip(Passive3Info.ToString());
				break;
			}
		}
	}
}
