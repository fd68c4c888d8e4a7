/*
 * Runs coroutine tweens for position, scale and alpha on a transform, an NGUI widget or a Spine
 * skeleton. Each channel keeps one running enumerator; starting a tween on a channel stops the
 * previous one first, so a move and a scale can run together but two moves cannot. Each tween
 * waits out its delay, reads its start value at that moment, then advances an eased interpolation
 * every frame until duration is reached, snaps to the final value, clears its channel field and
 * calls the finish delegate with the target's GameObject. Requests are dropped while this
 * GameObject is inactive, because Unity cannot start coroutines on it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Common_Action : Common_Cached
{
    /// <summary>
    /// Handle of the running coroutine per channel, null when idle; the Stop methods use it to
    /// cancel.
    /// </summary>
    IEnumerator actionMoveRator;
    IEnumerator actionScaleRator;
    IEnumerator actionAlphaRator;
    public void ActionMove(ActionKind kind, ActionType type, ActionEaseType easeType, Component targetCached, Vector3 moveVec, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false, bool isLocal = true, float speedValue = 1f)
    {
        if(cachedGameObject.activeSelf == false)
        {
            return;
        }

        // The move channel belongs to this component, not to the target, so an unfinished earlier
        // move, even on another transform, is cancelled without its finish delegate.
        StopMoveAction();
        actionMoveRator = ActionRator(kind, type, easeType, targetCached.transform, moveVec, delay, duration, finishDelefate, isIgnoreTimeScale, isLocal, speedValue);

        StartCoroutine(actionMoveRator);
    }

    public void ActionScale(ActionKind kind, ActionType type, ActionEaseType easeType, Component targetCached, Vector3 scaleVec, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false, float speedValue = 1f)
    {
        if (cachedGameObject.activeSelf == false)
        {
            return;
        }

        StopScaleAction();
        // Scale always works on localScale, so isLocal is passed as true.
        actionScaleRator = ActionRator(kind, type, easeType, targetCached.transform, scaleVec, delay, duration, finishDelefate, isIgnoreTimeScale, true, speedValue);

        StartCoroutine(actionScaleRator);
    }
    /// <summary>
    /// Alphas the widget or material for the tween.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="easeType">Ease type.</param>
    /// <param name="targetWiget">UIWidget.</param>
    /// <param name="alphaValue">Alpha value.</param>
    /// <param name="delay">Delay.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="finishDelefate">Delefate.</param>
    /// <param name="isIgnoreTimeScale">If set to <c>true</c> is ignore time scale.</param>
    public void ActionAlpha(ActionType type, ActionEaseType easeType, UIWidget targetWiget, float alphaValue, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false)
    {
        if (cachedGameObject.activeSelf == false)
        {
            return;
        }

        // Both alpha overloads share one channel, so a widget fade cancels a running skeleton fade
        // and vice versa.
        StopAlphaAction();
        actionAlphaRator = ActionAlphaRator(type, easeType, targetWiget, alphaValue, delay, duration, finishDelefate, isIgnoreTimeScale);

        StartCoroutine(actionAlphaRator);
    }
    /// <summary>
    /// Alphas the skeleton for the tween.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="easeType">Ease type.</param>
    /// <param name="targetSkeleton">SkeletonAnimation.(Spine)</param>
    /// <param name="alphaValue">Alpha value.</param>
    /// <param name="delay">Delay.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="finishDelefate">Delefate.</param>
    /// <param name="isIgnoreTimeScale">If set to <c>true</c> is ignore time scale.</param>
    public void ActionAlpha(ActionType type, ActionEaseType easeType, SkeletonAnimation targetSkeleton, float alphaValue, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false)
    {
        if (cachedGameObject.activeSelf == false)
        {
            return;
        }

        StopAlphaAction();
        actionAlphaRator = ActionAlphaRator(type, easeType, targetSkeleton, alphaValue, delay, duration, finishDelefate, isIgnoreTimeScale);

        StartCoroutine(actionAlphaRator);
    }
    /// <summary>
    /// Stopping leaves the target at its partial value and does not call the finish delegate.
    /// </summary>
    public void StopMoveAction()
    {
        if (actionMoveRator != null)
        {
            StopCoroutine(actionMoveRator);
        }
        actionMoveRator = null;
    }

    public void StopScaleAction()
    {
        if (actionScaleRator != null)
        {
            StopCoroutine(actionScaleRator);
        }
        actionScaleRator = null;
    }

    public void StopAlphaAction()
    {
        if (actionAlphaRator != null)
        {
            StopCoroutine(actionAlphaRator);
        }
        actionAlphaRator = null;
    }

    public void StopAllActions()
    {
        StopMoveAction();
        StopScaleAction();
        StopAlphaAction();
    }

    /// <summary>
    /// speedValue multiplies the clock for both the delay and the tween, so with speed 2 a delay of
    /// 1 and a duration of 1 complete after 1 second in total.
    /// </summary>
    IEnumerator ActionRator(ActionKind kind, ActionType type, ActionEaseType easeType, Transform targetTrans, Vector3 vecInfo, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale, bool isLocal, float speedValue)
    {
        float timer = 0;
        while (true)
        {
            if (isIgnoreTimeScale == true)
            {
                timer += Time.unscaledDeltaTime * speedValue;
            }
            else
            {
                timer += Time.deltaTime * speedValue;
            }

            // Time is added before the check, so with delay 0 the loop exits on its first pass
            // without yielding a frame.
            if (timer - delay >= 0.0f)
            {
                break;
            }

            yield return null;
        }

        float lerpTime = duration;
        float currentLerpTime = 0;

        Vector3 startValue = new Vector3();
        Vector3 finishValue = new Vector3();

        // The start is read after the delay, so an actionBy offset applies to wherever the target
        // is when the tween actually begins.
        switch (kind)
        {
            case ActionKind.move:
                if (isLocal == true)
                {
                    startValue = targetTrans.localPosition;
                }
                else
                {
                    startValue = targetTrans.position;
                }
                break;
            case ActionKind.scale:
                startValue = targetTrans.localScale;
                break;
        }

        switch (type)
        {
            case ActionType.actionTo:
                finishValue = vecInfo;
                break;
            // actionBy example: localPosition (10,0,0) with vecInfo (5,0,0) ends at (15,0,0).
            case ActionType.actionBy:
                finishValue = startValue + vecInfo;
                break;
        }

        while (true)
        {
            bool isFinish = false;

            if (isIgnoreTimeScale == true)
            {
                currentLerpTime += Time.unscaledDeltaTime * speedValue;
            }
            else
            {
                currentLerpTime += Time.deltaTime * speedValue;
            }

            // Clamping puts the last step exactly at t = 1 and marks completion; with duration 0
            // the first step finishes and the snap below sets the final value.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            // Easing over t in 0..1: easeIn is 1 - cos(t·π/2), easeOut is sin(t·π/2), easeInOut is
            // smoothstep; at t = 0.5 they give about 0.293, 0.707 and 0.5. Other ease types stay
            // linear.
            switch (easeType)
            {
                case ActionEaseType.easeIn:
                    t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeOut:
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeInOut:
                    t = t * t * (3f - 2f * t);
                    break;
            }
            if (kind == ActionKind.move)
            {
                if (isLocal == true)
                {
                    targetTrans.localPosition = Vector3.Lerp(startValue, finishValue, t);
                }
                else
                {
                    targetTrans.position = Vector3.Lerp(startValue, finishValue, t);
                }
            }
            else
            {
                targetTrans.localScale = Vector3.Lerp(startValue, finishValue, t);
            }

            // Snap to the exact end value, then clear the channel field before the callback so a
            // tween the callback starts on the same channel is not wiped afterwards.
            if (isFinish)
            {
                GameObject targetObj = targetTrans.gameObject;
                if (kind == ActionKind.move)
                {
                    if (isLocal == true)
                    {
                        targetTrans.localPosition = finishValue;
                    }
                    else
                    {
                        targetTrans.position = finishValue;
                    }
                    actionMoveRator = null;
                }
                else
                {
                    targetTrans.localScale = finishValue;
                    actionScaleRator = null;
                }

                if (finishDelefate != null)
                {
                    finishDelefate(targetObj);
                }
                break;
            }

            yield return null;
        }//while;
    }
    //NGUI 버전
    IEnumerator ActionAlphaRator(ActionType type, ActionEaseType easeType, UIWidget targetWiget, float toAlpha, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale)
    {
        // Alpha tweens take no speed factor; the scaled path waits with WaitForSeconds while the
        // unscaled path counts unscaled time by hand.
        if (isIgnoreTimeScale == true)
        {
            float timer = 0;
            while (true)
            {
                timer += Time.unscaledDeltaTime;

                if (timer - delay >= 0.0f)
                {
                    break;
                }

                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        float lerpTime = duration;
        float currentLerpTime = 0;

        // Start alpha is read after the delay, like the transform tweens.
        float startValue = targetWiget.alpha;
        float finishValue = startValue;

        switch (type)
        {
            case ActionType.actionTo:
                finishValue = toAlpha;
                break;
            case ActionType.actionBy:
                // actionBy clamps the end alpha to 0..1, e.g. 0.8 + 0.5 ends at 1; actionTo takes
                // the value unclamped.
                finishValue = startValue + toAlpha;

                if (finishValue >= 1.0f)
                {
                    finishValue = 1.0f;
                }
                else if (finishValue < 0)
                {
                    finishValue = 0;
                }
                break;
        }


        while (true)
        {
            bool isFinish = false;

            if (isIgnoreTimeScale == true)
            {
                currentLerpTime += Time.unscaledDeltaTime;
            }
            else
            {
                currentLerpTime += Time.deltaTime;
            }

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            switch (easeType)
            {
                case ActionEaseType.easeIn:
                    t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeOut:
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeInOut:
                    t = t * t * (3f - 2f * t);
                    break;
            }

            targetWiget.alpha = Mathf.Lerp(startValue, finishValue, t);

            if (isFinish)
            {
                targetWiget.alpha = finishValue;

                GameObject targetObj = targetWiget.cachedGameObject;
                // Cleared before the callback for the same reason as in ActionRator.
                actionAlphaRator = null;

                if (finishDelefate != null)
                {
                    finishDelefate(targetObj);
                }

                break;
            }
            yield return null;
        }//while;
    }
    //Spine 버전
    IEnumerator ActionAlphaRator(ActionType type, ActionEaseType easeType, SkeletonAnimation targetSkeleton, float toAlpha, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale)
    {
        if (isIgnoreTimeScale == true)
        {
            float timer = 0;
            while (true)
            {
                timer += Time.unscaledDeltaTime;

                if (timer - delay >= 0.0f)
                {
                    break;
                }

                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        float lerpTime = duration;
        float currentLerpTime = 0;

        // Alpha is tweened on a copy of SpineColor; its RGB stays as captured after the delay and
        // the whole color is written back each frame, overriding any RGB change made meanwhile.
        float startValue = targetSkeleton.SpineColor.a;
        float finishValue = startValue;
        Color startColor = targetSkeleton.SpineColor;

        switch (type)
        {
            case ActionType.actionTo:
                finishValue = toAlpha;
                break;
            case ActionType.actionBy:
                finishValue = startValue + toAlpha;

                if (finishValue >= 1.0f)
                {
                    finishValue = 1.0f;
                }
                else if (finishValue < 0)
                {
                    finishValue = 0;
                }
                break;
        }


        while (true)
        {
            bool isFinish = false;

            if (isIgnoreTimeScale == true)
            {
                currentLerpTime += Time.unscaledDeltaTime;
            }
            else
            {
                currentLerpTime += Time.deltaTime;
            }

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            switch (easeType)
            {
                case ActionEaseType.easeIn:
                    t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeOut:
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    break;
                case ActionEaseType.easeInOut:
                    t = t * t * (3f - 2f * t);
                    break;
            }
            startColor.a = Mathf.Lerp(startValue, finishValue, t);
            targetSkeleton.SpineColor = startColor;

            if (isFinish)
            {
                startColor.a = finishValue;
                targetSkeleton.SpineColor = startColor;

                GameObject targetObj = targetSkeleton.cachedGameObject;
                // Cleared before the callback so the callback can start a new alpha tween safely.
                actionAlphaRator = null;

                if (finishDelefate != null)
                {
                    finishDelefate(targetObj);
                }

                break;
            }
            yield return null;
        }//while;
    }
}
