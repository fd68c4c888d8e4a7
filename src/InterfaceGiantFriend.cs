/*
 * Giant-friend creature interface: it skips the base Start, and when asked to stop all it also
 * stops this component's own coroutines.
 */
using UnityEngine;

public class InterfaceGiantFriend : InterfaceCreature
{
	public UISprite tagArrowBgSprite;
	public UISprite tagArrowSprite;

	public UISprite tagFriendSprite;


	protected override void Start()
	{
	}
	protected override void InitDatas ()
	{
		base.InitDatas();

	}
	public override void StopInterfaceAllRator ()
	{
		base.StopInterfaceAllRator();
		StopAllCoroutines();
	}
}
