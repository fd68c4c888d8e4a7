using UnityEngine;

public class EquipTypeToggleCtrl : Common_Init
{
    public enum TabType
    {
        EquipType,
        JobType,
    }

    public Transform trBtn;
    public Equip.ENUM_EQUIP_TYPE equipType;             //장비 종류
    public ENUM_CREATURE_SIMPLE_TYPE jobType;      //직업종류      
    public Equip_ClopediaMgr equipClopediaMgr;
    public TabType tabType;

    /// <summary>
    /// 버튼이 눌렸을 경우
    /// </summary>
    public void SendCurrentJobType()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            //어떤 타입을 누른건지에 대한 값을 세팅
            switch (tabType)
            {
                case TabType.EquipType:
                    equipClopediaMgr.CurrentEquipTypeKey = equipType;
                    break;
                case TabType.JobType:
                    equipClopediaMgr.CurrentJobTypeKey = jobType;
                    break;
            }
            //세팅된 값에 의거하여 리스트 리프래시, 스크롤 초기화
            equipClopediaMgr.SetScroll_FromCurrentKey();
            trBtn.parent = cachedTransform;
            trBtn.localPosition = Vector3.zero;
        }
        else
        {
        }
    }
}
