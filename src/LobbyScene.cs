/*
 * Adds a blurred background, built from a bundle atlas whose bundle and object share one name, to
 * the UI background manager when the scene shows. The scene removes it again on exit and returns
 * false for the back key.
 */
using UnityEngine;

public class LobbyScene : SceneParent {

    public override void ShowScene()
    {
        base.ShowScene();

        string AtalsName = "UI_LobbyScene_BlurBg_Atlas";
        MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtalsName, AtalsName), "bg"));

    }

    public override void ExitScene(bool IsDestroy)
    {
        base.ExitScene(IsDestroy);
        
        MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
    }

    public override bool onClickBackKey()
    {
        return false;
    }
}
