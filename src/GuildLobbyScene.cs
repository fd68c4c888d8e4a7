/*
 * Scene wrapper for the guild lobby: it pushes the guild_bg_02_blur background from the blur atlas
 * when shown, pops it on exit and does not handle the back key.
 */
using UnityEngine;

public class GuildLobbyScene : SceneParent
{
	public override void ShowScene()
	{
		base.ShowScene();
		string atlasPath = "UI_GuildLobbyScene_Blur_Atlas";
		MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasPath, atlasPath), "guild_bg_02_blur"));
	}

	public override void ExitScene(bool IsDestroy)
	{
		base.ExitScene(IsDestroy);
		MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
	}

	public override bool onClickBackKey()
	{
		//해당 씬에서 할건 없다.
		return false;
	}
}
