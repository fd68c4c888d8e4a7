/*
 * Shows a floating text over a unit. SetInfoTextEffect activates the object, sets the text and
 * color, and collapses the scale to zero before running StaticCoroutine's PingPong on it. It then
 * moves the text up 100 units over 2 seconds. In parallel, HeadTextOutEffect holds the text for
 * one unscaled second, fades it out, deactivates the object and clears IsActving. Rumble and guild
 * great battle stages show no text at all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfoText : PrefabBasic
{
	public UILabel HeadText;
	private Transform thisTransform;
	private GameObject thisGameobject;
	private Common_Action thisAction;
	
	protected override void BasicAwake()
	{
		base.BasicAwake();
	}
	
	protected override void BasicStart()
	{
		base.BasicStart();
	}
	
	public void SetInfoTextEffect(Vector3 startPos, string strInfo, Color toColor, bool isInterface = false )
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.RUMBLE_BATTLE:
		case BattleStageMode.GUILD_GREAT_BATTLE:
			return;
		}

		if (thisTransform == null) 
		{
			thisTransform = transform;
		}

		if(thisGameobject == null)
		{
			thisGameobject = gameObject;
		}

		// IsActving stays true until HeadTextOutEffect finishes its fade.
		IsActving = true;

		thisGameobject.SetActive(true);
		HeadText.text = strInfo;
		HeadText.alpha = 1f;
		HeadText.color = toColor;

		thisTransform.localScale = new Vector3(0f, 0f, 0f);
		thisTransform.localPosition = startPos;

		StaticCoroutine.Instance.PingPong(thisGameobject, 0, false, false, null, 0);

		// The stop-then-start by name makes a repeated call restart the hold-and-fade timing
		// rather than run two fades at once.
		StopCoroutine("HeadTextOutEffect");
		StartCoroutine("HeadTextOutEffect");

		if ( thisAction == null )
		{
			// The Common_Action is added once and kept in thisAction for later calls.
			thisAction = NGUITools.AddMissingComponent<Common_Action>( cachedGameObject );
		}

		thisAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, startPos + new Vector3( 0, 100f, 0 ), 0f, 2f, null, true, true );
	}
	
	//머리 위 텍스트 최기화 코루틴
	IEnumerator HeadTextOutEffect()
	{
		float timer = 0.0f;
		while (true)
		{
			// Unscaled time keeps the hold and fade running even when the game's time scale is
			// changed.
			timer += Time.unscaledDeltaTime;
			if (timer >= 1.0f)
			{
				break;
			}
			yield return null;
		}
		timer = 0.0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;
			// Lerp clamps its t, so alpha runs from 2 down to 0 over one second and then stays at
			// 0. At 0.75 s it is 0.5, which ends the loop exactly at one second.
			float toAlpha = Mathf.Lerp(2f, 0f, timer);
			HeadText.alpha = toAlpha;
			if (toAlpha <= 0f)
			{
				cachedGameObject.SetActive(false);
				IsActving = false;
				break;
			}
			yield return null;
		}
		yield break;
	}
	
	public override void DestroyObj()
	{
		Destroy(cachedGameObject);
	}
}
