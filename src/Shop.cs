/*
 * A base for shops that group their products by a tab key. Products are added one at a time under
 * a key and read back as the list for that key. A shop number and a changeable refresh time are
 * kept beside the products.
 */
using System.Collections.Generic;

/// <summary>
/// 상점 공통 : 탭(K)별 상품 목록
/// </summary>
public abstract class Shop<K, T> : ShopInterface where T : Item
{
	protected Dictionary<K, List<ShopItem<T>>> ShopDic = new Dictionary<K, List<ShopItem<T>>>();
	protected Shop(int ShopNo, double RefreshTime)
	{
		this.ShopNo = ShopNo;
		this.RefreshTime = RefreshTime;
	}
	public int ShopNo { get; private set; }
	/// <summary>상품 목록이 갱신되는 시간</summary>
	public double RefreshTime { get; set; }
	public void setShopData(K Key, ShopItem<T> Data)
	{
		// The first product for a key creates its list; the same product can be added twice and
		// will appear twice.
		if (!ShopDic.ContainsKey(Key))
		{
			ShopDic.Add(Key, new List<ShopItem<T>>());
		}
		ShopDic[Key].Add(Data);
	}
	public List<ShopItem<T>> getShopData(K Key)
	{
		List<ShopItem<T>> list;
		// An unknown key gives null, not an empty list, so callers must check.
		return ShopDic.TryGetValue(Key, out list) ? list : null;
	}
}
