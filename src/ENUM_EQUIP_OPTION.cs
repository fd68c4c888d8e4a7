public enum ENUM_EQUIP_OPTION
{
	ATT,
	DEF,
	HP,
	CRI,
	BLOCK,
}
