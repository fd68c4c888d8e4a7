/*
 * Base for popups that slide in vertically while their background fades in, then slide back out on
 * exit. UIUpdate places AnimationObj at StartPosY, zeroes the background alpha, shows
 * Popup_Prevent and starts MoveAni, which waits six frames before tweening a value from 0 to 1.
 * Exit runs the same tween from 1 to 0 and only then closes the popup. Both directions share
 * onUpdateMoveEvent. Without AnimationObj, opening finishes at once and exit closes immediately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Popup_UpDownAnimation<T> : PopupInstance<T> where T : Popup_UpDownAnimation<T> {

    
	/// <summary>
	/// Set true by FinishMoveOn and false whenever an open animation starts.
	/// </summary>
	bool _IsEndAnimation;
	protected bool IsEndAnimation
	{
		get{ return _IsEndAnimation;}
	}
    public float StartPosY;
    public float EndposY;
    public GameObject AnimationObj;
    Transform AnimObjTrans;
    float AnimationDuration
    {
        get
        {
            return 0.3f;
        }
    }
	float BgOriginAlphaValue {
		get;
		set;
	}
	override protected void onInit ()
	{
		base.onInit ();
		_IsEndAnimation = false;
		if (AnimationObj != null)
			AnimObjTrans = AnimationObj.transform;
	}
	
	protected override void onStart(){
		base.onStart ();	

		// The original alpha must be read before UIUpdate zeroes it, because the fade scales
		// toward this value.
		BgOriginAlphaValue = popupScript.Bg.alpha;
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
        if (AnimationObj != null)
        {
            AnimObjTrans.localPosition = new Vector3(0.0f, StartPosY, 0.0f);
            popupScript.Bg.alpha = 0f;
            _IsEndAnimation = false;
            StartCoroutine(MoveAni());
            PopupInstance<Popup_Prevent>.Show();
        }
        else
        {
            FinishMoveOn();
        }
	}

	protected virtual void PlayPopupSound () {
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_Common", "effect_page_button");
	}

	IEnumerator MoveAni()
    {
        float time = Time.realtimeSinceStartup;
		int WaitCount = 0;
		yield return null;
		while (WaitCount < 5) {
			++WaitCount;
			time = Time.realtimeSinceStartup;
			yield return null;
		}

		PlayPopupSound();

        Hashtable valueHash = new Hashtable();
        valueHash.Add("looptype", iTween.LoopType.none);
        valueHash.Add("easetype", iTween.EaseType.easeOutCubic);
        valueHash.Add("time", AnimationDuration);
        valueHash.Add("onupdatetarget", cachedGameObject);
        valueHash.Add("onupdate", "onUpdateMoveEvent");
        valueHash.Add("from", 0);
        valueHash.Add("to", 1);
        valueHash.Add("oncompletetarget", cachedGameObject);
        valueHash.Add("oncomplete", "FinishMoveOn");
        iTween.ValueTo(cachedGameObject, valueHash);

    }

    protected virtual void onUpdateMoveEvent(float value) {    
        // With StartPosY -600 and EndposY 0, value 0.5 gives y -300; value 1 lands at EndposY and
        // value 0 at StartPosY.
        AnimObjTrans.localPosition = new Vector3(0f, (float)(EndposY + 
                                                            ((StartPosY - EndposY) * (1 - value))), 0f);
		// Background alpha follows the same value and reaches the alpha saved in onStart at 1.
		popupScript.Bg.alpha = value * BgOriginAlphaValue;
    }
    protected virtual void FinishMoveOn()
    {
        _IsEndAnimation = true;
        PopupInstance<Popup_Prevent>.Hide();
    }
	protected override void onClickExit ()
	{
        IsEnableUpdate = false;
        ShowUI();
        //아래에서 위로 가는모션을 만들어준다.

        if (AnimationObj != null)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_page_button");
            PopupInstance<Popup_Prevent>.Show();
            
            Hashtable valueHash = new Hashtable();
            valueHash.Add("looptype", iTween.LoopType.none);
            valueHash.Add("easetype", iTween.EaseType.easeOutCubic);
            valueHash.Add("time", AnimationDuration);
            valueHash.Add("onstarttarget", cachedGameObject);
            valueHash.Add("onstart", "onExitMoveEvent");
            valueHash.Add("onupdatetarget", cachedGameObject);
            valueHash.Add("onupdate", "onUpdateMoveEvent");
            valueHash.Add("from", 1);
            valueHash.Add("to", 0);
            valueHash.Add("oncompletetarget", cachedGameObject);
            // The popup closes only after the slide-out ends, through ResponseExit.
            valueHash.Add("oncomplete", "ResponseExit");
            iTween.ValueTo(cachedGameObject, valueHash);
            
        }
        else
        {
            base.onClickExit ();
        }

	}

    protected virtual void onExitMoveEvent() {
        
    }

	protected virtual void ResponseExit()
	{
		// Calls the parent class's exit, skipping this class's override so that no second tween
		// starts.
		base.onClickExit ();
		PopupInstance<Popup_Prevent>.Hide();
	}
}
