/*
 * Empty scene class; all of its behaviour comes from SceneParent.
 */
using UnityEngine;


public class FriendLobbyScene : SceneParent
{
}
