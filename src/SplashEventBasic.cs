/*
 * A splash step: StartEvent shows this object, turns the black effect off and runs
 * StartEventRator, which asks the SplashBasic for the next event.
 */
using UnityEngine;
using System.Collections;


public class SplashEventBasic : Common_Cached
{
	private SplashBasic m_SplashBasic;

	public void SetSphashBasic( SplashBasic basic )
	{
		m_SplashBasic = basic;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Awake()
	{
	}

	/// <summary>
	/// SetSphashBasic must be called first.
	/// </summary>
	public void StartEvent()
	{
		cachedGameObject.SetActive( true );
		m_SplashBasic.SetBlackEffect( false );
		StartCoroutine( StartEventRator() );
	}

	protected virtual IEnumerator StartEventRator()
	{
		m_SplashBasic.NextSplashEvent();

		yield return null;
	}
}
