/*
 * Draws one material requirement: setting UserItem fills an item icon, the name, drop info for
 * materials and a have/need count. Recipe-type items show a find button, which calls
 * FindRecipeCallback, in place of the detail text. IsTutorial must be set before UserItem, because
 * the setter reads it.
 */
using System;

public class Cell_EquipMakeMaterial : Common_Init
{
    Cell_ItemDefaultInfo ItemBg;
    public UILabel ItemNameLabel;
    public UILabel ItemDetailLabel;
    public UILabel ItemCountLabel;
    public UIButton FindRecipeBtn;

    Item _UserItem;
    bool _IsTutorial;
    public bool IsTutorial { get { return _IsTutorial; } set { _IsTutorial = value; } }
    public Action FindRecipeCallback
    {
        get; set;
    }
    public Item UserItem
    {
        get { return _UserItem; }
        set
        {
            _UserItem = value;
            ItemBg.UserObj = UserItem;
            if (UserItem != null)
            {
                ItemNameLabel.text = UserItem.ItemName;

                // Drop info is written only for MATERIAL items.
                if (UserItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL)
                    ItemDetailLabel.text = SingleInstance<ClientDataManager>.Instance.getStageDropMaterialInfo(UserItem.ItemNo);

                // Owned amount comes from the bag entry with the same ItemNo; if there is none it
                // stays 0.
                Item localMaterial = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList.Find((target) =>
                {
                    return target.ItemNo == UserItem.ItemNo;
                });

                int LocalAmount = 0;
                if (IsTutorial == false)
                {
                    if (localMaterial != null)
                        LocalAmount = localMaterial.ItemAmount;
                }
                else
                    LocalAmount = UserItem.ItemAmount;

                ItemDetailLabel.cachedGameObject.SetActive(UserItem.ItemType != Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE);
                FindRecipeBtn.cachedGameObject.SetActive(UserItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE);
                UnityEngine.Color HaveColor = UnityEngine.Color.white;
                // Red when short; for example, owning 3 of 5 shows "3" in red followed by "/5".
                if (LocalAmount < UserItem.ItemAmount)
                    HaveColor = UnityEngine.Color.red;

                ItemCountLabel.text = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]/{2}", NGUIText.EncodeColor24(HaveColor), LocalAmount, UserItem.ItemAmount).ToString();
            }
        }
    }
    protected override void onInit()
    {
        base.onInit();

        UnityEngine.GameObject obj = UnityEngine.Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as UnityEngine.GameObject;
        ItemBg = NGUITools.AddChild(cachedGameObject, obj).GetComponent<Cell_ItemDefaultInfo>();
        ItemBg.cachedTransform.localPosition = new UnityEngine.Vector3(-220, 0, 0);

        EventDelegate Callback = new EventDelegate(this, "onClickFindRecipe");
        FindRecipeBtn.onClick.Add(Callback);
    }

    /// <summary>
    /// Does nothing when no callback is assigned.
    /// </summary>
    void onClickFindRecipe()
    {
        if (FindRecipeCallback != null)
            FindRecipeCallback.Invoke();
    }
}
