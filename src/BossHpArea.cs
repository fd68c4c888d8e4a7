/*
 * Shows a boss's name and copies its battleOrigin.hpAmount into the bar fill each frame. The bar
 * hides itself when the boss dies or when SetBossCreature gets null.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 보스 체력 표시. 보스가 전투에 들어서면 체력 비율을 따라간다
/// </summary>
public class BossHpArea : Common_Cached
{
	public UISprite hpSprite;
	public UILabel nameLabel;

	private CreatureBasic bossCreature;

	public void SetBossCreature(CreatureBasic boss)
	{
		bossCreature = boss;
		cachedGameObject.SetActive(boss != null);
		if (boss == null)
			return;
		if (nameLabel != null)
			nameLabel.text = boss.ability.mInfo.CharName;
		// Stopping first keeps only one bar loop running when a new boss is set.
		StopCoroutine("BossHpRator");
		StartCoroutine("BossHpRator");
	}

	IEnumerator BossHpRator()
	{
		while (bossCreature != null)
		{
			if (hpSprite != null)
				hpSprite.fillAmount = bossCreature.battleOrigin.hpAmount;
			if (bossCreature.IsDead)
			{
				cachedGameObject.SetActive(false);
				break;
			}
			yield return null;
		}
	}

	public void StopAllRator()
	{
		StopAllCoroutines();
	}
}
