/*
 * Shows a popup in which the player picks how many creature experience tickets to spend, previews
 * the resulting level, experience gauge and stats, and sends the level-up request. Passing a
 * creature to setLevelUpCreature works out a ticket cap and refreshes the preview. The
 * hold-to-repeat count buttons drive one shared coroutine that steps the count and redraws the
 * preview. Confirming posts the request, and the response starts a level-by-level gauge animation
 * that ends by reassigning the creature to reset the preview. The static ticket item is loaded in
 * onInit, and both the setter and the preview divide by its ItemParam, so it must be loaded before
 * a creature is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Data;
using System.Data.SqlTypes;

public class Popup_CreatureInfoLevelUp : PopupInstance<Popup_CreatureInfoLevelUp>
{
	/// <summary>
	/// Static, so the ticket item is looked up from the database once and then shared by every
	/// instance of this popup.
	/// </summary>
	static private Item LevelUpTicket;

	public UILabel AttNameLabel;
	public UILabel DefNameLabel;
	public UILabel HpNameLabel;
	public UILabel BattlePointNameLabel;

	public GameObject TicketCountSortObj; // 레벨업 사용개수에 따라 정렬해줌
	public UILabel CreatureLevelNowLevelLabel; // 펫 현재 레벨
	public UILabel CreatureLevelResultLevelLabel; // 펫 레벨업 후 레벨
	public UILabel CreatureLevelHaveTicketCountLabel; // 펫 레벨업 할 수 있는 보유개수
	public UILabel CreatureLevelUseTicketCountLabel; // 펫 레벨업 사용 개수
	public UIEventTrigger LeftCountBtn; // 레벨업 사용 개수 Left Btn
	public UIEventTrigger RightCountBtn; // 레벨업 사용 개수 Right Btn
	public UIEventTrigger Left10CountBtn; // 레벨업 사용 개수 Left10 Btn
	public UIEventTrigger Right10CountBtn; // 레벨업 사용 개수 Right10 Btn
	public UISprite CreatureLevelNowExpSprite; // 펫 현재 경험치
	public UISprite CreatureLevelResultExpSprite; // 펫 레벨업 후 경험치
	public UIButton CreatureUseTicketBtn;
	public GameObject CreatureLevelNowLevelObj;
	public GameObject CreatureLevelResultLevelObj;
	private int UseCreatureExpTicketCount = 0; // 사용할 펫 경험치 개수
	private int MaxCreatureExpTicketCount = 0; // 최대 사용 가능한 펫 경험치 개수
	/// <summary>
	/// -1 matches no real level, so the next preview always rebuilds the stat labels.
	/// </summary>
	private int CreatureLevelUpSaveLevel = -1; // 레벨업시 알림 메세지 발생용

	public UILabel BeforeAttLabel; // 변동 전 공격력
	public UILabel BeforeDefLabel; // 변동 전 방어력
	public UILabel BeforeHpLabel; // 변동 전 체력
	public UILabel BeforeBattlePointLabel; // 변동 전 전투력
	public GameObject UpgradeAttObj;
	public GameObject UpgradeDefObj;
	public GameObject UpgradeHpObj;
	public GameObject UpgradeBattlePointObj;

	public UIPanel ParticlePanel;

	/* Private Variable */

	// 경험치 게이지 주기 조절용
	private TweenAlpha ResultExpTweenAlpha;
	private TweenAlpha ResultAttTweenAlpha;
	private TweenAlpha ResultDefTweenAlpha;
	private TweenAlpha ResultHpTweenAlpha;
	private TweenAlpha ResultBattlePointTweenAlpha;

	// 경험치 opathc 파티클
	List<ParticleControl> ExpUpParticleList;

	// 레벨업시 클론캐릭터
	Ability _ExpCloneChar = null;

	// 경험치 체력 스텟 변화량
	private int ExpSaveLevel = 0;
	private UILabel UpgradeAttLabel;
	private UILabel UpgradeAddAttLabel;
	private UILabel UpgradeDefLabel;
	private UILabel UpgradeAddDefLabel;
	private UILabel UpgradeHpLabel;
	private UILabel UpgradeAddHpLabel;
	private UILabel UpgradeBattlePointLabel;
	private UILabel UpgradeAddBattlePointLabel;

	/// <summary>
	/// Step applied by CountRoutine on each tick: -1, 1, -10 or 10, set by whichever button is
	/// pressed.
	/// </summary>
	private int IncreaseCountValue = 0;
	/// <summary>
	/// One enumerator is created once and reused. Stopping and restarting it resumes the same loop
	/// rather than starting a new one.
	/// </summary>
	private IEnumerator CountRoutineFunc;

	/// <summary>
	/// Sets the base popup's static flags and the prefab path used to load this popup.
	/// </summary>
	static Popup_CreatureInfoLevelUp()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = false;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoLevelUp";
	}

	Ability UserCreature
	{
		get
		{
			return _UserCreature;
		}
		set
		{
			// Assigning any creature, even the same one, recomputes the cap, clears the chosen
			// count and refreshes the display.
			_UserCreature = value;
			if (UserCreature != null)
			{
				int NeedExp = 0;
				// Sums the experience needed for each level from the current level up to
				// CharMaxLevel, less what is already earned in the current level. For example, at
				// level 8 of 10 with level needs of 100 and 120 and NowExp 30, the total is 100 -
				// 30 + 120 = 190.
				for (int IimLevel = UserCreature.mLevel.NowLevel; IimLevel < UserCreature.CharMaxLevel; IimLevel++)
				{
					NeedExp += Ability.getMaxExp(IimLevel, UserCreature.CharRarity);

					if (IimLevel == UserCreature.mLevel.NowLevel)
						NeedExp -= UserCreature.mLevel.NowExp;
				}

				// Ceiling division, so a partly used last ticket still counts. With 190 needed and
				// ItemParam 100, this is 1 + 1 = 2 tickets. The cap is then lowered to the number
				// of tickets the player owns.
				MaxCreatureExpTicketCount = (NeedExp / LevelUpTicket.ItemParam) + ((NeedExp % LevelUpTicket.ItemParam) == 0 ? 0 : 1);
				if (MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value < MaxCreatureExpTicketCount)
					MaxCreatureExpTicketCount = MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value;
				UseCreatureExpTicketCount = 0;
				CreatureLevelUpSaveLevel = -1;

				UpdateCreatureLevelInfo();
			}
		}
	}
	private Ability _UserCreature = null;

	/* Override Method */
	override protected void onInit()
	{
		base.onInit();

		CountRoutineFunc = CountRoutine();
		ExpUpParticleList = new List<ParticleControl>();

		// Each count button passes its step on press and stops the repeat on release, so holding a
		// button keeps changing the count every 0.1 seconds.
		EventDelegate ED = new EventDelegate();
		ED.Set(this, "onClickLevelUpTicketCount");
		ED.parameters[0].value = -1;
		LeftCountBtn.onPress.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onClickLevelUpTicketCount");
		ED.parameters[0].value = 1;
		RightCountBtn.onPress.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onClickLevelUpTicketCount");
		ED.parameters[0].value = -10;
		Left10CountBtn.onPress.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onClickLevelUpTicketCount");
		ED.parameters[0].value = 10;
		Right10CountBtn.onPress.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onUnPressCount");
		LeftCountBtn.onRelease.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onUnPressCount");
		RightCountBtn.onRelease.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onUnPressCount");
		Left10CountBtn.onRelease.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onUnPressCount");
		Right10CountBtn.onRelease.Add(ED);

		ED = new EventDelegate();
		ED.Set(this, "onClickUseLevelTicket");
		CreatureUseTicketBtn.onClick.Add(ED);


		// Must run before the TweenAlpha lookups below, which read components from the labels
		// found here.
		InitUpgradeLabel(UpgradeAttObj, out UpgradeAttLabel, out UpgradeAddAttLabel);
		InitUpgradeLabel(UpgradeDefObj, out UpgradeDefLabel, out UpgradeAddDefLabel);
		InitUpgradeLabel(UpgradeHpObj, out UpgradeHpLabel, out UpgradeAddHpLabel);
		InitUpgradeLabel(UpgradeBattlePointObj, out UpgradeBattlePointLabel, out UpgradeAddBattlePointLabel);

		ResultExpTweenAlpha = CreatureLevelResultExpSprite.GetComponent<TweenAlpha>();
		ResultAttTweenAlpha = UpgradeAttLabel.GetComponent<TweenAlpha>();
		ResultDefTweenAlpha = UpgradeDefLabel.GetComponent<TweenAlpha>();
		ResultHpTweenAlpha = UpgradeHpLabel.GetComponent<TweenAlpha>();
		ResultBattlePointTweenAlpha = UpgradeBattlePointLabel.GetComponent<TweenAlpha>();


		// Takes the first INFO_ITEM row whose type is CREATURE_EXP. If no row is found, the ticket
		// stays null.
		if (LevelUpTicket == null)
		{
			DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select item_no from INFO_ITEM where item_type = 'CREATURE_EXP'");
			if (dt != null && dt.Rows.Count > 0)
			{
				int ItemID = (int)dt.Rows[0]["item_no"];
				LevelUpTicket = SingleInstance<GameManager>.Instance.makeItem(ItemID);
			}
		}

		AttNameLabel.text = CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption1")).ToString();
		DefNameLabel.text = CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption4")).ToString();
		HpNameLabel.text = CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption5")).ToString();
		BattlePointNameLabel.text = CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("BattlePoint")).ToString();
	}


	override protected void onStart()
	{
		base.onStart();

		GameObject ExpUpParticleObj = Resources.Load("Prefabs/Particle/ExpUpParticle") as GameObject;
		for (int iterCount = 0; iterCount < 3; ++iterCount)
		{
			// Makes three copies of the particle prefab under ParticlePanel at a fixed local
			// position. GaugeAnimationRoutine cycles through them.
			ParticleControl NewParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, ExpUpParticleObj).GetComponent<ParticleControl>();
			NewParticle.cachedTransform.localPosition = new Vector3(-360, 177, 0);
			ExpUpParticleList.Add(NewParticle);
		}

		PopupPos = new Vector3(-320, 0, 0);
	}

	override protected void UIUpdate()
	{
		base.UIUpdate();

		// Stops every level-up particle whenever the base popup refreshes its UI.
		for (int iterCount = 0; iterCount < ExpUpParticleList.Count; ++iterCount)
			ExpUpParticleList[iterCount].Stop();
	}

	public void setLevelUpCreature(Ability Creature)
	{
		UserCreature = Creature;
	}

	/// <summary>
	/// Finds child labels named exactly "UpgradeValue" and "UpgradeAdd". An out label stays null if
	/// no such child exists, and a later duplicate replaces an earlier one.
	/// </summary>
	private void InitUpgradeLabel(GameObject obj, out UILabel UpgradeLabel, out UILabel UpgradeAddLabel)
	{
		UpgradeLabel = null;
		UpgradeAddLabel = null;

		foreach (UILabel LabelObj in obj.GetComponentsInChildren<UILabel>())
		{
			switch (LabelObj.name)
			{
				case "UpgradeValue": UpgradeLabel = LabelObj; break;
				case "UpgradeAdd": UpgradeAddLabel = LabelObj; break;
			}
		}
	}

	private void onClickUseLevelTicket() // 경험치 사용
	{
		// Refuses a zero count and a creature already at max level. The confirm dialog is shown
		// only when the ticket item was loaded, and confirming calls requestLevelUp.
		if(UseCreatureExpTicketCount <= 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoTicketUseError1"));	// 펫 레벨업 할 사용개수를 설정해 주세요.
			return;
		}

		if (UserCreature.mLevel.NowLevel >= UserCreature.CharMaxLevel)
		{	// 펫은 최대 레벨입니다.
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageLevelUpError"));
			return;
		}

		if (LevelUpTicket != null)
		{
			PopupInstance<Popup_Confirm>.Show().
				setPopupConfirm(LevelUpTicket.ItemName,
								Color.white,
								SingleInstance<StringManager>.Instance.getString("CreatureInfoRandLevelUpMsg"),	// 레벨업 시키겠습니까?
								SingleInstance<StringManager>.Instance.getString("LevelUp"),	// 레벨 업
								requestLevelUp);
		}
	}

	void onClickLevelUpTicketCount(int value) // Left, Left10, Right, Right10
	{
		IncreaseCountValue = value;
		StartCoroutine(CountRoutineFunc);
	}

	void onUnPressCount() // 카운트 눌러졌다가 땅ㄸㅏ
	{
		StopCoroutine(CountRoutineFunc);
	}

	/// <summary>
	/// The count wraps at both ends. Decreasing from 0 jumps to the cap, and increasing from the
	/// cap jumps to 0. Otherwise the count is clamped to 0..cap. With a cap of 25 and a count of
	/// 20, +10 gives 25, and another +10 gives 0.
	/// </summary>
	IEnumerator CountRoutine()
	{
		while (true)
		{
			if (IncreaseCountValue < 0)
			{
				if (UseCreatureExpTicketCount <= 0)
					UseCreatureExpTicketCount = MaxCreatureExpTicketCount;
				else
					UseCreatureExpTicketCount = Mathf.Max(0, UseCreatureExpTicketCount + IncreaseCountValue);
			}
			else
			{
				if (UseCreatureExpTicketCount >= MaxCreatureExpTicketCount)
					UseCreatureExpTicketCount = 0;
				else
					UseCreatureExpTicketCount = Mathf.Min(MaxCreatureExpTicketCount, (UseCreatureExpTicketCount + IncreaseCountValue));
			}

			UpdateCreatureLevelInfo();
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Predicts the level by spending the current experience plus the ticket experience level by
	/// level.
	/// </summary>
	private void UpdateCreatureLevelInfo()
	{
		// 레벨업 전 게이지 상태
		int CreatureMaxExp = Ability.getMaxExp(UserCreature.mLevel.NowLevel, UserCreature.CharRarity);
		float NowExpGauge = (float)UserCreature.mLevel.NowExp / (float)CreatureMaxExp;

		// 레벨업 후 경험치 게이지 상태
		int AddExp = UserCreature.mLevel.NowExp + (UseCreatureExpTicketCount * LevelUpTicket.ItemParam);
		// The preview gauge shows only the current level's bar, so it is clamped to full once the
		// added experience passes that level's need.
		float ResultGauge = AddExp > CreatureMaxExp ? 1.0f : (float)AddExp / (float)CreatureMaxExp;

		// 레벨업 후 레벨 계산
		int Level = UserCreature.mLevel.NowLevel;
		// For example, at level 5 with 40 experience and 3 tickets of 50, AddExp is 190. Level 5
		// needs 100, so the level becomes 6 with 90 left. Level 6 needs 120, so the loop stops at
		// 6. The loop also stops at CharMaxLevel, and any leftover experience is ignored.
		while (true)
		{
			int NeedExp = Ability.getMaxExp(Level, UserCreature.CharRarity);

			if (Level >= UserCreature.CharMaxLevel || AddExp < NeedExp)
				break;

			Level++;
			AddExp -= NeedExp;
		}

		CreatureLevelNowExpSprite.fillAmount = NowExpGauge;
		CreatureLevelResultExpSprite.fillAmount = ResultGauge;
		CreatureLevelNowLevelLabel.text = UserCreature.mLevel.NowLevel.ToString();
		CreatureLevelResultLevelLabel.text = Level.ToString();
		CreatureLevelHaveTicketCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value.ToString();
		CreatureLevelUseTicketCountLabel.text = UseCreatureExpTicketCount.ToString();

		// Stat previews are rebuilt only when the predicted level changes, so holding a count
		// button does not clone the creature on every tick.
		if (CreatureLevelUpSaveLevel != Level) // 레벨업 전과 레벨업 후 레벨이 다를 때
		{
			CreatureLevelUpSaveLevel = Level;

			// The preview stats come from a clone whose level is set to the predicted level and
			// then recomputed by updateStatus. Attack, defence and HP are base plus added ability.
			_ExpCloneChar = UserCreature.Clone() as Ability;
			_ExpCloneChar.mLevel.NowLevel = Level;
			_ExpCloneChar.updateStatus();

			// 공격력 (nowValue : 이전 에비리티 /  nextValue : 레벨업 후 에비리티, clonechar)
			int nowVal = UserCreature.mAbility.nAtt + UserCreature.mAddAbility.nAtt;
			BeforeAttLabel.text = nowVal.ToString();
			int nextVal = _ExpCloneChar.mAbility.nAtt + _ExpCloneChar.mAddAbility.nAtt;
			UpgradeAttLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", nextVal).ToString();
			int addVal = nextVal - nowVal;
			UpgradeAddAttLabel.text = CommonNew.StrBuilder.AppendFormat(" +{0}", addVal).ToString();
			NGUIManager.WidgetsSort(UpgradeAttObj, 2f, UIWidget.Pivot.Center);

			// 방어력
			int nowDef = UserCreature.mAbility.nDef + UserCreature.mAddAbility.nDef;
			BeforeDefLabel.text = nowDef.ToString();
			int AddDef = _ExpCloneChar.mAbility.nDef + _ExpCloneChar.mAddAbility.nDef;
			UpgradeDefLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", AddDef).ToString();
			int addDefPoint = AddDef - nowDef;
			UpgradeAddDefLabel.text = CommonNew.StrBuilder.AppendFormat(" +{0}", addDefPoint).ToString();
			NGUIManager.WidgetsSort(UpgradeDefObj, 2f, UIWidget.Pivot.Center);

			// 체력
			int nowHp = UserCreature.mAbility.nHp + UserCreature.mAddAbility.nHp;
			BeforeHpLabel.text = nowHp.ToString();
			int nextHp = _ExpCloneChar.mAbility.nHp + _ExpCloneChar.mAddAbility.nHp;
			UpgradeHpLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", nextHp).ToString();
			int addHp = nextHp - nowHp;
			UpgradeAddHpLabel.text = CommonNew.StrBuilder.AppendFormat(" +{0}", addHp).ToString();
			NGUIManager.WidgetsSort(UpgradeHpObj, 2f, UIWidget.Pivot.Center);

			// 전투력
			int Point = UserCreature.Power;
			BeforeBattlePointLabel.text = Point.ToString();
			int nextBattlePoint = _ExpCloneChar.Power;
			UpgradeBattlePointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", nextBattlePoint).ToString();
			int AddPoint = nextBattlePoint - Point;
			UpgradeAddBattlePointLabel.text = CommonNew.StrBuilder.AppendFormat(" +{0}", AddPoint).ToString();
			NGUIManager.WidgetsSort(UpgradeBattlePointObj, 2f, UIWidget.Pivot.Center);
		}

		// 현재 레벨 : CreatureLevelNowLevelObj
		// 변경 레벨 : CreatureLevelResultLevelObj
		// 레벨업 사용개수 : TicketCountSortObj
		NGUIManager.WidgetsSort(CreatureLevelNowLevelObj, 3, UIWidget.Pivot.Right);
		NGUIManager.WidgetsSort(CreatureLevelResultLevelObj, 3, UIWidget.Pivot.Right);
		NGUIManager.WidgetsSort(TicketCountSortObj, 5, UIWidget.Pivot.Right);
	}

	// 펫 레벨업
	private void requestLevelUp()
	{
		// ExpSaveLevel keeps the level from before the request, which is the starting point of the
		// gauge animation. IsEnableUpdate stays false until the animation finishes.
		IsEnableUpdate = false;

		ExpSaveLevel = UserCreature.mLevel.NowLevel;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("creature_no", UserCreature.CharTag.ToString());
		param.Add("ticket_count", UseCreatureExpTicketCount.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_levelup.php", param, ResponseLevelUp, Popup_Loading.LoadingType.Basic , WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	/// <summary>
	/// The response body is not read. The animation takes UserCreature.mLevel as the state after
	/// the level-up.
	/// </summary>
	void ResponseLevelUp(JSONNode data)
	{
		// Popup_Prevent stays up for the whole animation and is hidden at its end.
		PopupInstance<Popup_Prevent>.Show();

		// The result tweens are reset, forced to full alpha and disabled, so the result gauge and
		// stat labels stay solid during the animation. They are re-enabled when it finishes.
		ResultExpTweenAlpha.ResetToBeginning();
		ResultAttTweenAlpha.ResetToBeginning();
		ResultDefTweenAlpha.ResetToBeginning();
		ResultHpTweenAlpha.ResetToBeginning();
		ResultBattlePointTweenAlpha.ResetToBeginning();

		CreatureLevelResultExpSprite.alpha = 1.0f;
		UpgradeAttLabel.alpha = 1.0f;
		UpgradeDefLabel.alpha = 1.0f;
		UpgradeHpLabel.alpha = 1.0f;
		UpgradeBattlePointLabel.alpha = 1.0f;

		ResultExpTweenAlpha.enabled = false;
		ResultAttTweenAlpha.enabled = false;
		ResultDefTweenAlpha.enabled = false;
		ResultHpTweenAlpha.enabled = false;
		ResultBattlePointTweenAlpha.enabled = false;

		StartCoroutine(GaugeAnimationRoutine());
	}

	private IEnumerator GaugeAnimationRoutine()
	{
		for (int iterCount = 0; iterCount < ExpUpParticleList.Count; ++iterCount)
		{
			ExpUpParticleList[iterCount].Stop();
			ExpUpParticleList[iterCount].SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		}

		// The preview result gauge is hidden while the current gauge is filled. Its fillAmount is
		// still read as the target for the first level.
		CreatureLevelResultExpSprite.cachedGameObject.SetActive(false);

		// 1 when the creature has reached max level. This moves the full-speed step from the last
		// level to the one before it.
		int AddLevel = UserCreature.mLevel.NowLevel == UserCreature.CharMaxLevel ? 1 : 0;

		for (int iterLevel = ExpSaveLevel; iterLevel <= UserCreature.mLevel.NowLevel; ++iterLevel)
		{
			bool IsParticle = false;
			CreatureLevelNowLevelLabel.text = iterLevel.ToString();

			float ResultTime = 1.0f;
			float ChangeTime = 0.0f;
			float StartFill = 0.0f;
			float NeedFill = 0.0f;
			float time = Time.realtimeSinceStartup;

			// The first level fills from the current gauge to the previewed result fill. Middle
			// levels fill from 0 to full. The final level, if it differs from the first, fills
			// from 0 to NowExp divided by that level's need. Only the levels after the first play
			// particles and sound.
			if (iterLevel == ExpSaveLevel)
			{
				StartFill = CreatureLevelNowExpSprite.fillAmount;
				NeedFill = CreatureLevelResultExpSprite.fillAmount - StartFill;
			}
			else if (iterLevel == UserCreature.mLevel.NowLevel)
			{
				IsParticle = true;
				StartFill = 0f;
				NeedFill = ((float)UserCreature.mLevel.NowExp / (float)Ability.getMaxExp(UserCreature.mLevel.NowLevel, UserCreature.CharRarity));
			}
			else
			{
				IsParticle = true;

				StartFill = 0f;
				NeedFill = 1.0f;
			}

			// The duration is 1 second times the fill distance, cut to 10% except on the step
			// where iterLevel + AddLevel equals the new level. Going from level 3 to 5, levels 3
			// and 4 run fast and level 5 runs at full length. Going from 8 to max level 10, level
			// 9 runs at full length.
			ResultTime *= NeedFill;
			if (iterLevel + AddLevel != UserCreature.mLevel.NowLevel)
				ResultTime *= 0.1f;

			if (IsParticle)
			{
				SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureInfo", "levelup", true, 1f);
				// iterLevel modulo the list size cycles through the three particles, so
				// consecutive levels use different instances.
				ExpUpParticleList[iterLevel % ExpUpParticleList.Count].Stop();
				ExpUpParticleList[iterLevel % ExpUpParticleList.Count].Play();
			}

			while (true)
			{
				ChangeTime = Time.realtimeSinceStartup - time;
				// Real time is used, so the fill does not depend on Time.timeScale. The break is
				// checked after the yield, so the frame where the fraction is capped at 1 is
				// drawn.
				CreatureLevelNowExpSprite.fillAmount = (StartFill + NeedFill * Mathf.Min(1.0f, ChangeTime / ResultTime));

				yield return null;

				if (ChangeTime > ResultTime)
					break;
			}
		}

		CreatureLevelResultExpSprite.cachedGameObject.SetActive(true);
		IsEnableUpdate = true;
		// Re-runs the setter to recompute the cap from the new level and owned tickets, clear the
		// count and redraw the preview.
		UserCreature = UserCreature;

		PopupInstance<Popup_Prevent>.Hide();

		ResultExpTweenAlpha.enabled = true;
		ResultAttTweenAlpha.enabled = true;
		ResultDefTweenAlpha.enabled = true;
		ResultHpTweenAlpha.enabled = true;
		ResultBattlePointTweenAlpha.enabled = true;
	}
}
