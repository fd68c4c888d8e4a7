/// <summary>
/// 크리처 장비 화면의 장착 가능 장비 셀 (Cell_EnableEquip 그대로)
/// </summary>
public class Cell_CreatureInfoEquip : Cell_EnableEquip
{
}
