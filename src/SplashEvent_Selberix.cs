/*
 * Plays a full-screen movie with hidden controls on a dark gray background, scaled to fit its
 * aspect, then advances through the base coroutine.
 */
using System.Collections;
using UnityEngine;

public class SplashEvent_Selberix : SplashEventBasic
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override IEnumerator StartEventRator()
	{
		Handheld.PlayFullScreenMovie( "selberix_games.mp4", new Color32( 30, 30, 30, 255 ), FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit );

		yield return base.StartEventRator();
	}
}
