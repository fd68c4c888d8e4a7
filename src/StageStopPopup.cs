/*
 * Implements the pause popup opened during a battle. Init wires the resume and exit buttons and
 * three sound/vibration toggles, and each UI update copies the current SoundManager settings into
 * the toggles. Resume unpauses every battle object and closes the popup. Exit either leaves the
 * game at once or, for arena, rumble and guild great battles, first shows a confirmation popup
 * whose callback resets that mode's team data before leaving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageStopPopup : PopupInstance<StageStopPopup> {

	private bool isOn;

	/// <summary>
	/// Holds the mode-specific exit handler handed to the confirmation popup.
	/// </summary>
	private Action ExitLoseGameCall;

	public UIButton ResumeBtn;
	public UIButton ExitBtn;
	public BtnCheck BgmCheck;
	public BtnCheck EffectCheck;
	public BtnCheck VibrateCheck;

	/// <summary>
	/// Sets the static popup options shared by every instance: a background is shown, tapping it
	/// does not close the popup, touches behind it are blocked, and the prefab is loaded from this
	/// resource path.
	/// </summary>
	static StageStopPopup()
	{
		_IsBg		= true;
		_IsBgExit		= false;
		_IsPreventTouch = true;

		_PopupName = "Prefabs/PlayGame/StageStopPopup";
	}
	
	protected override void onInit()
	{
		base.onInit();

		EventDelegate ResumeEventDelegate = new EventDelegate();
		ResumeEventDelegate.Set(this, "onClickResume");
		ResumeBtn.onClick.Add( ResumeEventDelegate );

		EventDelegate GameEndEventDelegate = new EventDelegate();
		GameEndEventDelegate.Set(this, "onClickGameEnd");
		ExitBtn.onClick.Add( GameEndEventDelegate );


		// The toggles report clicks through plain callbacks rather than EventDelegates, so each
		// callback reads the toggle's own state afterwards.
		BgmCheck.ClickCallback = onClickBgm;
		EffectCheck.ClickCallback = onClickEffect;
		VibrateCheck.ClickCallback = onClickVibrate;
	}

	/// <summary>
	/// Refreshes the toggles from the stored settings, so the popup reflects changes made
	/// elsewhere.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();

		BgmCheck.IsEnable = SingleInstance<SoundManager>.Instance.IsBgSound;
		EffectCheck.IsEnable = SingleInstance<SoundManager>.Instance.IsEffectSound;
		VibrateCheck.IsEnable = SingleInstance<SoundManager>.Instance.IsVibrate;

	}

	/// <summary>
	/// Writes the toggle's current state into the background-music setting; the effect and vibrate
	/// handlers below do the same for their settings.
	/// </summary>
	void onClickBgm()
	{
		SingleInstance<SoundManager>.Instance.IsBgSound = BgmCheck.IsEnable;
	}
	void onClickEffect()
	{
		SingleInstance<SoundManager>.Instance.IsEffectSound = EffectCheck.IsEnable;
	}
	void onClickVibrate()
	{
		SingleInstance<SoundManager>.Instance.IsVibrate = VibrateCheck.IsEnable;
	}

	/// <summary>
	/// Unpausing happens before the base close, so the battle is running again when the popup goes
	/// away.
	/// </summary>
	void onClickResume()
	{
		// playGame All UnPause
		SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
		base.onClickExit();
	}

	void onClickGameEnd()
	{
		onClick_Out();
	}

	void RecoverObjects()
	{
	
	}

	/// <summary>
	/// Arena, rumble and guild great battles ask for confirmation first, and the guild great battle
	/// reuses the rumble exit path. Every other mode leaves immediately, with no confirmation.
	/// </summary>
	void onClick_Out()
	{
		switch(SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.ARENA_BATTLE:
			ExitLoseGameCall = ArenaExitGame;
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"),
				SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall);
			break;
		case BattleStageMode.RUMBLE_BATTLE:
			ExitLoseGameCall = RumbleBattleExitGame;
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"),
				SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall);
			break;
		case BattleStageMode.GUILD_GREAT_BATTLE:
			ExitLoseGameCall = RumbleBattleExitGame;
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white,
				SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"),
			                                                    SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall);
			break;
		default:
			ExitGame();
			break;
		}
	}

	/// <summary>
	/// Clears saved battle data for the main arena team and sets every mercenary's arena team
	/// position to 0. Only after round 1 is the server told that the arena has ended, and its
	/// response opens the arena result popup. In round 1 the game is simply exited.
	/// </summary>
	void ArenaExitGame()
	{
		System.Collections.Generic.List<Ability> mainList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
		for(int i=0; i<mainList.Count; i++)
		{
			mainList[i].ClearSaveBattleDatas();
		}

		System.Collections.Generic.List<Ability> mercenaryList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
		for(int i=0; i<mercenaryList.Count; i++)
		{
			mercenaryList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.ARENA_BATTLE, 0);
		}

		if(MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaRound > 1)
		{
			SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_end.php", null, ResponseArenaExit, Popup_Loading.LoadingType.Basic);
		}
		else
		{
			ExitGame();
		}
	}

	void ResponseArenaExit(SimpleJSON.JSONNode data)
	{
		PopupInstance<Popup_ArenaBattleResult>.Show().setBattleHistory(MonoSingleInstance<AccountManager>.Instance.Player.ArenaBattleHistory);
	}

	
	/// <summary>
	/// Sets every rumble mercenary's team position to 0 before leaving the game.
	/// </summary>
	void RumbleBattleExitGame()
	{
		System.Collections.Generic.List<Ability> mercenaryList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
		for(int i=0; i<mercenaryList.Count; i++)
		{
			mercenaryList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);
		}

		ExitGame();
	}
	void ExitGame()
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}

	/// <summary>
	/// Routes the base exit path, such as a back action, through resume, so closing the popup
	/// always unpauses the battle.
	/// </summary>
	protected override void onClickExit()
	{
		onClickResume();
	}
}
