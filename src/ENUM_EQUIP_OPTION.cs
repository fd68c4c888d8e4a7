public enum ENUM_EQUIP_OPTION
{
	ATT = 1,	// the option names are INFO_STRING EquipOption<value>: 1, 4, 5 as Popup_CreatureInfoLevelUp names them
	DEF = 4,
	HP = 5,
	CRI = 2,
	BLOCK = 3,
}
