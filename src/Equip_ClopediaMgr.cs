/*
 * Drives a scrolled equipment encyclopedia list filtered by equipment type and job. onStart loads
 * weapons for DEALER and hands the scroll a count callback and a per-cell fill callback. The
 * pooled cells the scroll returns are stored in cellList. SetScroll_FromCurrentKey refetches using
 * the current keys, which toggles set beforehand, and redraws from the top.
 */
using UnityEngine;
using System.Collections.Generic;


public class Equip_ClopediaMgr : Common_Init
{
    /// <summary>
    /// 스크롤
    /// </summary>
    public UltimateScroll ultiScroll;
    public GameObject prefabCell;
    List<Cell_EquipClopedia> cellList;

    List<Equip> equipList;
    public ClopeidaTap EquipClopediaTap;

    Equip.ENUM_EQUIP_TYPE m_CurrentEquipTypeKey;
    public Equip.ENUM_EQUIP_TYPE CurrentEquipTypeKey
    {
        get { return m_CurrentEquipTypeKey; }
        set { m_CurrentEquipTypeKey = value; }
    }

    ENUM_CREATURE_SIMPLE_TYPE m_CurrentJobTypeKey;
    public ENUM_CREATURE_SIMPLE_TYPE CurrentJobTypeKey
    {
        get { return m_CurrentJobTypeKey; }
        set { m_CurrentJobTypeKey = value; }
    }

    /// <summary>
    /// 스크롤 셋팅 : 리스트 총 갯수
    /// </summary>
    int getEquipListCount()
    {
        // Returns zero before any list is loaded, so the scroll builds no rows.
        return equipList != null ? equipList.Count : 0;
    }
    /// <summary>
    /// 스크롤 셋팅 : 데이터 셋
    /// </summary>
    void setEquipCell(int CellIndex, int index)
    {
        if (equipList != null)
        {
            // CellIndex selects the pooled cell, index the data entry it shows.
            Cell_EquipClopedia cell = cellList[CellIndex];
            cell.SetCell(equipList[index]);
        }
    }

    protected override void onInit()
    {
        base.onInit();
        // Only the job key gets a start value here; onStart queries WEAPON and DEALER directly
        // instead of reading the keys.
        CurrentJobTypeKey = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
    }

    protected override void onStart()
    {
        base.onStart();
        equipList = EquipClopediaTap.FindEquipItems(Equip.ENUM_EQUIP_TYPE.WEAPON, ENUM_CREATURE_SIMPLE_TYPE.DEALER);

        cellList = ultiScroll.setUltimateScroll<Cell_EquipClopedia>(prefabCell, getEquipListCount, setEquipCell);
        ultiScroll.ResetPosition(0);
        ultiScroll.CallNotiAllCell();
    }
    /// <summary>
    /// 현재 키 값에 의한 장비리스트를 세팅해줌
    /// </summary>
    public void SetScroll_FromCurrentKey()
    {
        equipList = EquipClopediaTap.FindEquipItems(CurrentEquipTypeKey, CurrentJobTypeKey);
        ultiScroll.ResetPosition(0);
        ultiScroll.CallNotiAllCell();
    }
}
