using UnityEngine;

/// <summary>
/// 대마수 인터페이스 양쪽의 용 장식 (금색 = 켜짐, 회색 = 꺼짐)
/// </summary>
public class DragonArea : Common_Cached
{
	public enum EnumSwitchDragonColor
	{
		Gold,
		Gray,
	}

	public UISprite dragonSprite;
	public string goldSpriteName = "v1_dragon_gold";
	public string graySpriteName = "v1_dragon_gray";

	public void SetDragonEffect(EnumSwitchDragonColor color)
	{
		if (dragonSprite != null)
			dragonSprite.spriteName = color == EnumSwitchDragonColor.Gold ? goldSpriteName : graySpriteName;
	}
}
