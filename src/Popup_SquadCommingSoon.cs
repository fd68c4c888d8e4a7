/*
 * A short notice popup that fades its background sprite in and out and then exits. UIUpdate resets
 * the alpha to 0 and tweens it to 1 over 0.5 seconds. On completion, onFinishCommingSoon tweens it
 * back to 0 and then has onClickExit sent to this object. IsEnableExit is turned off in onInit.
 */
using UnityEngine;
using System.Collections;

public class Popup_SquadCommingSoon : PopupInstance<Popup_SquadCommingSoon>
{
	/// <summary>
	/// Runs once before the type is first used, setting the base class's static flags and the
	/// prefab path.
	/// </summary>
	static Popup_SquadCommingSoon()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		
		_PopupName = "Prefabs/UI/Popup/Popup_Squad/Popup_SquadCommingSoon";
	}

	public UISprite BgSprite;
	
	protected override void onInit ()
	{
		base.onInit ();
		
		IsEnableExit = false;
	}
	
	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		BgSprite.alpha = 0;
		
		Hashtable ht = new Hashtable();
		ht.Add("looptype",iTween.LoopType.none);			
		ht.Add("easetype",iTween.EaseType.easeOutCubic);
		ht.Add("time",0.5f);
		ht.Add("to",1.0f);
		ht.Add("from",0.0f);
		ht.Add("onupdatetarget",gameObject);
		ht.Add("onupdate","onUpdateCommingSoon");
		ht.Add("oncompletetarget",gameObject);
		ht.Add("oncomplete","onFinishCommingSoon");
		
		iTween.ValueTo(this.gameObject,ht);
	}
	
	/// <summary>
	/// iTween calls this with each interpolated value; both the fade-in and the fade-out drive it.
	/// </summary>
	void onUpdateCommingSoon(float value)
	{
		BgSprite.alpha = value;
	}
	
	void onFinishCommingSoon()
	{
		Hashtable ht = new Hashtable();
		ht.Add("looptype",iTween.LoopType.none);			
		ht.Add("easetype",iTween.EaseType.easeInCubic);
		ht.Add("time",0.5f);
		ht.Add("from",1.0f);
		ht.Add("to",0.0f);
		ht.Add("onupdatetarget",gameObject);
		ht.Add("onupdate","onUpdateCommingSoon");
		ht.Add("oncompletetarget",gameObject);
		// Once the fade-out finishes, iTween sends onClickExit to this object by name.
		ht.Add("oncomplete","onClickExit");
		
		iTween.ValueTo(this.gameObject,ht);
	}
}
