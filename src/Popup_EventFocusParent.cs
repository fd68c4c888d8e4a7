/*
 * Lifts chosen GameObjects into a focus popup above everything else, gives their buttons temporary
 * click handlers, and restores them when the popup exits. AddObject wraps each object in an
 * EventObject, which moves it under FocusPanel, saves its panels' depth and sorting order, and
 * replaces its click list. onClickExit disables each button and undoes every EventObject. One
 * frame later a coroutine re-enables the buttons and puts back their original click lists.
 * EventList holds the wrapped objects from AddObject until exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_EventFocusParent<T> : PopupInstance<T> where T : Popup_EventFocusParent<T>
{
    public UIPanel FocusPanel;
    List<EventObject> EventList = new List<EventObject>();
    protected override void onInit()
    {
        base.onInit();
        IsPreventHide = true;
        IsEnableExit = false;
    }
    public void AddObject(GameObject obj, EventDelegate del = null, bool IsEnd = false)
    {
        EventDelegate EndEvent = null;

        // If the button already calls a method named onClickExit, IsEnd is forced to false so that
        // exit is not wired in a second time.
        UIButton button = obj.GetComponent<UIButton>();

        if(button != null)
        {
            for(int i =0; i < button.onClick.Count ; ++i)
            {
                if(button.onClick[i].methodName.CompareTo("onClickExit") == 0)
                {
                    IsEnd = false;
                    break;
                }
            }
        }

        // The exit delegate points at this popup's onClickExit, and the EventObject constructor
        // places it first in the button's click list.
        if (IsEnd)
        {
            EndEvent = new EventDelegate();
            EndEvent.Set(this , "onClickExit");
        }

        // Every object added here takes the ORIGIN path, so it is moved under FocusPanel's
        // transform rather than cloned.
        EventList.Add(new EventObject(obj, FocusPanel.cachedTransform, del , EndEvent));
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        // The entries are copied because EventList is cleared before the coroutine gets to run.
        List<EventObject> RollbackList = new List<EventObject>();

        for (int i = 0; i < EventList.Count; ++i)
        {
            EventList[i].IsEnableButton(false);
            EventList[i].RollBack();
            RollbackList.Add(EventList[i]);
        }
        EventList.Clear();
        // The coroutine runs on StaticCoroutine.Instance, not on this component.
        StaticCoroutine.Instance.StartCoroutine(ButtonResetCorutine(RollbackList));
    }

    IEnumerator ButtonResetCorutine(List<EventObject> RollbackList)
    {
        // Waiting one frame keeps the buttons disabled through the frame in which the exit click
        // is handled, so neither the temporary handlers nor the restored ones fire during that
        // click.
        yield return null;
        for (int i = 0; i < RollbackList.Count; ++i)
        {
            RollbackList[i].IsEnableButton(true);
            // Only ORIGIN entries get their handlers back; CLONE objects were already destroyed in
            // RollBack.
            RollbackList[i].ButtonRollBack();
        }
        yield break;
    }
         
    //깊이감 관련
    public class EventObject
    {
        public enum ENUM_EVENT_TYPE
        {
            CLONE,
            ORIGIN,
        }
        /// <summary>
        /// Set by the public constructors; it decides how RollBack and ButtonRollBack restore the
        /// object.
        /// </summary>
        ENUM_EVENT_TYPE _Type;
        GameObject Obj;
        Transform BeforeParent;
        GameObject BeforeObj;
        bool IsBeforeActive;
        UIDragScrollView DragScroll;
        List<EventObjectPanel> PanelList;

        List<EventDelegate> BeforeEventList;
        UIButton Button;
        /// <summary>
        /// Records a panel's depth and sortingOrder when it is created, so Rollback can put both
        /// back.
        /// </summary>
        class EventObjectPanel
        {
            int _PanelOriginDepth;
            int _PanelOriginSortingOrder;
            UIPanel _panel;
            public EventObjectPanel(UIPanel panel)
            {
                _panel = panel;
                _PanelOriginDepth = panel.depth;
                _PanelOriginSortingOrder = panel.sortingOrder;
            }

            public void Rollback()
            {
                _panel.sortingOrder = _PanelOriginSortingOrder;
                _panel.depth = _PanelOriginDepth;
            }
        }
        protected EventObject()
        {
            BeforeEventList = new List<EventDelegate>();
            PanelList = new List<EventObjectPanel>();
        }

        /// <summary>
        /// The original handlers are saved and then cleared. EndDel is added first, followed by del
        /// if there is one. If del is null, the saved handlers are re-added after EndDel. For
        /// example, with handlers A and B and EndDel E, the list becomes E, A, B when del is null,
        /// and E, D when del is D.
        /// </summary>
        protected EventObject(GameObject _Obj , EventDelegate del , EventDelegate EndDel)
            : this()
        {
            Obj = _Obj;
            Button = _Obj.GetComponent<UIButton>();

            if (Button != null)
            {
                for (int i = 0; i < Button.onClick.Count; ++i)
                {
                    BeforeEventList.Add(Button.onClick[i]);
                }

                Button.onClick.Clear();
                bool IsAdd = false;

                if (EndDel != null)
                {
                    Button.onClick.Add(EndDel);
                }

                if (del != null)
                {
                    IsAdd = true;
                    Button.onClick.Add(del);
                }

                if (IsAdd == false)
                {
                    for (int i = 0; i < BeforeEventList.Count; ++i)
                    {
                        Button.onClick.Add(BeforeEventList[i]);
                    }
                }
            }

            // Dragging is turned off while the object is focused, and RollBack turns it back on.
            DragScroll = Obj.GetComponent<UIDragScrollView>();

            if (DragScroll != null)
            {
                DragScroll.enabled = false;
            }
        }

        /// <summary>
        /// For CLONE, the original object is hidden, and RollBack restores its earlier active
        /// state.
        /// </summary>
        public EventObject(GameObject _Obj, GameObject _BeforeObj, EventDelegate del, EventDelegate EndDel)
            : this(_Obj , del , EndDel)
        {

            _Type = ENUM_EVENT_TYPE.CLONE;

            BeforeObj = _BeforeObj;
            IsBeforeActive = BeforeObj.activeSelf;
            BeforeObj.SetActive(false);
        }

        /// <summary>
        /// Includes inactive child panels. MarkParentAsChanged tells NGUI that the parent changed
        /// after the reparent.
        /// </summary>
        public EventObject(GameObject _Obj, Transform Parent, EventDelegate del, EventDelegate EndDel)
            : this(_Obj , del , EndDel)
        {
            _Type = ENUM_EVENT_TYPE.ORIGIN;

            BeforeParent = Obj.transform.parent;

            Obj.transform.parent = Parent;

            UIPanel[] Panels = Obj.GetComponentsInChildren<UIPanel>(true);

            for (int i = 0; i < Panels.Length; ++i)
            {
                PanelList.Add(new EventObjectPanel(Panels[i]));
            }

            NGUITools.MarkParentAsChanged(Obj);
        }

        public void IsEnableButton( bool data )
        {

            if (Button != null)
            {
                Button.isEnabled = data;
            }
        }

        public void ButtonRollBack()
        {
            switch (_Type)
            {
                case ENUM_EVENT_TYPE.ORIGIN:
                    if (Button != null)
                    {
                        Button.onClick.Clear();
                        for (int i = 0; i < BeforeEventList.Count; ++i)
                        {
                            Button.onClick.Add(BeforeEventList[i]);
                        }
                    }
                    break;
            }
        }
        public void RollBack()
        {
            switch (_Type)
            {
                case ENUM_EVENT_TYPE.CLONE:
                    if (DragScroll != null)
                    {
                        DragScroll.enabled = true;
                    }

                    if (BeforeObj != null)
                    {
                        BeforeObj.SetActive(IsBeforeActive);
                    }

                    NGUITools.DestroyImmediate(Obj);
                    break;
                case ENUM_EVENT_TYPE.ORIGIN:
                    if (DragScroll != null)
                    {
                        DragScroll.enabled = true;
                    }

                    // A null saved parent means the object sat at the root, so it is destroyed
                    // instead of being moved back.
                    if (BeforeParent != null)
                    {
                        Obj.transform.parent = BeforeParent;
                        NGUITools.MarkParentAsChanged(Obj);
                    }
                    else
                    {
                        NGUITools.DestroyImmediate(Obj);
                    }

                    for (int i = 0; i < PanelList.Count; ++i)
                    {
                        PanelList[i].Rollback();
                    }
                    break;
            }
        }

        public GameObject EventObj
        {
            get
            {
                return Obj;
            }
        }
    }
}
