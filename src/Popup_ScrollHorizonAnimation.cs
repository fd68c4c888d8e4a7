/*
 * Base for popups whose visible cells slide in from the right. StartAnimation starts the
 * background animation and a coroutine that parks each active cell off screen, blocks input with
 * Popup_Prevent and waits five frames. The coroutine then tweens the cells back to their saved
 * positions with staggered delays, and the last tween's completion hides Popup_Prevent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Popup_ScrollHorizonAnimation<T> : PopupInstance<T> where T : Popup_ScrollHorizonAnimation<T> {

    public UIScrollView Scroll;

    protected void StartAnimation<K>(List<K> CellList, float CellWidth) where K : Common_Cached {
        StartBgAnimation();
        StartCoroutine(StartMoveAni(CellList, CellWidth));
    }

    protected virtual void PlayPopupSound() {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_page_button");
    }
    //스크롤 이동 효과
    IEnumerator StartMoveAni<K>(List<K> CellList, float CellWidth) where K : Common_Cached {
        //ScreenLayer에서 좌표 추출
        PlayPopupSound();

        Vector2 ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
        List<Vector3> PosList = new List<Vector3>();

        // Stops at the first inactive cell, so PosList index i always matches CellList index i in
        // the tween loop.
        for (int i = 0; i < CellList.Count; i++) {
            //정상출력상태라면 
            if (CellList[i].cachedGameObject.activeSelf) {
                PosList.Add(CellList[i].cachedTransform.localPosition);
                //옆으로 밀어버리고
                CellList[i].cachedTransform.localPosition = new Vector3(ScreenSize.x + (CellWidth * (i+1)), CellList[i].cachedTransform.localPosition.y, 0);
            }
            else {
                break;
            }
        }
        
        PopupInstance<Popup_Prevent>.Show();
        //팦업의 Bg Sprite 가 보이는 것을 방지한다.
        int count = 0;
        while (count < 5) {
            count++;
            yield return null;
        }

        //0.7초간 움직이게 한다.
        for (int i = 0; i < PosList.Count; i++) {
            Hashtable moveHash = new Hashtable();
            moveHash.Add("looptype", iTween.LoopType.none);
            moveHash.Add("islocal", true);
            moveHash.Add("easetype", iTween.EaseType.easeOutExpo);            
            moveHash.Add("time", (float)0.7);
            // Cell i starts 0.1 s after cell i-1, so with four cells the last one finishes 1.0 s
            // after the first begins.
            moveHash.Add("delay", (0.1f * i));
            moveHash.Add("position", PosList[i]);
            if (i == PosList.Count - 1) {
                // Only the last tween, which ends latest, reports completion.
                moveHash.Add("oncompletetarget", cachedGameObject);
                moveHash.Add("oncomplete", "onFinishMoveEvent");
            }

            iTween.MoveTo(CellList[i].cachedGameObject, moveHash);
        }
    }

    protected virtual void onFinishMoveEvent() {
        PopupInstance<Popup_Prevent>.Hide();
    }
    
    protected override void onClickExit() {
        IsEnableUpdate = false;
        
        base.onClickExit();
        if (Scroll != null) {
            Scroll.DisableSpring();
        }
    }    
}
