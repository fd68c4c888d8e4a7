/*
 * Shows a league rank change. SetValue picks the title and emblem by rank number and plays one of
 * two iTween sequences, and exit stays blocked until the last step of that sequence sets
 * enableExit. A rank up shrinks the emblem from scale 10 through a three-step bounce chained by
 * completion callbacks. A rank down drops the emblem from above with a bounce while the texts fade
 * in. SetValue is needed on every showing, because onClickExit shuts the gate again after closing.
 */
using UnityEngine;
using System.Collections;
using static CommonNew;

public class Popup_RumbleBattleLeagueResult : PopupInstance<Popup_RumbleBattleLeagueResult>
{
	public	UILabel		LeagueResultTitle;
	public	UISprite	LeagueResultIcon;
	public	UISprite	LeagueResultUpDown;
	public	UISprite	EffectRotate1;
	public	UISprite	EffectRotate2;

	/// <summary>
	/// This gate for onClickExit is opened only by iconEffectComplete3.
	/// </summary>
	private bool		enableExit = false;

	static Popup_RumbleBattleLeagueResult()
	{
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsBg = false;
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsBgExit = true;
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleLeagueResult>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleLeagueResult";
	}

	public void SetValue (int leagueRank, bool rankUp)
	{
		// For rank 2, the title reads string key RumbleBattleLeague2 and the icon uses sprite
		// emblem_02.
		LeagueResultTitle.text = SingleInstance<StringManager>.Instance.getString(StrBuilder.Append("RumbleBattleLeague").Append(leagueRank).ToString());
		LeagueResultIcon.spriteName = StrBuilder.Append("emblem_0").Append(leagueRank).ToString();
		LeagueResultUpDown.spriteName = rankUp ? "text_up" : "text_down";

		// The rotating effects are shown only for a rank up.
		EffectRotate1.cachedGameObject.SetActive(rankUp);
		EffectRotate2.cachedGameObject.SetActive(rankUp);

		if (rankUp)
		{
			// 효과
			LeagueResultIcon.cachedTransform.localScale = new Vector3(10f, 10f, 1f);
			LeagueResultIcon.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			LeagueResultTitle.alpha = 1f;
			LeagueResultUpDown.alpha = 1f;
			
			LeagueResultTitle.gradientTop = new Color(255f / 255f, 248f / 255f, 0f / 255f);
			LeagueResultTitle.gradientBottom = new Color(255f / 255f, 142f / 255f, 0f / 255f);

			// 컨트롤
			Hashtable		iconEffect = new Hashtable();

			// The icon shrinks from scale 10 to 0.7 in 0.3 s; iconEffectComplete1 and
			// iconEffectComplete2 then overshoot to 1.2 and settle at 1, about 0.45 s in all.
			iconEffect.Add("scale", new Vector3(0.7f, 0.7f, 1f));
			iconEffect.Add("time", 0.3f);
			iconEffect.Add("easetype", iTween.EaseType.easeInCubic);
			iconEffect.Add("oncomplete", "iconEffectComplete1");
			iconEffect.Add("oncompletetarget", cachedGameObject);
			
			iTween.ScaleTo(LeagueResultIcon.cachedGameObject, iconEffect);
		}
		else
		{
			// 초기화
			LeagueResultIcon.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			// The icon starts 520 above centre and the texts start hidden, giving the drop and the
			// fade their starting points.
			LeagueResultIcon.cachedTransform.localPosition = new Vector3(0f, 520f, 0);
			LeagueResultTitle.alpha = 0f;
			LeagueResultUpDown.alpha = 0f;

			LeagueResultTitle.gradientTop = new Color(255f / 255f, 255f / 255f, 255f / 255f);
			LeagueResultTitle.gradientBottom = new Color(140f / 255f, 140f / 255f, 140f / 255f);

			// 강등
			Hashtable		iconEffect = new Hashtable();
			
			// The icon falls to y 0 over 0.6 s after a 0.2 s delay, so exit unlocks at about 0.8
			// s; the fade below runs from 0.7 to 1.0 s and may still be going when exit opens.
			iconEffect.Add("y", 0);
			iconEffect.Add("time", 0.6f);
			iconEffect.Add("delay", 0.2f);
			iconEffect.Add("easetype", iTween.EaseType.easeOutBounce);
			iconEffect.Add("oncomplete", "iconEffectComplete3");
			iconEffect.Add("oncompletetarget", cachedGameObject);
			
			iTween.MoveTo(LeagueResultIcon.cachedGameObject, iconEffect);

			// 페이드 인
			Hashtable	fadeEffect = new Hashtable();

			fadeEffect.Add("from", 0);
			fadeEffect.Add("to", 1);
			fadeEffect.Add("time", 0.3f);
			fadeEffect.Add("delay", 0.7f);
			fadeEffect.Add("onupdate", "onupdateFadeIn");
			fadeEffect.Add("onupdatetarget", cachedGameObject);
			
			iTween.ValueTo(cachedGameObject, fadeEffect);
		}
	}

	private void iconEffectComplete1()
	{
		Hashtable		iconEffect = new Hashtable();
		
		iconEffect.Add("scale", new Vector3(1.2f, 1.2f, 1f));
		iconEffect.Add("time", 0.1f);
		iconEffect.Add("easetype", iTween.EaseType.easeInQuad);
		iconEffect.Add("oncomplete", "iconEffectComplete2");
		iconEffect.Add("oncompletetarget", cachedGameObject);
		
		iTween.ScaleTo(LeagueResultIcon.cachedGameObject, iconEffect);
	}

	private void iconEffectComplete2()
	{
		Hashtable		iconEffect = new Hashtable();
		
		iconEffect.Add("scale", Vector3.one);
		iconEffect.Add("time", 0.05f);
		iconEffect.Add("easetype", iTween.EaseType.easeInQuad);
		iconEffect.Add("oncomplete", "iconEffectComplete3");
		iconEffect.Add("oncompletetarget", cachedGameObject);
		
		iTween.ScaleTo(LeagueResultIcon.cachedGameObject, iconEffect);
	}

	private void iconEffectComplete3()
	{
		enableExit = true;
	}

	/// <summary>
	/// Driven by the rank-down fade, it sets the title and the up/down sprite to the same alpha.
	/// </summary>
	private void onupdateFadeIn(float value)
	{
		LeagueResultTitle.alpha = value;
		LeagueResultUpDown.alpha = value;
	}

	protected override void onClickExit ()
	{
		// Taps made during the animation are dropped.
		if (!enableExit)
		{
			return;
		}

		base.onClickExit ();

		enableExit = false;
	}
}
