using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 패키지 배너 : 결제 상품들 {pay_keys: [결제 키], buy_count}
/// </summary>
public class BannerPackage : Banner
{
	public BannerPackage(JSONNode data) : base(data)
	{
		KeyList = new List<string>();
		JSONNode keys = data["pay_keys"];
		for (int i = 0; keys != null && i < keys.Count; i++)
		{
			KeyList.Add(keys[i].Value);
		}
		EnableBuyCount = data["buy_count"].AsInt;
	}

	/// <summary>상품별 결제 키</summary>
	public List<string> KeyList { get; private set; }
	/// <summary>상품마다 살 수 있는 횟수</summary>
	public int EnableBuyCount { get; private set; }

	public string PayPriceString(int Index)
	{
		return SingleInstance<ClientDataManager>.Instance.getPaymentPriceString(KeyList[Index]);
	}
}
