/*
 * Reward item cell built on the default item cell; IsClear reads and sets the active state of
 * ClearObj directly, so ClearObj must be assigned.
 */
using UnityEngine;
using SimpleJSON;

public class Cell_StageClearReward : Cell_ItemDefaultInfo
{
    public UnityEngine.GameObject ClearObj = null;

    public bool IsClear
    {
        get
        {
            return ClearObj.activeSelf;
        }
        set
        {
            ClearObj.SetActive(value);
        }
    }

    #region CORE_FUNC
    protected override void onInit()
    {
        base.onInit();
        IsEnableEquipType = true;
    }
    #endregion
}
