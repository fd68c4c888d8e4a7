/*
 * Shows a lobby focus sprite that pulses after a delay. Setting IsEnableFocus to true starts the
 * delayed tween only outside the scenario tutorial and while StageData has no key 3; any other set
 * hides the sprite and stops the routine. onEnter resets the flag to false each time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LobbyFocusObj : Common_Init
{
    public UISprite FocusSprite;
    private TweenScale FocusScale;
    private TweenAlpha FocusAlpha;

    private bool _IsEnableFocus = false;
    public bool IsEnableFocus { get { return _IsEnableFocus; } set
        {
            // Setting the same value again returns early, so the delay is not restarted.
            if (IsEnableFocus == value) return;

            _IsEnableFocus = value;

            if(IsEnableFocus == true && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false && MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(3) == false)
            {
                // The coroutine is started by its string name so that the
                // StopCoroutine("FocusRoutine") call below can stop it; both calls must keep the
                // string form.
                StartCoroutine("FocusRoutine");
            }
            else
            {
                FocusSprite.enabled = false;
                StopCoroutine("FocusRoutine");
            }	
        }
    }

    protected override void onInit()
    {
        base.onInit();
        FocusScale = FocusSprite.GetComponent<TweenScale>();
        FocusAlpha = FocusSprite.GetComponent<TweenAlpha>();
        
        FocusSprite.enabled = false;
    }

    protected override void onEnter()
    {
        base.onEnter();

        IsEnableFocus = false;
    }

    IEnumerator FocusRoutine()
    {
        // The wait is 5 seconds once stage key 2 exists, and 3 seconds before that.
        float DelayTime = MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(2) ? 5f : 3f;

        yield return new WaitForSeconds(DelayTime);

        FocusSprite.enabled = true;
        // Both tweens are reset before they play, so each enable restarts the pulse from its first
        // frame.
        FocusAlpha.ResetToBeginning();
        FocusScale.ResetToBeginning();
        FocusAlpha.Play();
        FocusScale.Play();
    }
}
