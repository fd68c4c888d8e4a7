/*
 * Draws a creature's rarity as a row of star sprites and shows chain and area-chain skill icons,
 * all refreshed in the UserCreature setter. The star sprites are built once from GradeGrid on the
 * first assignment and reused after that. onInit supplies the button and box collider that
 * ActiveButton later toggles. Subclasses override the setter, call this one first, and add their
 * own visuals.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_CreatureRarity : Cell_Creature
{
    /// <summary>
    /// Stays null until UserCreature is first assigned, then keeps the same star list for the life
    /// of the cell.
    /// </summary>
    protected List<UISprite> GradeStars = null;
    public UIGrid GradeGrid;
    protected UIButton _button;
    public UIButton button
    {
        get
        {
            return this._button;
        }
    }

    public UISprite ChainSprite;
    public UISprite AreaChainSprite;

    protected BoxCollider _collider;
    public int AddGradeDepth { get; set; }
    public float GradeScale { get; set; }
    /// <summary>
    /// Passed to the chain checks, so it should be set before UserCreature is assigned.
    /// </summary>
    public virtual ENUM_TEAM_TYPE TeamType { get; set; }
    public bool IsLastCell { get; set; }

    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            base.UserCreature = value;

            // GradeScale and AddGradeDepth are read only here, so changing them after the first
            // assignment has no effect. With a parent widget depth of 5 and AddGradeDepth 2, every
            // star gets depth 8.
            if (this.GradeStars == null)
            {
                UIWidget par = NGUITools.FindInParents<UIWidget>(GradeGrid.cachedGameObject);
                this.GradeStars = GameManager.Instance.InitRarityGrid(GradeGrid, GradeScale);

                for (int i = 0; i < GradeStars.Count; ++i)
                {
                    GradeStars[i].depth = par.depth + 1 + AddGradeDepth;
                }
            }

            // Both stay false for a null creature, which hides both icons below.
            bool isChain = false, isAreaChain = false;
            if (base.UserCreature != null)
            {
                for (int i = 0; i < GradeStars.Count; ++i)
                {
                    // Star i is shown only while CharRarity is greater than i, so a rarity of 3
                    // shows stars 0 to 2 and hides the rest.
                    if (base.UserCreature.CharRarity > i)
                    {
                        GradeStars[i].cachedGameObject.SetActive(true);
                        GameManager.Instance.ChangeStar(GradeStars[i]
                            , base.UserCreature.CharRarity
                            ,base.UserCreature.IsBeyondGrade(i)
                            );
                    }
                    else
                    {
                        GradeStars[i].cachedGameObject.SetActive(false);
                    }
                }
                // Lays the grid out again after star visibility has changed.
                GradeGrid.Reposition();

                //스킬 체크
                isChain = base.UserCreature != null && (base.UserCreature.IsChain(TeamType, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1)
                    || base.UserCreature.IsChain(TeamType, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2));

                // The area-chain icon is never shown on the last cell.
                isAreaChain = base.UserCreature != null && !IsLastCell && base.UserCreature.IsAreaChain(TeamType);

            }
            else
            {
                for (int i = 0; i < GradeStars.Count; ++i)
                {
                    GradeStars[i].cachedGameObject.SetActive(false);
                }
            }

            //스킬 체크
            if (ChainSprite != null)
            {
                ChainSprite.cachedGameObject.SetActive(isChain);
            }
            //스킬 체크
            if (AreaChainSprite != null)
            {
                AreaChainSprite.cachedGameObject.SetActive(isAreaChain);
            }
        }
    }
    protected override void onInit()
    {
        base.onInit();

        // A zero scale is treated as unset and becomes 1.
        if (GradeScale == 0)
            GradeScale = 1f;

        // Reuses an existing component if there is one, and sets the pressed tint to a dark grey
        // of 100/255 per channel.
        _button = NGUITools.AddMissingComponent<UIButton>(cachedGameObject);
        _button.pressed = new Color(100f/255f, 100f/255f, 100f/255f);
        _collider = NGUITools.AddMissingComponent<BoxCollider>(cachedGameObject);
    }

    public void ActiveButton(bool data)
    {
        // Both must exist, so this may only be called after onInit.
        _button.enabled = data;
        _collider.enabled = data;
    }

    /// <summary>
    /// Empty hooks that subclasses can override.
    /// </summary>
    virtual public void TeamChangeEvent(bool data)
    {
    }
    virtual public void TeamChangeAnimation(bool data)
    {
    }
}
