/*
 * Shows a scrollable tip popup and stacks its scroll view's children vertically when it starts.
 * The static constructor sets the popup's touch blocking, a background that does not close on tap,
 * and the prefab path. onInit routes the close button through onClickClose to the base exit, and
 * onStart does the layout.
 */
using UnityEngine;

public class Popup_GuildGreatBattleTip : PopupInstance<Popup_GuildGreatBattleTip>
{
    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField] private UILabel[] playerTableTipLabels;
    [SerializeField] private UILabel[] observeTableTipLabels;
    [SerializeField] private UILabel[] rewardTableTipLabels;

    static Popup_GuildGreatBattleTip()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleTip";
    }

    protected override void onInit()
    {
        base.onInit();
        
        EventDelegate ed = new EventDelegate();
        ed.Set(this, "onClickClose");
        closeButton.onClick.Add(ed);
    }

    protected override void onStart()
    { 
        base.onStart();

        int allChildCount = scrollView.cachedTransform.childCount;
        
        float interval = 24f;

        // The first child's y is half the panel's view height minus 10, so a view 400 high places
        // it at 190.
        float tempPosY = scrollView.panel.GetViewSize().y / 2.0f - 10f;
        for(int i = 0; i < allChildCount; ++i)
        {
            UIWidget child = scrollView.cachedTransform.GetChild(i).GetComponent<UIWidget>();
            // Children without a UIWidget are skipped and take no space in the stack.
            if(child == null)
                continue;

            float height = child.height;

            Vector3 newPos = child.cachedTransform.localPosition;
            newPos.y = tempPosY;

            child.cachedTransform.localPosition = newPos;

            // The next child steps down by this child's height plus the 24 gap, so a child 50 high
            // at 190 puts the next one at 116.
            tempPosY -= (height + interval);
        }
    }

    #region 이벤트 처리 관련 함수
    void onClickClose()
    {
        onClickExit();
    }
    #endregion
}
