/*
 * Draws one recipe row: setting UserCombine fills an item-icon child, the name, a creature-type
 * icon, the option labels, a random-option comment and a status icon, all taken from the recipe's
 * target Equip. The icon child is created in onInit, so the setter needs onInit to have run first.
 */
using UnityEngine;

public class Cell_EquipMakeInfo : Common_Init
{
    public UILabel EquipNameLabel;
    public UILabel[] EquipOptionLabel;
    public UILabel[] EquipOptionValueLabel;
    public UILabel SubOptionCommentLabel;
    public UISprite NewIconSprite;
    public UIButton EquipMakeBtn;
    public UISprite EquipTypeIcon;
    public UISprite MakeIcon;

    UISprite EquipMakeCellBg;
    Cell_ItemDefaultInfo EquipInfo;

    Combine _UserCombine;
    public Combine UserCombine
    {
        get
        {
            return _UserCombine;
        }
        set
        {
            _UserCombine = value;
            if (UserCombine != null)
            {
                EquipInfo.UserObj = UserCombine.CombineTarget;
                Equip ClassInstance = UserCombine.CombineTarget;
                EquipNameLabel.text = ClassInstance.ItemName;

                // The type icon appears only when Ability.IsEqualType accepts the allowed creature
                // types, and then shows the sprite for the first entry.
                if (Ability.IsEqualType(ClassInstance.EquipEnableCreatureType))
                {
                    EquipTypeIcon.cachedGameObject.SetActive(true);
                    EquipTypeIcon.spriteName = Ability.getTypeSpriteNameWithType(ClassInstance.EquipEnableCreatureType[0]);
                }
                else
                {
                    EquipTypeIcon.cachedGameObject.SetActive(false);
                }

                // Label pair i is shown only if the target has an option i; with 2 options and 4
                // label slots, slots 2 and 3 are hidden.
                for (int i = 0; i < EquipOptionLabel.Length; i++)
                {
                    if (ClassInstance.OptionList.Count > i)
                    {
                        EquipOptionLabel[i].cachedGameObject.SetActive(true);
                        EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
                        EquipOptionLabel[i].text = ClassInstance.OptionList[i].OptionName;
                        EquipOptionValueLabel[i].text = ClassInstance.OptionList[i].OptionValueComment;
                    }
                    else
                    {
                        EquipOptionLabel[i].cachedGameObject.SetActive(false);
                        EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
                    }
                }
                // The comment's number is OptionList.Count − 1; for example, 3 options gives 2.
                SubOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionComment"), (ClassInstance.OptionList.Count - 1)).ToString();
                NewIconSprite.cachedGameObject.SetActive(UserCombine.IsMake(true));
                bool IsMake = UserCombine.IsMake(false);

                // Status icon order: "icon_make" when IsMake(true) shows the new icon, otherwise
                // "icon_ok" when IsMake(false) is true, otherwise no icon.
                if(NewIconSprite.cachedGameObject.activeSelf)
                {
                    MakeIcon.cachedGameObject.SetActive(true);
                    MakeIcon.spriteName = "icon_make";
                }
                else if(IsMake)
                {
                    MakeIcon.cachedGameObject.SetActive(true);
                    MakeIcon.spriteName = "icon_ok";
                }
                else
                    MakeIcon.cachedGameObject.SetActive(false);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();
        GameObject obj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        EquipInfo = NGUITools.AddChild(cachedGameObject, obj).GetComponent<Cell_ItemDefaultInfo>();
        // Places the icon child at a fixed offset inside the row.
        EquipInfo.cachedTransform.localPosition = new UnityEngine.Vector3(-576, 0, 0);
    }
}
