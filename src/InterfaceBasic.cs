using UnityEngine;

/// <summary>
/// 크리처 하나의 스킬 버튼 인터페이스 (쿨타임, 사용 가능 표시, 사망 표시)
/// InterfaceSkill(대마수), InterfaceCreature(아군 크리처)의 바탕
/// </summary>
public class InterfaceBasic : Common_Cached
{
	public UIButton skillButton;
	public UISprite skillImgSprite;
	public UISprite skillCoolDownSprite;
	public UILabel skillCoolDownLabel;

	public CreatureBasic targetCreature { get; set; }
	protected bool deadStatus;
	protected bool isSoulFull;
	/// <summary>대기 모드의 팀 (InterfaceArea.SetInterfaceReadyMode) : 스킬 버튼 잠금</summary>
	public bool isReadyLock;

	/// <summary>
	/// 스킬 버튼을 누르면 크리처가 스킬을 쓴다
	/// </summary>
	protected virtual void InitDatas()
	{
		// ClickSkillButton is bound by its name, so it must not be renamed.
		if (skillButton != null)
			EventDelegate.Add(skillButton.onClick, new EventDelegate(this, "ClickSkillButton"));
	}

	public virtual void setCharacterInfo(CreatureBasic checkCreature)
	{
		targetCreature = checkCreature;
		// With no creature, deadStatus is false.
		deadStatus = checkCreature != null && checkCreature.IsDead;
		if (checkCreature == null || checkCreature.ability.mSkill1 == null || skillImgSprite == null)
			return;
		skillImgSprite.spriteName = checkCreature.ability.mSkill1.Image;
	}

	protected void ClickSkillButton()
	{
		if (targetCreature == null || !SingleInstance<BattleDataManager>.Instance.isBattleStatus)
			return;
		// A giant creature's skill does nothing until its giant mode is on.
		if (targetCreature.isGiantCreature && !targetCreature.isGiantModeOn)
			return;
		targetCreature.setSkillAction(1, true, false, false);
	}

	/// <summary>
	/// 대마수는 소환 영력이 다 찼는지도 본다
	/// </summary>
	public void checkSoulStatus()
	{
		if (targetCreature == null || !targetCreature.isGiantCreature)
			return;
		// The soul amount counts as full at 1 or more. Giant mode already on also counts as full.
		isSoulFull = targetCreature.isGiantModeOn || targetCreature.summonGiantTimerInfo.giantSummonSoulAmount >= 1f;
	}

	/// <summary>
	/// 버튼은 전투 중이고 스킬을 쓸 수 있을 때만 눌린다
	/// </summary>
	public void setAbleStatus()
	{
		if (skillButton == null)
			return;
		// isReadyLock disables the button whatever the creature's state. A giant creature also
		// needs giant mode on.
		bool isAble = !isReadyLock && targetCreature != null && targetCreature.isAbleStatusSkill && SingleInstance<BattleDataManager>.Instance.isBattleStatus;
		if (targetCreature != null && targetCreature.isGiantCreature)
			isAble = isAble && targetCreature.isGiantModeOn;
		skillButton.isEnabled = isAble;
	}

	/// <summary>
	/// 남은 쿨타임(초)과 채움 정도
	/// </summary>
	public void setCooldownStatus()
	{
		if (targetCreature == null)
			return;
		float amount = targetCreature.coolDownStruct.coolAmountSkill1;
		// coolAmountSkill1 rises to 1 as the skill recovers, and the sprite shows the part still
		// left: 0.25 gives a fill of 0.75.
		if (skillCoolDownSprite != null)
			skillCoolDownSprite.fillAmount = 1f - amount;
		// Once the amount reaches 1, or the creature is dead, the label is emptied.
		if (skillCoolDownLabel != null)
			skillCoolDownLabel.text = amount < 1f && !targetCreature.IsDead ? targetCreature.coolDownStruct.cooldownSkill1.ToString("N0") : string.Empty;
	}

	public virtual void StopInterfaceAllRator()
	{
		StopAllCoroutines();
	}
}
