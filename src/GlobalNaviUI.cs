/*
 * Hosts navigation UI on a lazily created child panel whose depth sits one below the popup
 * manager's default depth, with its sorting order kept equal to that depth.
 */
using UnityEngine;

public class GlobalNaviUI : UpdatePopup {

    UIPanel _NaviPanel;
    public UIPanel NaviPanel {
        get {
            if (_NaviPanel == null) {
                _NaviPanel = NGUITools.AddChild<UIPanel>(cachedGameObject);
                _NaviPanel.cachedGameObject.layer = 11;
            }
            return _NaviPanel;
        }
    }

    protected override void onInit() {
        base.onInit();
        UIPanel panel = NaviPanel;
        panel.depth = SingleInstance<PopupManager>.Instance.DefaultDepth - 1;
        panel.sortingOrder = panel.depth;
    }

    
    public virtual void Remove() {
        
    }
}
