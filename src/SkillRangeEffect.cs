/*
 * Shows a skill range rectangle for one attacking creature and highlights the creatures inside
 * that range. SetSkillRangeView sizes and mirrors the sprite from the attacker's SkillMaxRange and
 * alliance, then starts a per-frame loop. The loop keeps the sprite on the attacker, reruns the
 * target search, and turns the target effect off for creatures that left the range and on for
 * those inside it. SetStopView undoes all of this and forgets the attacker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillRangeEffect : MonoBehaviour
{
    public UIPanel skillRangePanel;
    public UISprite skillRangeSprite;
    public CreatureBasic attackerCreature;

    private List<DistanceCreature> skillRangeTargetList = new List<DistanceCreature>();

    /// <summary>
    /// Hides the range by setting its size and alpha to zero instead of disabling the objects.
    /// </summary>
    public void SetSkillRangeBasic()
    {
        skillRangePanel.sortingOrder = 1;
        skillRangeSprite.width = 0;
        skillRangeSprite.height = 0;
        skillRangeSprite.alpha = 0; 
    }

    public void SetSkillRangeView(CreatureBasic targetCreature)
    {
        if (targetCreature == null || targetCreature.IsDead)
            return;
        
        // Clears the highlights from any previous attacker before switching to the new one.
        SetStopView();

        attackerCreature = targetCreature;
        int skillRange = targetCreature.actionDector.actionDistance.SkillMaxRange;

        // A negative x scale mirrors the range so it points the other way for creatures that are
        // not of the origin alliance.
        if(targetCreature.isOriginAliance()){
            skillRangeSprite.cachedTransform.localScale = new Vector3(1, 1, 1);
        }else{
            skillRangeSprite.cachedTransform.localScale = new Vector3(-1, 1, 1);
        }

        if(skillRange <= 0)
        {
            skillRangeSprite.alpha = 0;
        }
        else
        {
            skillRangeSprite.width = skillRange;
            skillRangeSprite.height = 250;
            skillRangeSprite.alpha = 1;
        }

        StopCoroutine("UpdateSearchTarget");
        StartCoroutine("UpdateSearchTarget",targetCreature);
    }

    public void SetStopView()
    {
        // Does nothing when no attacker is set, so calling it twice is harmless.
        if (attackerCreature == null) { return; }

        //정지시 실제 패널은 감추도록
        StopCoroutine("UpdateSearchTarget");

        SetSkillRangeBasic();

        if (skillRangeTargetList != null)
        {
            for (int i = 0; i < skillRangeTargetList.Count; i++)
            {
                skillRangeTargetList[i].targetCreature.SetSkillTargetEffect(attackerCreature, false);
            }
            SetSkillRangeListClear();
        }
        
    }

    private void SetSkillRangeListClear()
    {
        skillRangeTargetList.Clear();
        attackerCreature = null;
    }

    /// <summary>
    /// The parameter shadows the field of the same name. The loop uses the attacker it was started
    /// with.
    /// </summary>
    IEnumerator UpdateSearchTarget(CreatureBasic attackerCreature)
    {
        Transform thisTransform = skillRangeSprite.cachedTransform;

        while (true)
        {
            thisTransform.localPosition = attackerCreature.cachedTransform.localPosition;

            // A copy is taken so the comparison below still sees last frame's targets if the
            // search hands back the same list object.
            List<DistanceCreature> prevTargetList = skillRangeTargetList != null ? new List<DistanceCreature>(skillRangeTargetList) : null;

            skillRangeTargetList = attackerCreature.actionDector.SkillTargetSearch();

            // For example, if the previous targets were A and B and the new ones are B and C, A is
            // switched off, and B and C are switched on.
            if (prevTargetList != null)
            {
                for (int i = 0; i < prevTargetList.Count; i++)
                {
                    CreatureBasic prevTarget = prevTargetList[i].targetCreature;
                    if (skillRangeTargetList == null || !skillRangeTargetList.Exists(target => target.targetCreature == prevTarget))
                        prevTarget.SetSkillTargetEffect(attackerCreature, false);
                }
            }

            if (skillRangeTargetList != null)
            {
                for (int i = 0; i < skillRangeTargetList.Count; i++)
                {
                    skillRangeTargetList[i].targetCreature.SetSkillTargetEffect(attackerCreature, true);
                }
            }            

            yield return null;
        }
    }
}
