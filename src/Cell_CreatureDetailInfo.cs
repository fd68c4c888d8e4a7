/*
 * Shows a creature's detail card: the thumbnail, attack, defence and HP totals, and two skill
 * icons. Setting UserCreature either swaps the thumbnail at once or, once
 * TeamChangeAnimation(true) has turned animation on, runs an iTween. A new creature shrinks in
 * from three times its size. Clearing the creature makes the thumbnail grow and fade out through
 * onUpdateValue. TeamChangeEvent dims the info and shows a cover sprite.
 */
using UnityEngine;
using System.Collections; 

public class Cell_CreatureDetailInfo : Cell_CreatureInfo
{
    public UILabel AttLabel;
    public UILabel DefLabel;
    public UILabel HpLabel;
    public Cell_SkillIcon Skill1;
    public Cell_SkillIcon Skill2;
    public UIWidget CreatureInfo;
    public UISprite TeamChangeCoverSprite;


    /// <summary>
    /// Set only by TeamChangeAnimation; it chooses between the tweened path and the immediate path
    /// in the UserCreature setter.
    /// </summary>
    private bool IsEnableAnimation;
    /// <summary>
    /// The scale a new thumbnail starts from, and the base that onUpdateValue subtracts from.
    /// </summary>
    private float StartScale = 3;

    protected override void onInit()
    {
        base.onInit();
        AddGradeDepth = 2;
        GradeScale = 1;
        ActiveButton(true);
        IsThumActive = false;
        TeamChangeEvent(false);
        TeamChangeAnimation(false);
    }

    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            if (IsEnableAnimation)
            {
                // Setting the same creature again skips the tween, so the thumbnail does not
                // replay.
                if (UserCreature != value)
                {
                    if(value != null)
                    {
                        CreatureThum.cachedTransform.localScale = new Vector3(StartScale, StartScale, StartScale);
                        CreatureThum.alpha = 1;
                        Hashtable ht = new Hashtable();
                        ht.Add("islocal", true);
                        ht.Add("time", 0.2f);
                        ht.Add("easetype", iTween.EaseType.easeInQuart);
                        ht.Add("scale", Vector3.one);
                        iTween.ScaleTo(CreatureThum.cachedGameObject, ht);
                    }
                    else
                    {
                        CreatureThum.cachedTransform.localScale = new Vector3(1, 1, 1);
                        CreatureThum.alpha = 1;
                        Hashtable ht = new Hashtable();
                        ht.Add("islocal", true);
                        ht.Add("time", 0.2f);
                        ht.Add("easetype", iTween.EaseType.easeInQuart);
                        // This tweens a number from 2 to 0 and calls onUpdateValue on this object
                        // during the tween, instead of tweening scale directly, so alpha can fade
                        // along with the scale.
                        ht.Add("from", 2f);
                        ht.Add("to", 0f);
                        ht.Add("onupdatetarget", cachedGameObject);
                        ht.Add("onupdate", "onUpdateValue");
                        iTween.ValueTo(cachedGameObject, ht);
                    }
                }
            }
            else
            {
                CreatureThum.cachedGameObject.SetActive(value != null);
                if (CreatureThum.cachedGameObject.activeSelf)
                {
                    CreatureThum.alpha = 1;
                    CreatureThum.cachedTransform.localScale = Vector3.one;
                }
            }
            // The base is set only after the thumbnail logic, because that logic compares value
            // with the old creature.
            base.UserCreature = value;
            CreatureInfo.cachedGameObject.SetActive(UserCreature != null);
            if (CreatureInfo.cachedGameObject.activeSelf)
            {
                // Each stat shown is the base value plus the added bonus.
                AttLabel.text = (UserCreature.mAbility.nAtt + UserCreature.mAddAbility.nAtt).ToString();
                DefLabel.text = (UserCreature.mAbility.nDef + UserCreature.mAddAbility.nDef).ToString();
                HpLabel.text = (UserCreature.mAbility.nHp + UserCreature.mAddAbility.nHp).ToString();
            }

            // Both skill icons are refreshed on every set, including when the creature is null.
            Skill1.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.ACTION);
            Skill2.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.SKILL);
        }
    }

    void onUpdateValue(float value)
    {
        // With value going from 2 to 0 and StartScale at 3, scale runs from 1 to 3 and alpha from
        // 1 to 0; for example, value 1 gives scale 2 and alpha 0.5.
        CreatureThum.cachedTransform.localScale = new Vector3(StartScale - value, StartScale - value, StartScale - value);
        CreatureThum.alpha = value / 2;
    }

    public override void TeamChangeEvent(bool data)
    {
        base.TeamChangeEvent(data);
        // During a team change the info is dimmed to 0.2 alpha under the cover sprite.
        CreatureInfo.alpha = data ? 0.2f : 1;
        TeamChangeCoverSprite.cachedGameObject.SetActive(data);
    }

    public override void TeamChangeAnimation(bool data)
    {
        base.TeamChangeAnimation(data);
        IsEnableAnimation = data;
    }
}
