/*
 * Marks an event icon under Key. On use it registers with UserEventManager and on not-use it
 * unregisters. CallEvent shows or hides its UISprite, which starts hidden after init.
 */
using UnityEngine;

public class UserEventObj : Common_Init, UserEventInterface
{

    //이벤트이름
    public string Key;
    UISprite EventSprite;
    #region property

    public UISprite EventIconSprite
    {
        get { return EventSprite; }
    }

    #endregion

    protected override void onInit()
    {
        base.onInit();
        // Must be fetched before CallEvent, which dereferences it.
        EventSprite = GetComponent<UISprite>();
        CallEvent(false);

    }
    protected override void onUse()
    {
        base.onUse();
        MonoSingleInstance<UserEventManager>.Instance.AddEventObj(Key, this);
    }

    protected override void onNotUse()
    {
        base.onNotUse();
        UserEventManager.RemoveEventObj(Key, this);
    }



    public void CallEvent(bool data)
    {
        EventSprite.enabled = data;
    }
}
