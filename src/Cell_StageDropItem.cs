/*
 * Drop item cell that stores the assigned object through the base setter and then, for material
 * items only, shows how many of that item the player's bag holds.
 */
using UnityEngine;
using SimpleJSON;

public class Cell_StageDropItem : Cell_ItemDefaultInfo
{
    public override CommonObj UserObj
    {
        get
        {
            return base.UserObj;
        }
        set
        {
            // The base setter runs first so that the getter reads below see the new value.
            base.UserObj = value;
            if(UserObj != null)
            {
                if(UserObj.Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
                {
                    Item target = UserObj as Item;
                    if(target.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL)
                    {
                        ItemCountLabel.cachedGameObject.SetActive(true);
                        int count = 0;
                        // Entries are matched by ItemNo in the bag's material list; when none
                        // matches, the label still appears and shows 0.
                        Item hasItem = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList.Find(delegate (Item _target)
                        {
                            return _target.ItemNo == target.ItemNo;
                        });
                        if (hasItem != null)
                        {
                            count = hasItem.ItemAmount;
                        }
                        ItemCountLabel.text = count.ToString();
                    }
                }
            }
        }
    }
}
