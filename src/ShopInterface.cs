/// <summary>
/// 상점 (상점 번호로 서버에 요청한다)
/// </summary>
public interface ShopInterface
{
	int ShopNo { get; }
}
