/*
 * Closing this UI detaches it from global navigation and then pops the current scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendLobbySceneUI : SceneUI
{
    public override void Remove()
    {
        base.Remove();

        GlobalNavigation.RemoveParent(this);
        Scene.PopScene();
    }
}
