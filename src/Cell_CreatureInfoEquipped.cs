/// <summary>
/// 크리처 장비 화면 위쪽의 장착 중인 장비 (옵션 변경, 해제 버튼)
/// </summary>
public class Cell_CreatureInfoEquipped : Cell_CreatureInfoEquip
{
	public UIButton OptionChangeBtn;
	public UIButton ClearBtn;
}
