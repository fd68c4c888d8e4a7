/*
 * An empty SceneParent subclass that adds no members of its own.
 */
using UnityEngine;

public class PlayGameScene : SceneParent
{
}
