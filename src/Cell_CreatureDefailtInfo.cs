/*
 * Shows a creature's thumbnail, rarity background and optional inner background on top of the star
 * and chain display it inherits, refreshing all of them whenever UserCreature is assigned. onInit
 * falls back to this object's own UISprite for the background and turns the button and collider
 * on. onStart then sizes the thumbnail 12 units smaller than the background in each dimension.
 */
using UnityEngine;

public class Cell_CreatureDefailtInfo : Cell_CreatureRarity
{
    public UISprite CreatureBg;
    public UISprite CreatureThum;
    public UISprite CreatureBgIn;
    public string BgInSpriteName { get; set; }
    /// <summary>
    /// Set true in onInit; a null creature hides the thumbnail only while this is true.
    /// </summary>
    protected bool IsThumActive;
    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            // The base setter runs first, so stars and chain icons are updated before the
            // thumbnail and background.
            base.UserCreature = value;

            if (base.UserCreature != null)
            {
                if(CreatureThum != null)
                    CreatureThum.cachedGameObject.SetActive(true);

                GameManager.Instance.setThumImage(CreatureThum, UserCreature, false);
            }
            else
            {
                if (CreatureThum != null
                    && IsThumActive == true)
                {
                    CreatureThum.cachedGameObject.SetActive(false);
                }
            }
            if (CreatureBgIn != null
                && !string.IsNullOrEmpty(BgInSpriteName))
            {
                CreatureBgIn.spriteName = BgInSpriteName;
            }
            // Runs even when the creature is null, and the button's normal sprite then copies the
            // resulting background sprite name.
            GameManager.Instance.setRarityBox(CreatureBg, UserCreature);
            if (button != null)
            {
                button.normalSprite = CreatureBg.spriteName;
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        IsThumActive = true;

        if (CreatureBg == null)
            CreatureBg = GetComponent<UISprite>();

        // Relies on base.onInit having already created _button and _collider, so the base call
        // must stay first.
        ActiveButton(true);
        CreatureBg.ResizeCollider();
    }
    protected override void onStart()
    {
        base.onStart();

        if (CreatureThum != null)
        {
            // For example, a 100 by 100 background gives an 88 by 88 thumbnail.
            CreatureThum.width = CreatureBg.width - 12;
            CreatureThum.height = CreatureBg.height - 12;
        }
    }
}
