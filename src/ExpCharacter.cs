/*
 * Animates a creature's level and experience bar on the battle result, from the pre-battle values
 * to the current ones, then calls the finish callback. SetExpCharacter must run first: it stores
 * the creature and callback, works out the gained experience and shows the starting values.
 * StartExpEvent then runs the coroutine that fills the bar.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 전투 결과의 크리처 경험치 표시 : 스파인, 레벨, 경험치 막대가 전투 전 값에서 후 값으로 오른다
/// 다 오르면 ExpCharacterDelegate 를 부른다
/// </summary>
public class ExpCharacter : Common_Cached
{
	public delegate void ExpCharacterDelegate();

	public SkeletonAnimation expSpine;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UISprite expSprite;
	public GameObject levelUpObj;

	private Ability targetAbility;
	private ExpCharacterDelegate finishDelegate;
	private int gainExp;

	public void SetExpSpine(Ability ability)
	{
		if (expSpine == null || ability == null)
			return;
		SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(expSpine, ability);
		if (expSpine.state != null)
			expSpine.state.SetAnimation(0, "idle", true);
	}

	/// <summary>
	/// 결과 응답을 받은 뒤의 크리처(mLevel 에 전투 전/후 값이 있다)로 표시를 준비한다
	/// </summary>
	public void SetExpCharacter(Ability ability, JSONNode resultData, ExpCharacterDelegate callback)
	{
		targetAbility = ability;
		finishDelegate = callback;
		Ability.LevelStruct level = ability.mLevel;
		if (!SingleInstance<BattleDataManager>.Instance.IsBattleWin)   // 진 전투는 경험치가 없다 (전/후 값은 이긴 결과 응답만 준다)
		{
			level.BeforeLevel = level.NowLevel;
			level.BeforeExp = level.NowExp;
		}
		// A gain across a level-up is the rest of the old level plus the new exp; e.g. Lv3 at 80
		// of 100 moving to Lv4 at 30 gives 20+30=50.
		if (level.NowLevel == level.BeforeLevel)
			gainExp = level.NowExp - level.BeforeExp;
		else
			gainExp = Ability.getMaxExp(level.BeforeLevel, ability.CharRarity) - level.BeforeExp + level.NowExp;
		gainExp = Mathf.Max(gainExp, 0);
		if (levelUpObj != null)
			levelUpObj.SetActive(false);
		ShowExp(level.BeforeLevel, level.BeforeExp);
	}

	public void StartExpEvent()
	{
		StopCoroutine("ExpRator");
		StartCoroutine("ExpRator");
	}

	IEnumerator ExpRator()
	{
		Ability.LevelStruct level = targetAbility.mLevel;
		int nowLevel = level.BeforeLevel;
		float nowExp = level.BeforeExp;
		float duration = 1f;
		// The speed plays the whole gain in about one second of unscaled time, so the bar still
		// moves while the game's time scale is 0.
		float speed = Mathf.Max(gainExp, 1) / duration;
		while (nowLevel < level.NowLevel || nowExp < level.NowExp)
		{
			nowExp += speed * Time.unscaledDeltaTime;
			int maxExp = Ability.getMaxExp(nowLevel, targetAbility.CharRarity);
			// On earlier levels the overflow carries into the next level and shows the level-up
			// marker; on the final level the value is clamped to the target exp.
			if (nowLevel < level.NowLevel && nowExp >= maxExp)
			{
				nowExp -= maxExp;
				nowLevel++;
				if (levelUpObj != null)
					levelUpObj.SetActive(true);
			}
			else if (nowLevel == level.NowLevel && nowExp >= level.NowExp)
			{
				nowExp = level.NowExp;
			}
			ShowExp(nowLevel, (int)nowExp);
			yield return null;
		}
		// The exact end values are shown before the callback, which covers rounding from the float
		// accumulation.
		ShowExp(level.NowLevel, level.NowExp);
		if (finishDelegate != null)
			finishDelegate();
	}

	void ShowExp(int level, int exp)
	{
		int maxExp = Ability.getMaxExp(level, targetAbility.CharRarity);
		if (levelLabel != null)
			levelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", level).ToString();
		if (expLabel != null)
			expLabel.text = CommonNew.StrBuilder.AppendFormat("+{0}", gainExp).ToString();
		// The fill is exp divided by the level's max, clamped to 0..1, and empty when the max is
		// 0.
		if (expSprite != null)
			expSprite.fillAmount = maxExp > 0 ? Mathf.Clamp01((float)exp / maxExp) : 0f;
	}
}
