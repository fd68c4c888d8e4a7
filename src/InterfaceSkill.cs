/*
 * Skill-slot interface that, after InitDatas, polls its creature every frame for death, soul,
 * availability and cooldown state; for giant creatures the icon and button sprite come from
 * mSkill1's atlas.
 */
using UnityEngine;
using System.Collections;

public class InterfaceSkill : InterfaceBasic
{
	private void Start()
	{
		InitDatas();
		StartCoroutine("UpdateRator");
	}
	
	IEnumerator UpdateRator()
	{
		while(true)
		{
			setInerfaceDeadStatus(targetCreature, ref deadStatus);
			checkSoulStatus();
			setAbleStatus();
			setCooldownStatus();
			yield return null;
		}
	}
	
	public override void setCharacterInfo (CreatureBasic checkCreature)
	{
		//mSkill1 (기사단SKILL)로 세팅하기
		
		base.setCharacterInfo (checkCreature);
		if(checkCreature.isGiantCreature)
		{
			UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(checkCreature.ability.mSkill1.SkillAtlas, checkCreature.ability.mSkill1.SkillAtlas, false, false);

			skillImgSprite.atlas = atlas;
			skillImgSprite.spriteName = checkCreature.ability.mSkill1.Image;
			
			skillButton.BtnSprite.atlas = atlas;
			skillButton.normalSprite = checkCreature.ability.mSkill1.Image;
		}
	}

	/// <summary>
	/// Acts only when IsDead differs from the cached flag, so the label alpha changes once per
	/// transition; a creature with InterfaceNo 0 updates the cache but leaves the label as it is.
	/// </summary>
	private void setInerfaceDeadStatus (CreatureBasic creature, ref bool deadStatus)
	{
		if (creature != null && creature.IsDead != deadStatus) 
		{
			deadStatus = creature.IsDead;
			if (creature.InterfaceNo != 0) 
			{
				if(deadStatus)
				{
					skillCoolDownLabel.alpha = 0f;
				}
				else
				{
					skillCoolDownLabel.alpha = 1f;
				}
			}
		}
	}

	public override void StopInterfaceAllRator ()
	{
		base.StopInterfaceAllRator();
		StopAllCoroutines();
	}
}
