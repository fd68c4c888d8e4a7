/// <summary>
/// 크리쳐의 장비 착용/해제 (장비와 크리쳐 양쪽을 맞춰 준다)
/// </summary>
public class CharacterManager
{
	private static CharacterManager _Instance;

	public static CharacterManager Instance
	{
		get
		{
			if (_Instance == null)
				_Instance = new CharacterManager();
			return _Instance;
		}
	}

	/// <summary>
	/// Creature 에 장비를 입힌다. 같은 부위에 있던 장비는 벗긴다
	/// </summary>
	public void EquipItem(Ability Creature, Equip Item)
	{
		if (Creature == null || Item == null)
			return;

		if (Item.Equipped != null && Item.Equipped != Creature)
			EquipClearItem(Item);

		Equip before = Creature.getEquipedEquip(Item.EquipType);
		if (before != null && before != Item)
			before.Equipped = null;

		switch (Item.EquipType)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON: Creature.mEquip.Weapon = Item; break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR: Creature.mEquip.Armor = Item; break;
			case Equip.ENUM_EQUIP_TYPE.ACC: Creature.mEquip.Acc = Item; break;
		}
		Item.Equipped = Creature;
		Creature.updateStatus();
	}

	/// <summary>
	/// 장비를 입고 있던 크리쳐에서 벗긴다
	/// </summary>
	public void EquipClearItem(Equip Item)
	{
		if (Item == null)
			return;

		Ability creature = Item.Equipped;
		Item.Equipped = null;
		if (creature == null)
			return;

		if (creature.mEquip.Weapon == Item) creature.mEquip.Weapon = null;
		if (creature.mEquip.Armor == Item) creature.mEquip.Armor = null;
		if (creature.mEquip.Acc == Item) creature.mEquip.Acc = null;
		creature.updateStatus();
	}
}
