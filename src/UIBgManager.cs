using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 씬/팝업이 올린 배경(흐린 배경 이미지) 스택. 팝업 배경은 맨 위 배경을 쓴다
/// </summary>
public class UIBgManager : MonoSingleInstance<UIBgManager>
{
	public class BackGround
	{
		public UIAtlas Atlas;
		public string SpriteName;

		public BackGround(UIAtlas atlas, string spriteName)
		{
			Atlas = atlas;
			SpriteName = spriteName;
		}
	}

	private List<KeyValuePair<Object, BackGround>> BgList = new List<KeyValuePair<Object, BackGround>>();

	public void PushBg(Object Owner, BackGround Bg)
	{
		PopBg(Owner);
		BgList.Add(new KeyValuePair<Object, BackGround>(Owner, Bg));
	}

	public void PopBg(Object Owner)
	{
		BgList.RemoveAll(target => target.Key == Owner);
	}

	/// <summary>
	/// 팝업 배경 스프라이트에 맨 위 배경을 입힌다
	/// </summary>
	public void setBg(UISprite Sprite)
	{
		BgList.RemoveAll(target => target.Key == null);
		if (Sprite == null || BgList.Count == 0)
			return;
		BackGround bg = BgList[BgList.Count - 1].Value;
		Sprite.atlas = bg.Atlas;
		Sprite.spriteName = bg.SpriteName;
		Sprite.alpha = 1f;
	}
}
