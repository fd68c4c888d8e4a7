/*
 * Toggle callback holding the equipment encyclopedia manager; it reads the current toggle's state.
 */
using UnityEngine;
public class Togglehandler_EquipClopedia : MonoBehaviour
{
    public Equip_ClopediaMgr EquipclopediaMgr;

    public void OnToggleChangedJobKey()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {

        }
    }
}
