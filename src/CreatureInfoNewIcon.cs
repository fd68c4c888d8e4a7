/*
 * Shows a new-mark on a creature screen when the upgrade action chosen by CheckType is available
 * for the assigned creature. Assigning a non-null UserCreature calls updatePopup to refresh the
 * mark. UpdateNewIcon sets IsNew from the static IsResult, which reads the player's tickets, skill
 * points and bag from the account singleton.
 */
using UnityEngine;

public class CreatureInfoNewIcon : NewIcon {
	public enum ENUM_CREATUREINFO_TYPE
	{
		LEVELUP,
		REBIRTH,
		EQUIP_WEAPON,
		EQUIP_ARMOR,
		EQUIP_ACC,
		SKILL_UP,
		EQUIP_WEAPON_HIGHER,
		EQUIP_ARMOR_HIGHER,
		EQUIP_ACC_HIGHER
	};

	public ENUM_CREATUREINFO_TYPE CheckType;

	Ability _UserCreature;
	/// <summary>
	/// Assigning null does not refresh the mark; the next update then reports false.
	/// </summary>
	public Ability UserCreature 
	{
		get{
			return _UserCreature;
		}
		set{
			_UserCreature = value;
			if(UserCreature != null)
				updatePopup(); 
		}
	}

	protected override void UpdateNewIcon ()
	{
		bool Result = false;
		if(UserCreature != null)
			Result = IsResult(UserCreature,CheckType);
		IsNew = Result;
	}

	/// <summary>
	/// Static, so other code can ask the same question without an icon instance.
	/// </summary>
	static public bool IsResult(Ability TargetCreature, ENUM_CREATUREINFO_TYPE Type)
	{
		bool Result = false;
		switch (Type)
		{
			case ENUM_CREATUREINFO_TYPE.LEVELUP:
			{
				// True with at least one exp ticket while the creature is below its own max level.
				Result =  MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value > 0 && TargetCreature.mLevel.NowLevel < TargetCreature.CharMaxLevel;
			} break;

			case ENUM_CREATUREINFO_TYPE.REBIRTH:
			{
				// Needs rarity below the cap, full upgrade, level at least Ability.MaxLevel, and
				// at least Cell_CreatureRebirth.NeedCount unlocked creatures of the same rarity in
				// the bag; the count does not exclude the target itself.
				Result = TargetCreature.CharRarity < Ability.MaxRarity && TargetCreature.CharUpgrade == Ability.MaxUpgrade && TargetCreature.mLevel.NowLevel >= Ability.MaxLevel
					 && MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(target=>target.CharRarity == TargetCreature.CharRarity && target.IsPrevent  == false).Count >= Cell_CreatureRebirth.NeedCount;
			} break;

			case ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON:
			{
				// True for an empty slot when any fitting weapon is in the bag, or when any
				// fitting weapon has strictly higher rarity. With an empty slot the rarity lambda
				// never runs: a non-empty list satisfies the first clause, and Find on an empty
				// list calls nothing.
				Result = (TargetCreature.mEquip.Weapon == null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Count > 0)
					|| MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Weapon.ItemRarity) != null;
			} break;
			
			case ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR:
			{
				Result = (TargetCreature.mEquip.Armor == null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Count > 0)
					|| MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Armor.ItemRarity) != null;
			} break;
			
			case ENUM_CREATUREINFO_TYPE.EQUIP_ACC:
			{
				// Although this line has no parentheses, it groups like the weapon and armor cases
				// because && binds tighter than ||.
				Result = TargetCreature.mEquip.Acc == null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Count > 0
					|| MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Acc.ItemRarity) != null;
			} break;
			
			case ENUM_CREATUREINFO_TYPE.SKILL_UP:
			{
				// Needs skill points and either the main skill or the first slide skill below its
				// rarity-based max; mSlideList must hold at least one entry.
				Result = MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint > 0  && (TargetCreature.mSkill1.Level < TargetCreature.mSkill1.MaxSkillLevel(TargetCreature.CharRarity)
					                                                                               || TargetCreature.mSlideList[0].Level < TargetCreature.mSlideList[0].MaxSkillLevel(TargetCreature.CharRarity));
			} break;

			case ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON_HIGHER:
			{
				// Unlike EQUIP_WEAPON, an empty slot gives false; only a fitting weapon of
				// strictly higher rarity counts.
				Result = TargetCreature.mEquip.Weapon != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Weapon.ItemRarity) != null;
			} break;
			
			case ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR_HIGHER:
			{
				Result = TargetCreature.mEquip.Armor != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Armor.ItemRarity) != null;
			} break;
			
			case ENUM_CREATUREINFO_TYPE.EQUIP_ACC_HIGHER:
			{
				Result = TargetCreature.mEquip.Acc != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false)
					.Find(target => target.ItemRarity > TargetCreature.mEquip.Acc.ItemRarity) != null;
			} break;

		}
		return Result;
	}

}
