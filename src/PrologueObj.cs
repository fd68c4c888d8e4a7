/*
 * Prologue element animated through Common_Action. PrologueAction starts one of three looping
 * patterns: 1 sways X between 50 and -50 while scaling, 2 bobs down and back from the current
 * position by a height scaled by addValue1, and 3 sways slowly along X. Each coroutine queues its
 * action, waits for its duration plus a short pause, then starts itself again with the opposite
 * controlValue. The loop continues until ClearAllRutine stops both the coroutines and the actions.
 */
using UnityEngine;
using System.Collections;

public class PrologueObj : Common_Cached {

	public enum PrologueObjType {
		LabelObj = 0,
		SpriteObj,
	}

	public PrologueObjType Type;
	public bool IsAble;
	public UISprite ThisSprite;
	public UILabel ThisLabel;
	public Common_Action ThisCommonAction;
	public UIWidget ThisWiget;
	/// <summary>
	/// Both calls are needed: stopping the coroutines alone would leave the current move or scale
	/// running.
	/// </summary>
	public void ClearAllRutine()
	{
		StopAllCoroutines();
		ThisCommonAction.StopAllActions();
	}
	public void PrologueAction(int action,float addValue1 = 0)
	{
		switch(action)
		{
		case 1:
			StartCoroutine(ActionRator1(1));
			break;
		case 2:
			// Random.Range(0, 2) gives 0 or 1, which picks whether the first leg goes down (1) or
			// back to the start (0).
			StartCoroutine(ActionRator2(Random.Range(0, 2),cachedTransform.localPosition,addValue1));
			break;
		case 3:
			StartCoroutine(ActionRator3(1));
			break;
		}
	}
	IEnumerator ActionRator1(int controlValue)
	{
		// The int range gives 3, 4 or 5 seconds.
		float duration = Random.Range(3, 6);
		if(controlValue == 1)
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(50,cachedTransform.localPosition.y,0),0,duration);
			ThisCommonAction.ActionScale(ActionKind.scale,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(1.1f,1.1f,1),0,duration);
		}
		else
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(-50,cachedTransform.localPosition.y,0),0,duration);
			ThisCommonAction.ActionScale(ActionKind.scale,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(1,1,0),0,duration);
		}

		// The extra pause is 0.2, 0.3 or 0.4 seconds.
		yield return new WaitForSeconds(duration + Random.Range(2,5) * 0.1f);

		if(controlValue == 1)
		{
			// A new coroutine is started each cycle and the current one then ends, so one call
			// keeps a single chain alive; each further call to PrologueAction adds another chain.
			StartCoroutine(ActionRator1(0));
		}
		else
		{
			StartCoroutine(ActionRator1(1));
		}
		yield return null;
	}
	IEnumerator ActionRator2(int controlValue,Vector3 startPos,float addValue)
	{
		// The duration is 1 or 2 seconds.
		float duration = Random.Range(1, 3);
		float moveHeight = 40;
		// For example, an addValue of 0.5 gives a 20-unit bob, and the default of 0 gives no
		// vertical movement.
		moveHeight *= addValue;
		if(controlValue == 1)
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(startPos.x,startPos.y - moveHeight,0),0,duration);
		}
		else
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(startPos.x,startPos.y,0),0,duration);
		}
		
		// Random.Range(1,2) always returns 1, so the pause is always 0.1 seconds.
		yield return new WaitForSeconds(duration + Random.Range(1,2) * 0.1f);
		
		if(controlValue == 1)
		{
			StartCoroutine(ActionRator2(0,startPos,addValue));
		}
		else
		{
			StartCoroutine(ActionRator2(1,startPos,addValue));
		}
		yield return null;
	}
	IEnumerator ActionRator3(int controlValue)
	{
		// The duration is 10 to 19 whole seconds.
		float duration = Random.Range(10, 20);
		if(controlValue == 1)
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(50,cachedTransform.localPosition.y,0),0,duration);
		}
		else
		{
			ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionTo, ActionEaseType.easeInOut, this,new Vector3(-50,cachedTransform.localPosition.y,0),0,duration);
		}
		yield return new WaitForSeconds(duration + Random.Range(2,5) * 0.1f);
		
		if(controlValue == 1)
		{
			StartCoroutine(ActionRator3(0));
		}
		else
		{
			StartCoroutine(ActionRator3(1));
		}
		yield return null;
	}
}
