/*
 * Shows the header of a guild PvP match: each side's guild emblem and guild name, the player
 * nickname and level, a title panel that fades in, and a battle-start Spine effect. onInit hides
 * the panel by zeroing its alpha, and StartPvpName later fades it to full. SetGuildDataInfo fills
 * both sides and then lays out each level label and level mark next to the nickname.
 * readyPvpFightSpine must run before playPvpFightSpine. It loads the effect and makes it
 * invisible, and the play call makes it visible, plays its "play" animation once and plays the
 * fight sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildPvpTitleArea : Common_Init
{

	[SerializeField] private UIPanel _TitlePanel;

	[SerializeField] GuildEmblem _LeftGuildEmblem;
	[SerializeField] GuildEmblem _RightGuildEmblem;
	[SerializeField] Common_Cached _LeftArea;
	[SerializeField] Common_Cached _RightArea;
	[SerializeField] UISprite _VsSprite;

	[SerializeField] SkeletonAnimation _EffectSkeleton;

	[SerializeField] UILabel _LeftKindLabel;
	[SerializeField] UILabel _LeftNameLabel;
	[SerializeField] UILabel _RightKindLabel;
	[SerializeField] UILabel _RightNameLabel;
	[SerializeField] UILabel _LeftLevelLabel;
	[SerializeField] UILabel _RightLevelLabel;

	[SerializeField] UISprite _LeftLevelMark;
	[SerializeField] UISprite _RightLevelMark;

	// Use this for initialization
	protected override void onInit ()
	{
		base.onInit ();
		_TitlePanel.alpha = 0.0f;
	}
	

	protected override void onStart()
	{
		base.onStart();
	}

	// 길드 정보 어레이
	public void SetGuildDataInfo(User leftUser,User rightUser)
	{
		// 왼쪽 정보 세팅
		_LeftGuildEmblem.SetEmblemMark(leftUser.GuildData.EmblemBgNo,
		                               leftUser.GuildData.EmblemSymbolNo,
		                               leftUser.GuildData.EmblemColorNo);

		// 오른쪽 정보 세팅
		_RightGuildEmblem.SetEmblemMark(rightUser.GuildData.EmblemBgNo,
		                                rightUser.GuildData.EmblemSymbolNo,
		                                rightUser.GuildData.EmblemColorNo);


		_LeftNameLabel.text = leftUser.NickName;
		_RightNameLabel.text = rightUser.NickName;

		_LeftKindLabel.gradientTop = Color.white;
		_LeftKindLabel.gradientBottom = new Color(255/255.0f, 291/255.0f, 0, 1);
		_RightKindLabel.gradientTop = Color.white;
		_RightKindLabel.gradientBottom = new Color(255/255.0f, 291/255.0f, 0, 1);

		_LeftKindLabel.text = leftUser.GuildData.Name;
		_RightKindLabel.text = rightUser.GuildData.Name;

		// GameManager fills each level label and mark. The layout below reads the mark's alpha
		// after these calls and treats 0 as "no mark shown", so these calls must come before it.
		SingleInstance<GameManager>.Instance.setUserLevelLabel(_LeftLevelLabel,_LeftLevelMark,leftUser.Level.Value,-3);
		SingleInstance<GameManager>.Instance.setUserLevelLabel(_RightLevelLabel,_RightLevelMark,rightUser.Level.Value,-3);

		// 레벨마크 적용시 네임라벨 포지션 조정이 필요하다
		if(_LeftLevelMark.alpha == 0.0f)
		{
			// The left side grows leftward from the nickname: the level label sits at the name's x
			// minus the name width minus 10. For example, a name at x 0 with width 120 puts the
			// level label at x -130.
			_LeftLevelLabel.cachedTransform.localPosition = _LeftNameLabel.cachedTransform.localPosition
				+ new Vector3((-(_LeftNameLabel.width  )-10 ),0,0);
		}
		else
		{		
			_LeftLevelLabel.cachedTransform.localPosition = _LeftNameLabel.cachedTransform.localPosition
				+ new Vector3((-(_LeftNameLabel.width  )-10 ),0,0);
			
			// The mark goes one level-label width plus 5 further left. With the label at -130 and
			// width 40, the mark lands at -175.
			_LeftLevelMark.cachedTransform.localPosition = _LeftLevelLabel.cachedTransform.localPosition
				+ new Vector3((-(_LeftLevelLabel.width  )- 5),0,0);
		}
		
		
		// The right side grows rightward. With no mark, the name sits the level label's width plus
		// 10 to the right of the level label.
		if(_RightLevelMark.alpha == 0.0f)
		{
			_RightNameLabel.cachedTransform.localPosition = _RightLevelLabel.cachedTransform.localPosition
				+ new Vector3((_RightLevelLabel.width + 10),0,0);
		}
		else
		{
			// With a mark, the chain starts from the mark: label = mark x + mark width + 5, then
			// name = label x + label width + 10. For example, a mark at 0 with width 30 and a
			// label of width 40 put the label at 35 and the name at 85.
			_RightLevelLabel.cachedTransform.localPosition = _RightLevelMark.cachedTransform.localPosition
				+ new Vector3(( _RightLevelMark.width + 5 ),0,0);
			
			_RightNameLabel.cachedTransform.localPosition = _RightLevelLabel.cachedTransform.localPosition
				+ new Vector3((_RightLevelLabel.width + 10),0,0);
		}


	}



	#region StartPvp



	// 준비 시작!
	public void StartPvpName(bool isEffect = true)
	{
		StartCoroutine(AlphaShowRator());
	}

	// 준비 시작!
	public void StartPvpReady(bool isEffect = true)
	{
	}

	public void readyPvpFightSpine()
	{
		SingleInstance<SpineManager>.Instance.ChangeSpine(_EffectSkeleton,"BattleStartEffect","BattleStartEffectSkeletonData");

		// A zero-alpha color keeps the loaded effect invisible until playPvpFightSpine restores it
		// to opaque white.
		_EffectSkeleton.SpineColor = new Color(0,0,0,0);

		_EffectSkeleton.cachedTransform.localScale = new Vector3(0.7f,0.7f,1);
		_EffectSkeleton.cachedTransform.localPosition = new Vector3(0,-320,0);


	}

	public void playPvpFightSpine()
	{
		_EffectSkeleton.SpineColor = new Color(1,1,1,1);
		// The effect ignores time scale, so it still plays if the game's time scale is lowered or
		// zero.
		_EffectSkeleton.IgnoreTimeScale = true;
		// Track 0, loop false: the animation plays once and stops on its last frame.
		_EffectSkeleton.state.SetAnimation(0,"play",false);
		
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_GamePlay_Basic", "151108_battlemode_fight", true, 1f );		
	}

	/// <summary>
	/// Uses scaled Time.deltaTime, so this fade follows the game's time scale, unlike the effect
	/// above.
	/// </summary>
	IEnumerator AlphaShowRator()
	{
		float timer = 0;
		float duration = 0.5f;
		
		while (true)
		{
			timer += Time.deltaTime;
			bool isFinish = false;
			// Clamping the timer makes the last step land exactly on t = 1. For example, a timer
			// of 0.52 becomes 0.5, and the panel ends at alpha 1.
			if (timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			
			float t = timer / duration;

			_TitlePanel.alpha = Mathf.Lerp(0.0f, 1.0f, t);

			if (isFinish)
			{
				_TitlePanel.alpha = 1.0f;
				
				yield break;
			}
			yield return null;
		}
	}





	#endregion

}
