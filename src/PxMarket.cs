/// <summary>
/// PX 상점 (장비)
/// </summary>
public class PxMarket : Shop<Equip.ENUM_EQUIP_TYPE, Equip>
{
	public PxMarket(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
}
