/*
 * Drives one ally slot in the battle UI. Start hooks up the skill and revive buttons and starts
 * UpdateRator, which refreshes the HP bar, dead overlay, skill button state and cooldown every
 * frame from targetCreature. setCharacterInfo binds a creature and restarts that loop. Short
 * notices fade out after 1.5 seconds, and revive clicks are passed to the scene control.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 아군 크리처 인터페이스 한 칸 : 얼굴, 체력, 스킬 버튼, 부활 물약, 알림 글자
/// 죽은 크리처를 누르면 부활 물약을 쓴다
/// </summary>
public class InterfaceCreature : InterfaceBasic
{
	public UISprite thumbSprite;
	public UISprite hpSprite;
	public UISprite deadSprite;
	public UILabel textLabel;
	public UILabel revivePotionLabel;
	public UIButton reviveButton;

	protected virtual void Start()
	{
		InitDatas();
		StopCoroutine("UpdateRator");
		StartCoroutine("UpdateRator");
	}

	protected override void InitDatas()
	{
		base.InitDatas();
		if (reviveButton != null)
			EventDelegate.Add(reviveButton.onClick, new EventDelegate(this, "ClickRevive"));
		// Notice text starts hidden until setInterfaceTextShow is called.
		if (textLabel != null)
			textLabel.alpha = 0f;
	}

	IEnumerator UpdateRator()
	{
		while (true)
		{
			if (targetCreature != null)
			{
				if (hpSprite != null)
					hpSprite.fillAmount = targetCreature.battleOrigin.hpAmount;
				if (deadSprite != null)
					deadSprite.cachedGameObject.SetActive(targetCreature.IsDead);
				setAbleStatus();
				setCooldownStatus();
			}
			yield return null;
		}
	}

	public override void setCharacterInfo(CreatureBasic checkCreature)
	{
		base.setCharacterInfo(checkCreature);
		// A slot with no creature is hidden. Reactivating it needs the loop restarted, because a
		// deactivated object's coroutines are stopped.
		cachedGameObject.SetActive(checkCreature != null);
		if (checkCreature == null)
			return;
		StopCoroutine("UpdateRator");
		StartCoroutine("UpdateRator");
		if (thumbSprite != null)
			SingleInstance<GameManager>.Instance.setThumImage(thumbSprite, checkCreature.ability, false);
		if (hpSprite != null)
			hpSprite.fillAmount = checkCreature.battleOrigin.hpAmount;
	}

	/// <summary>
	/// 맞았을 때 체력 막대를 바로 갱신한다
	/// </summary>
	public void setDamage()
	{
		if (targetCreature != null && hpSprite != null)
			hpSprite.fillAmount = targetCreature.battleOrigin.hpAmount;
	}

	public void setInterfaceTextShow(string strInfo, Color toColor)
	{
		if (textLabel == null)
			return;
		textLabel.text = strInfo;
		textLabel.color = toColor;
		textLabel.alpha = 1f;
		// Restarting the hide timer gives the newest text a full 1.5 seconds.
		StopCoroutine("TextHideRator");
		StartCoroutine("TextHideRator");
	}

	IEnumerator TextHideRator()
	{
		yield return new WaitForSeconds(1.5f);
		textLabel.alpha = 0f;
	}

	public void SetButtonPushStatus(bool isOn)
	{
		if (skillButton != null)
			skillButton.isEnabled = isOn && targetCreature != null && targetCreature.isAbleStatusSkill;
	}

	public void updateRevivePotionText(int count)
	{
		if (revivePotionLabel != null)
			revivePotionLabel.text = CommonNew.StrBuilder.AppendFormat("x {0}", count).ToString();
	}

	protected void ClickRevive()
	{
		// Only a dead creature can be revived; clicks on a living one do nothing.
		if (targetCreature != null && targetCreature.IsDead)
			SingleInstance<BattleDataManager>.Instance.getSceneControl().ClickRevivePotion(targetCreature);
	}

	public override void StopInterfaceAllRator()
	{
		base.StopInterfaceAllRator();
		StopAllCoroutines();
	}
}
