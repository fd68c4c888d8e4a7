/*
 * Scenario focus popup without a background that can place a highlight sprite on a focused object.
 * The sprite starts hidden and is hidden again when the popup is released.
 */
using UnityEngine;

public class Popup_ScenarioFocus : Popup_EventFocusParent<Popup_ScenarioFocus>
{
    public UISprite ScenarioFocusSprite;
    static Popup_ScenarioFocus()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_ScenarioFocus";
    }

    protected override void onInit()
    {
        base.onInit();
        ScenarioFocusSprite.cachedGameObject.SetActive(false);
    }

    protected override void onNotUse()
    {
        base.onNotUse();
        ScenarioFocusSprite.cachedGameObject.SetActive(false);
    }

    public void AddObjectForScenario(GameObject obj, EventDelegate del = null, bool IsEnd = false , bool IsFocusing = true)
    {
        AddObject(obj, del, IsEnd);

        // With IsFocusing false the object is still added, but the sprite keeps its current
        // position and visibility.
        if(IsFocusing)
        {
            ScenarioFocusSprite.cachedTransform.position = obj.transform.position;
            ScenarioFocusSprite.cachedGameObject.SetActive(true);
        }
    }
}
