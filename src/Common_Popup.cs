/*
 * Base class for popups that positions itself from a screen offset and its background widget's
 * pivot, plays scale-in and scale-out effects, and runs a one-shot exit callback on removal.
 * Setting PopupPos moves the navigation panel the opposite way, then RepositionWidget places the
 * popup and pulls its anchored children back by the same offset. onInit must run first, because it
 * caches the background widget and enables the exit callback that Remove triggers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class Common_Popup : UIParent {
    public System.Action exitCallback;

    [HideInInspector]
    public PopupScript popupScript;

    Vector3 _PopupPos = Vector3.zero;
    public virtual Vector3 PopupPos {
        get {
            return _PopupPos;
        }
        set {
            _PopupPos = value;
            // The navigation panel is moved by the negative offset, so it cancels the popup's
            // shift.
            if (NaviPanel != null) {
                NaviPanel.cachedTransform.localPosition = -value;
            }
            RepositionWidget();
        }
    }

    protected UIWidget BgWidget;

    public virtual bool IsEnablePopup {
        get {
            return true;
        }
    }

    protected bool IsEnableExit {
        get;
        set;
    }
    public bool IsGlobalNavi {
        get;
        set;
    }

    protected override void onInit () {
        base.onInit ();
        // BgWidget may be null when this GameObject has no UIWidget; RepositionWidget then skips
        // pivot placement but still shifts the anchors.
        BgWidget = cachedGameObject.GetComponent<UIWidget>();
        IsEnableExit = true;
    }

    //UI를 껏다 킨다. EndPushUI를 하지 않아도 우선적으로 PopupScript의 Bg를 꺼버린다.
    protected override void EnableUI (bool data) {
        base.EnableUI (data);
        // popupScript must be assigned before this runs, since its Bg is toggled together with the
        // popup.
        popupScript.Bg.cachedGameObject.SetActive (data);
    }
    protected virtual void onClickExit() {
        if (exitCallback != null) {
            exitCallback ();
            // Cleared after the call so the callback runs at most once, even if Remove and an exit
            // click both reach here.
            exitCallback = null;
        }
    }


    protected void setBackGround() {
        popupScript.setBackGround();
    }

    // PopupPos가 반영되어 있지 않는다면 위치도 수정해 준다.
    protected void RepositionWidget() {
        if(BgWidget != null) {
            // Moves the popup so its background appears centred on the offset, using integer half
            // sizes: a Left pivot, width 400 and PopupPos (10,0,0) give (-190,0,0). Any other
            // pivot leaves the position unchanged.
            switch (BgWidget.pivot) {
                case UIWidget.Pivot.Left: {
                        cachedTransform.localPosition = new Vector3(-BgWidget.width / 2, 0, 0) + _PopupPos;
                    }
                    break;
                case UIWidget.Pivot.Right: {
                        cachedTransform.localPosition = new Vector3(BgWidget.width / 2, 0, 0) + _PopupPos;
                    }
                    break;
                case UIWidget.Pivot.Center: {
                        cachedTransform.localPosition = new Vector3(0, 0, 0) + _PopupPos;
                    }
                    break;
                case UIWidget.Pivot.TopLeft: {
                        cachedTransform.localPosition = new Vector3(-BgWidget.width / 2, -BgWidget.height / 2, 0) + _PopupPos;
                    }
                    break;
                case UIWidget.Pivot.TopRight: {
                        cachedTransform.localPosition = new Vector3(BgWidget.width / 2, -BgWidget.height / 2, 0) + _PopupPos;
                    }
                    break;
                case UIWidget.Pivot.Top: {
                        cachedTransform.localPosition = new Vector3(0, -BgWidget.height / 2, 0) + _PopupPos;
                }
                    break;
            }
        }

        // Inactive children are included, and each anchor is moved back by the offset so it keeps
        // its place on screen.
        UIAnchor[] anchors = cachedGameObject.GetComponentsInChildren<UIAnchor> (true);
        for (int i = 0; i < anchors.Length; i++) {
            anchors[i].cachedTransform.localPosition -= _PopupPos;
        }
    }
    public override void Remove() {
        base.Remove ();
        // IsEnableExit is true after onInit, so removal normally fires exitCallback.
        if (IsEnableExit) {
            onClickExit ();
        }
    }
    public virtual void SceneUpdate() {
    }
    //========================================BG Effect==========================================
    protected IEnumerator BgEffectRator() {
        float lerpTime = 0.15f;
        float currentLerpTime = 0;

        // The whole popup starts at 0.2 scale; the steps below then scale the background from
        // there to 1.1 and then to 1.0.
        cachedTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

        List<Vector2> effectVectorList = new List<Vector2>();

        effectVectorList.Add(new Vector2() {
            x = 1.1f,
            y = 1.1f,
        });

        effectVectorList.Add(new Vector2() {
            x = 1f,
            y = 1f,
        });

        yield return null;

        for (int i = 0; i < effectVectorList.Count; i++) {
            Vector2 info = effectVectorList[i];

            // Each step starts from the current scale, so the first runs 0.2 to 1.1 and the second
            // 1.1 to 1.0.
            float startX = BgWidget.cachedTransform.localScale.x;
            float startY = BgWidget.cachedTransform.localScale.y;

            while (true) {
                yield return null;

                // Unscaled time keeps the effect running when the time scale is zero; each step
                // lasts about 0.15 seconds.
                currentLerpTime += Time.unscaledDeltaTime;

                if (currentLerpTime > lerpTime) {
                    currentLerpTime = lerpTime;
                    break;
                }

                float t = currentLerpTime / lerpTime;
                
                // Sine easing slows near the end: halfway through time, t is about 0.707.
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                
                float scaletoX = Mathf.Lerp(startX, info.x, t);
                float scaletoY = Mathf.Lerp(startY, info.y, t);

                BgWidget.cachedTransform.localScale = new Vector3(scaletoX, scaletoY, 1);
            }
            // Sets the exact target, since the loop exits before applying the final frame.
            BgWidget.cachedTransform.localScale = new Vector3(info.x, info.y, 1);
            currentLerpTime = 0;
        }
    }
    //========================================BG Effect==========================================

    protected void CloseEffect(string FinishFuntion) {
        Hashtable scaleHash = iTween.Hash("looptype", iTween.LoopType.none
                                                , "islocal", true
                                                , "easetype", iTween.EaseType.easeOutQuart
                                                , "delay", (float) 0.1
                                                , "time", (float) 0.5
                                                , "scale", Vector3.zero);
        // Without a method name, the popup only shrinks to zero after a 0.1 second delay, over 0.5
        // seconds.
        if (!string.IsNullOrEmpty(FinishFuntion)) {
            scaleHash.Add("oncompletetarget", cachedGameObject);
            scaleHash.Add("oncomplete", FinishFuntion);
        }
        iTween.ScaleTo(cachedGameObject, scaleHash);
    }
}
