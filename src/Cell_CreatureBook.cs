/*
 * Shows one creature's cell in a collection book. Setting UserCreature lets the base class fill
 * the cell, then shows a coming-soon overlay and an enabled marker from the creature's enable
 * type. The thumbnail is tinted black unless the player has the creature in the book or it is
 * coming soon.
 */
using UnityEngine;

public class Cell_CreatureBook : Cell_CreatureNameAndType
{
    public UITexture CommingSoonMask;
    public GameObject CommingSoonObj;
    public GameObject EnableObj;


    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            base.UserCreature = value;

            if (UserCreature != null)
            {
                CommingSoonObj.SetActive(UserCreature.mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.COMMING_SOON);
                // The mask's active state copies the coming-soon object, so the check below is the
                // same coming-soon test.
                CommingSoonMask.cachedGameObject.SetActive(CommingSoonObj.activeSelf);
                EnableObj.SetActive(UserCreature.mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE);
                if (CommingSoonMask.cachedGameObject.activeSelf)
                {
                    // The mask takes the current thumbnail texture as its _Mask each time a
                    // coming-soon creature is set.
                    CommingSoonMask.material.SetTexture("_Mask", CreatureThum.mainTexture);
                }
                CreatureThum.color = MonoSingleInstance<AccountManager>.Instance.Player.IsGetBookCreature(UserCreature.mInfo.CharNo) || CommingSoonMask.cachedGameObject.activeSelf ? Color.white : Color.black;
            }
        }
    }


    protected override void onInit()
    {
        base.onInit();
        // Each cell gets a new copy of the BookMask material, so setting _Mask on one cell leaves
        // the asset and other cells unchanged.
        CommingSoonMask.material = new Material(Resources.Load<Material>("Texture/BookMask"));
    }

    protected override void onStart()
    {
        base.onStart();
        // The mask is sized once at start to cover the thumbnail exactly.
        CommingSoonMask.width = CreatureThum.width;
        CommingSoonMask.height = CreatureThum.height;
    }
}
