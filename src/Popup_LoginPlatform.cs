/*
 * Shows a short login-platform banner that fades in, fades out and then closes itself. UIUpdate
 * starts a coroutine that hides the background, waits five frames, and tweens its alpha from 0 to
 * 1 over 0.75 seconds. onNextAlpha then tweens it back to 0 and calls onClickExit when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_LoginPlatform : PopupInstance<Popup_LoginPlatform> {

    public UILabel PlatformLabel;
    public UISprite BgSprite;

    static Popup_LoginPlatform() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_LoginPlatform/Popup_LoginPlatform";
	}

    protected override void onStart()
    {
        base.onStart();

        PopupPos = new Vector3(0, -280f, 0);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        // The alpha is set before the wait, so the background stays invisible during the five idle
        // frames.
        BgSprite.alpha = 0f;

        for (int i = 0; i < 5; i++)
            yield return null;

        Hashtable valueHash = new Hashtable();
        valueHash.Add("looptype", iTween.LoopType.none);
        valueHash.Add("easetype", iTween.EaseType.easeOutSine);
        valueHash.Add("time", 0.75f);
        valueHash.Add("onupdatetarget", cachedGameObject);
        valueHash.Add("onupdate", "onUpdateBgAlpha");
        valueHash.Add("from", 0);
        valueHash.Add("to", 1);
        valueHash.Add("oncompletetarget", cachedGameObject);
        // Chains the fade-out when the fade-in ends.
        valueHash.Add("oncomplete", "onNextAlpha");
        iTween.ValueTo(cachedGameObject, valueHash);
    }

    void onUpdateBgAlpha(float value)
    {
        BgSprite.alpha = value;
    }

    void onNextAlpha()
    {
        Hashtable valueHash = new Hashtable();
        valueHash.Add("looptype", iTween.LoopType.none);
        valueHash.Add("easetype", iTween.EaseType.easeInSine);
        valueHash.Add("time", 0.75f);
        valueHash.Add("onupdatetarget", cachedGameObject);
        valueHash.Add("onupdate", "onUpdateBgAlpha");
        valueHash.Add("from", 1);
        valueHash.Add("to", 0);
        valueHash.Add("oncompletetarget", cachedGameObject);
        // When the fade-out finishes, onClickExit runs, so the popup needs no user input to close.
        valueHash.Add("oncomplete", "onClickExit");
        iTween.ValueTo(cachedGameObject, valueHash);
    }

    public void setText(string text)
    {
        PlatformLabel.text = text;
        // For example, a label 200 wide gives a background 240 wide.
        BgSprite.width = PlatformLabel.width + 40;
    }
}
