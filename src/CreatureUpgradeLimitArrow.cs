/*
 * Fades a sprite in and out while sliding it up by a given distance, driven by one iTween 0→1
 * value; startAni resets position and alpha first so it can be replayed.
 */
using UnityEngine;
using System.Collections;

public class CreatureUpgradeLimitArrow : Common_Init {
	UISprite sprite;
	Vector3 originalPos;
	float moveDistance;
	#region override func
	protected override void onInit ()
	{
		base.onInit ();
		originalPos = transform.localPosition;
		sprite = GetComponent<UISprite>();
		sprite.alpha = 0;
	}
	#endregion
	public void  startAni(float time,float delay, float moveBy)
	{
		moveDistance = moveBy;
		sprite.alpha = 0;
		cachedTransform.localPosition = originalPos;
		Hashtable table = new Hashtable();
		table.Add("looptype",iTween.LoopType.none);
		table.Add("easetype",iTween.EaseType.easeInQuad);
		table.Add("time",time);
		table.Add("delay",delay);
		table.Add("onupdatetarget",cachedGameObject);
		table.Add("onupdate","onUpdateTween");
		table.Add("oncompletetarget",cachedGameObject);
		table.Add("oncomplete","onCompleteTween");
		table.Add("from",0f);
		table.Add("to",1f);
		iTween.ValueTo(cachedGameObject,table);
	}

	void onUpdateTween(float value)
	{
		// Alpha ramps 0→1 over the first fifth (value 0.1 gives 0.5), holds, then falls to 0 over
		// the last fifth.
		if(value <= 0.2f && sprite.alpha < 1)
		{
			sprite.alpha = 5 * value;
		}
		if(value > 0.8f && sprite.alpha > 0)
		{
			sprite.alpha = 5* (1-value);
		}
		cachedTransform.localPosition = new Vector3(originalPos.x,originalPos.y + moveDistance * value,originalPos.z);
	}

	void onCompleteTween()
	{
		// Hides the sprite and puts it back at its start position for the next run.
		sprite.alpha = 0;
		cachedTransform.localPosition = originalPos;
	}
}
