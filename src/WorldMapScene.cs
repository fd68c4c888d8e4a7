/*
 * Wraps the world map scene: showing pushes the blurred bundle background and refreshes area
 * states, exiting pops it, and the back key opens the lobby before returning true.
 */
using UnityEngine;

public class WorldMapScene : SceneParent {
	public override void ShowScene ()
	{
		base.ShowScene ();

		string BundleAtlasName = "UI_WorldMapScene_BlurBg_Atlas";
		MonoSingleInstance<UIBgManager>.Instance.PushBg( this, new UIBgManager.BackGround( MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("WorldMapScene", BundleAtlasName), "bg" ) );
		WorldMapObj.MapObj.InitWorldMapOpen();
	}
	
	public override void ExitScene (bool IsDestroy)
	{
		base.ExitScene (IsDestroy);

		MonoSingleInstance<UIBgManager>.Instance.PopBg( this );
	}

	public override bool onClickBackKey ()
	{
		WorldMapObj.MapObj.Lobby();
		return base.onClickBackKey ();
	}
}
