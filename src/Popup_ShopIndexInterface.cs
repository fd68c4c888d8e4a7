/// <summary>
/// 상점 팝업(Popup_ShopIndex) 표시용 인터페이스
/// </summary>
public interface Popup_ShopIndexInterface
{
}
