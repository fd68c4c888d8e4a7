/*
 * Guild lobby cell whose button leaves the lobby: it detaches the serialized navigation UI and
 * pops the scene, the same two steps as FriendLobbySceneUI.Remove.
 */
using UnityEngine;

public class GuildCell_Lobby : GuildCellBasic 
{
    [SerializeField]
    private UIButton LobbyBtn;
    [SerializeField]
    private SceneUI GlobalNaviUi;

    protected override void onInit()
    {
        base.onInit();

        _type = ENUM_GUILDLOBBY_TYPE.GUILDLOBBY;

        EventDelegate createBtnDelegate = new EventDelegate();
        createBtnDelegate.Set(this, "OnClickButton");
        // The clicked button is passed as the handler's parameter, and OnClickButton acts only
        // when it is LobbyBtn.
        createBtnDelegate.parameters[0].value = LobbyBtn;
        LobbyBtn.onClick.Add(createBtnDelegate);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public override void SetCellData(string jsonData = "")
    {
        base.SetCellData(jsonData);
    }

    private void OnClickButton(UIButton targetButton)
    {
        if (targetButton == LobbyBtn)
        {
            GlobalNavigation.RemoveParent(GlobalNaviUi);
            Scene.PopScene();
        }
    }
}
