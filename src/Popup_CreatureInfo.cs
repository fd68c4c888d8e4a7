/*
 * Shows one creature's details in a popup: its illustration and Spine model, stats, skills,
 * equipment and lock state, plus buttons that open upgrade, rebirth, skill, level-up, equipment,
 * sell and team-change flows. Callers pass a creature to setPopup, which stores it in
 * _UserCreature and copies it into the UserChar property; that setter refreshes almost all of the
 * display, and UpdateInfo then enables or greys out the action buttons according to PopupType.
 * Left and right page buttons step through an optional list of creatures and refresh the same way.
 * Child popups for level-up and equipment are registered with PushChildPopup and closed with
 * ClearChildPopup before another is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Popup that shows one creature's details. Only one instance exists, and it is reached through
/// PopupInstance&lt;Popup_CreatureInfo&gt;.
/// </summary>
public class Popup_CreatureInfo : PopupInstance<Popup_CreatureInfo>
{
	/// <summary>
	/// UpdateInfo enables the upgrade, rebirth, skill, level-up, sell and lock buttons in ACTION
	/// mode and disables them all in INFO mode.
	/// </summary>
	public enum ENUM_CREATUREINFO_TYPE
	{
		INFO,
		ACTION,
	}
	/// <summary>
	/// Called by onClickTeamChange with the creature and the team it resolved; when the callback
	/// returns true the popup closes itself.
	/// </summary>
	public delegate bool TeamChangeDelegate(Ability Creature, ENUM_TEAM_TYPE TeamTyp, bool IsOneCreature);
	/// <summary>
	/// Configures the shared popup base before any instance exists: no background, no exit on a
	/// background tap, touches blocked, and the prefab path used to load it.
	/// </summary>
	static Popup_CreatureInfo()
	{
		PopupInstance<Popup_CreatureInfo>._IsBg = false;
		PopupInstance<Popup_CreatureInfo>._IsBgExit = false;
		PopupInstance<Popup_CreatureInfo>._IsPreventTouch = true;
		PopupInstance<Popup_CreatureInfo>._PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo";
	}

	public GameObject upgradeLimitButton;
	/// <summary>
	/// Read from client data in onInit and added to Ability.MaxLevel to get the highest level a
	/// limit break can reach.
	/// </summary>
	private int LimitBreakMaxLevel;
	private Popup_CreatureInfo.TeamChangeDelegate _TeamChangeCallback;
	public GameObject HideObj;
	public UILabel StatusBattlePointLabel;
	public UILabel StatusAttLabel;
	public UILabel StatusCriLabel;
	public UILabel StatusDefLabel;
	public UILabel StatusHpLabel;
	public UILabel StatusBlockLabel;
	public UILabel StatusPvpDefLabel;
	public Cell_CreatureType TypeCell;
	public UISprite ExpSprite;
	public UISprite TypeSprite;
	public UILabel NameLabel;
	public UILabel VoiceActorLabel;
	public UILabel LevelLabel;
	public UILabel UpgradeLabel;
	public UISprite SpineShadow;
	public UIGrid GradeGrid;
	public UISprite CreatureAttributeSprite;
	private UISprite BgSprite;
	private GameObject UpgradeLabelParent;
	public UIButton IlustBtn;
	public UISprite IllustBg;
	public UISprite IllustSprite;
	public UILabel IlustLabel;
	public UIScrollView IlustScrollView;
	public UILabel IllustComment;
	public UILabel BgIllustTouchLabel;
	/// <summary>
	/// The three TweenAlpha fields below are taken from the illustration widgets in onInit and
	/// driven together by onClickIllust; BgCommentTween's finish event re-enables illustration
	/// clicks.
	/// </summary>
	private TweenAlpha IllustTouchTween;
	public UIWidget BgCommentSprite;
	private TweenAlpha BgCommentTween;
	private TweenAlpha IllustTween;
	private CreatureInfoNewIcon[] NewIcons;
	public UIButton LeftPageBtn;
	public UIButton RightPageBtn;
	public UIButton TestBtn;
	public UIButton SellBtn;
	public UIButton CreatureUpgradeBtn;
	public UIButton CreatureSkillUpgradeBtn;
	public UIButton CreatureRebirthBtn;
	public UIButton LevelUpBtn;
	public UIButton CreatureLockBtn;
	public UIButton CreatureSkillBtn;
	private UISprite LockSprite;
	private UILabel CreatureUpgradeBtnLabel;
	private UILabel CreatureSkillUpgradeBtnLabel;
	private UILabel CreatureRebirthBtnLabel;
	private SkeletonAnimation Spine;
	public GameObject SkillIconObj;
	private Cell_SkillIcon[] SkillIcons;
	public UIButton TeamChangeBtn;
	public UIButton ChildClearBtn;
	private GameObject SpineObj;
	private Cell_EquipEquipped[] EquipCells;
	/// <summary>
	/// Backing field for UserChar. Its setter does the display refresh, so assign through the
	/// property unless a refresh is not wanted.
	/// </summary>
	private Ability _UserChar;
	/// <summary>
	/// The creature that was requested. It stays set when UserChar is cleared, and
	/// UpdateCreatureInfo copies it back into UserChar.
	/// </summary>
	private Ability _UserCreature;
	private Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE _PopupType;
	private Cell_CreatureRarity GradeCell;
	private Equip SelectedEquip;
	/// <summary>
	/// Stops a second illustration toggle while the tweens from the first are still running.
	/// </summary>
	private bool IsEnableClickIllust;
	private List<Item> EquipList;
	private List<Ability> _PageCreatureList;
	private ENUM_TEAM_TYPE _SelectTeamType;
	/// <summary>
	/// Rarity seen the last time the illustration assets were loaded. It lets the UserChar setter
	/// reload them when the same creature comes back with a new rarity, for example after a
	/// rebirth.
	/// </summary>
	private int BeforeRarity;

	private Popup_CreatureInfo.TeamChangeDelegate TeamChangeCallback
	{
		get
		{
			return this._TeamChangeCallback;
		}

		set
		{
			this._TeamChangeCallback = value;
		}
	}

	public bool IsTeamChange
	{
		get;
		set;
	}

	private ENUM_TEAM_TYPE SelectTeamType
	{
		get
		{
			return this._SelectTeamType;
		}

		set
		{
			this._SelectTeamType = value;
		}
	}

	private Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE PopupType
	{
		get
		{
			return this._PopupType;
		}

		// Storing an equal value is skipped. Apart from that, the setter is a plain assignment
		// with no side effects.
		set
		{
			if (this._PopupType == value)
			{
				return;
			}
			this._PopupType = value;
		}
	}

	private Ability UserChar
	{
		get
		{
			return this._UserChar;
		}

		// Assigning a creature redraws the popup. Assigning null releases the old creature's lock
		// and returns before any widget is touched.
		set
		{
			bool flag = false;
			// Calls ReleaseLock(this) on the previous creature every time, even when the same
			// creature is assigned again. AddLock below then takes the lock back, so each
			// assignment ends with exactly one lock held by this popup.
			if (this.UserChar != null)
			{
				this.UserChar.ReleaseLock(this);
			}
			// flag is true when a non-null creature differs from the current one, or is the same
			// one with a rarity that differs from BeforeRarity. Only then are the story,
			// illustration and Spine assets reloaded. Stats, labels and equipment are refreshed on
			// every non-null assignment.
			if (this.UserChar != value && value != null || (this.UserChar == value && value != null && this.BeforeRarity != value.CharRarity))
			{
				flag = true;
				this.BeforeRarity = value.CharRarity;
			}
			this._UserChar = value;
			this.TypeCell.UserCreature = this.UserChar;
			if (this.UserChar != null)
			{
				this.IlustScrollView.ResetPosition();
				for (int i = 0; i < this.NewIcons.Length; i++)
				{
					this.NewIcons[i].UserCreature = this.UserChar;
				}
				this.UserChar.AddLock(this);
				this.GradeCell.UserCreature = this.UserChar;
				// The background atlas name follows rarity: rarity 3 gives
				// "UI_CreatureInfoPopup_Bg3_Atlas". It is loaded again on every non-null
				// assignment, not only when flag is set.
				string name = CommonNew.StrBuilder.AppendFormat("UI_CreatureInfoPopup_Bg{0}_Atlas", this.UserChar.CharRarity).ToString();
				this.BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(name, name, true, false);
				if (flag)
				{
					string name2 = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", this.UserChar.mInfo.CharBookNo).ToString();
					this.IllustBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(name2, name2, true, false);
					// The Spine model is created once, under the shadow sprite's GameObject. A
					// negative x scale mirrors it horizontally. Later creatures reuse the same
					// object through ChangeCharacterSpine instead of spawning a new one.
					if (this.SpineObj == null)
					{
						this.SpineObj = SingleInstance<PopupManager>.Instance.addSpine(this.UserChar, this.SpineShadow.cachedGameObject);
						this.SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
						this.SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;
						this.Spine = this.SpineObj.GetComponent<SkeletonAnimation>();
					}
					else
					{
						SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(this.Spine, this.UserChar);
					}
                    this.UpdateLeftInfo();
					for (int j = 0; j < this.EquipCells.Length; j++)
					{
						this.EquipCells[j].IsSelected = false;
					}
					this.IlustLabel.text = this.UserChar.mInfo.CharStory;
					this.IllustComment.text = this.UserChar.mInfo.CharComment;
					// Moves the story label down by however much the comment label is taller than
					// 34. With a comment height of 74 the story sits at y = 240 - 40 = 200.
					this.IlustLabel.cachedTransform.localPosition = new Vector3(0f, (float)(240 - (this.IllustComment.height - 34)), 0f);
					string name3 = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", this.UserChar.mInfo.CharNo).ToString();
					this.IllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(name3, name3, true, false);
				}
				if (this.UserChar.IsLock)
				{
					this.LockSprite.spriteName = "icon_lock";
				}
				else
				{
					this.LockSprite.spriteName = "icon_unlock";
				}
				this.CreatureLockBtn.normalSprite = this.LockSprite.spriteName;
				this.NameLabel.text = this.UserChar.mInfo.CharFullName;
				SingleInstance<GameManager>.Instance.setCreatureLevelLabel(this.LevelLabel, this.UserChar);
				this.VoiceActorLabel.text = this.UserChar.mInfo.CharVoiceActor;
				this.LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", this.UserChar.mLevel.NowLevel).ToString();
				// The bar fills as current experience divided by the maximum for this level and
				// rarity. For example, 300 of 1200 gives 0.25.
				this.ExpSprite.fillAmount = (float)this.UserChar.mLevel.NowExp / (float)Ability.getMaxExp(this.UserChar.mLevel.NowLevel, this.UserChar.CharRarity);
				this.TypeSprite.spriteName = Ability.getTypeSpriteName(this.UserChar);
				SingleInstance<GameManager>.Instance.setSpriteOriginSize(this.TypeSprite, 1f);
				// The upgrade caption is hidden for creatures with no upgrades and reads "Upgrade:
				// n" otherwise.
				if (this.UserChar.CharUpgrade > 0)
				{
					this.UpgradeLabelParent.SetActive(true);
					this.UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}: {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), this.UserChar.CharUpgrade).ToString();
				}
				else
				{
					this.UpgradeLabelParent.SetActive(false);
				}
				// Each equipment cell is matched by its own EquipType. A cell whose type is not
				// WEAPON, ARMOR or ACC keeps whatever it held before.
				for (int j = 0; j < this.EquipCells.Length; j++)
				{
					switch (this.EquipCells[j].EquipType)
					{
					case Equip.ENUM_EQUIP_TYPE.WEAPON:
						this.EquipCells[j].UserObj = this.UserChar.mEquip.Weapon;
						break;
					case Equip.ENUM_EQUIP_TYPE.ARMOR:
						this.EquipCells[j].UserObj = this.UserChar.mEquip.Armor;
						break;
					case Equip.ENUM_EQUIP_TYPE.ACC:
						this.EquipCells[j].UserObj = this.UserChar.mEquip.Acc;
						break;
					}
				}
				this.StatusBattlePointLabel.text = this.UserChar.Power.ToString();
				StringBuilder strBuilder = CommonNew.StrBuilder;
				// The attack text shows the base plus the bonus, followed by the bonus in NGUI
				// colour markup, green for gains and red for losses. Base 100 with bonus 20 shows
				// "120" and then a green "(+20)". A zero bonus shows the total alone.
				strBuilder.Append((long)(this.UserChar.mAbility.nAtt + this.UserChar.mAddAbility.nAtt));
				switch (this.UserChar.mAddAbility.nAtt)
				{
				case 0:
					this.StatusAttLabel.text = strBuilder.ToString();
					break;
				default:
					if (this.UserChar.mAddAbility.nAtt > 0)
					{
						strBuilder.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), this.UserChar.mAddAbility.nAtt);
					}
					else
					{
						strBuilder.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), this.UserChar.mAddAbility.nAtt);
					}
					this.StatusAttLabel.text = strBuilder.ToString();
					break;
				}
				StringBuilder strBuilder2 = CommonNew.StrBuilder;
				// Critical rate is a float percentage built the same way. Base 10 with bonus 5
				// shows "15%" and then a green "(+5%)".
				strBuilder2.AppendFormat("{0}%", this.UserChar.mAbility.fCriRate + this.UserChar.mAddAbility.fCriRate);
				if (this.UserChar.mAddAbility.fCriRate > 0f)
				{
					strBuilder2.AppendFormat("[{0}](+{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), this.UserChar.mAddAbility.fCriRate);
				}
				else if (this.UserChar.mAddAbility.fCriRate < 0f)
				{
					strBuilder2.AppendFormat("[{0}](-{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), this.UserChar.mAddAbility.fCriRate);
				}
				this.StatusCriLabel.text = strBuilder2.ToString();
				StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.Append(this.UserChar.mAbility.nDef + this.UserChar.mAddAbility.nDef);
				switch (this.UserChar.mAddAbility.nDef)
				{
				case 0:
					this.StatusDefLabel.text = strBuilder3.ToString();
					break;
				default:
					if (this.UserChar.mAddAbility.nDef > 0)
					{
						strBuilder3.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), this.UserChar.mAddAbility.nDef);
					}
					else
					{
						strBuilder3.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), this.UserChar.mAddAbility.nDef);
					}
					this.StatusDefLabel.text = strBuilder3.ToString();
					break;
				}
				StringBuilder strBuilder4 = CommonNew.StrBuilder;
				strBuilder4.Append((long)(this.UserChar.mAbility.nHp + this.UserChar.mAddAbility.nHp));
				switch (this.UserChar.mAddAbility.nHp)
				{
				case 0:
					this.StatusHpLabel.text = strBuilder4.ToString();
					break;
				default:
					if (this.UserChar.mAddAbility.nHp > 0)
					{
						strBuilder4.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), this.UserChar.mAddAbility.nHp);
					}
					else
					{
						strBuilder4.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), this.UserChar.mAddAbility.nHp);
					}
					this.StatusHpLabel.text = strBuilder4.ToString();
					break;
				}
				StringBuilder strBuilder5 = CommonNew.StrBuilder;
				strBuilder5.AppendFormat("{0}%", this.UserChar.mAbility.fBlockRate + this.UserChar.mAddAbility.fBlockRate);
				if (this.UserChar.mAddAbility.fBlockRate > 0f)
				{
					strBuilder5.AppendFormat("[{0}](+{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), this.UserChar.mAddAbility.fBlockRate);
				}
				else if (this.UserChar.mAddAbility.fBlockRate < 0f)
				{
					strBuilder5.AppendFormat("[{0}](-{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), this.UserChar.mAddAbility.fBlockRate);
				}
				this.StatusBlockLabel.text = strBuilder5.ToString();
				StringBuilder strBuilder6 = CommonNew.StrBuilder;
				// PvP defence is stored as a fraction and shown multiplied by 100. A base of 0.15
				// plus a bonus of 0.05 shows "20%". It has no coloured bonus part.
				strBuilder6.AppendFormat("{0}%", (this.UserChar.mAbility.fPvpDef + this.UserChar.mAddAbility.fPvpDef) * 100f);
				this.StatusPvpDefLabel.text = strBuilder6.ToString();
				// Icon position sets the skill type: 0 SKILL, 1 ACTION, 2 PASSIVE, 3
				// PASSIVE_COMBI1, 4 PASSIVE_COMBI2. Any further icon falls back to SKILL. Each
				// icon also gets whether that skill chains in the selected team.
				for (int k = 0; k < this.SkillIcons.Length; k++)
				{
					Skill.ENUM_SKILL_TYPE skillType = Skill.ENUM_SKILL_TYPE.SKILL;
					switch (k)
					{
					case 1:
						skillType = Skill.ENUM_SKILL_TYPE.ACTION;
						break;
					case 2:
						skillType = Skill.ENUM_SKILL_TYPE.PASSIVE;
						break;
					case 3:
						skillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1;
						break;
					case 4:
						skillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2;
						break;
					}
					this.SkillIcons[k].setUserCreatureSkill(this.UserChar, skillType, this.UserChar.IsChain(this.SelectTeamType, skillType), true);
				}
				this.CreatureAttributeSprite.spriteName = Ability.getAttributeSpriteName(this.UserChar);
				// The limit-break button shows only when all three conditions hold: the creature
				// is at or above Ability.MaxLevel, its cap is still below MaxLevel plus
				// LimitBreakMaxLevel, and its rarity is at least 6. With a MaxLevel of 60 and 20
				// break levels, a creature at level 60 with a cap of 70 qualifies, but one with a
				// cap of 80 does not.
				if (this.UserChar.mLevel.NowLevel >= Ability.MaxLevel && this.UserChar.CharMaxLevel < Ability.MaxLevel + LimitBreakMaxLevel && this.UserChar.CharRarity >=6)
				{
					this.upgradeLimitButton.SetActive(true);
				}
				else
				{
					this.upgradeLimitButton.SetActive(false);
				}
			}
		}
	}

	private List<Ability> PageCreatureList
	{
		get
		{
			return this._PageCreatureList;
		}

		set
		{
			this._PageCreatureList = value;
		}
	}

	/// <summary>
	/// Caches components found on this object and its children, then wires the buttons.
	/// EventDelegate.Set binds handlers by method name as a string, so renaming any handler below
	/// silently breaks its button.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		this.GradeCell = base.GetComponent<Cell_CreatureRarity>();
		this.BgSprite = base.GetComponent<UISprite>();
		this.NewIcons = base.GetComponentsInChildren<CreatureInfoNewIcon>();
		this.PageCreatureList = null;
		this.PopupType = Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION;
		this.EquipCells = base.GetComponentsInChildren<Cell_EquipEquipped>();
		this.SkillIcons = this.SkillIconObj.GetComponentsInChildren<Cell_SkillIcon>();
		this.UpgradeLabelParent = ((this.UpgradeLabel.cachedTransform.parent).gameObject);
		this.LockSprite = (this.CreatureLockBtn).GetComponent<UISprite>();
		this.IsEnableClickIllust = true;
		this.IllustTouchTween = (this.BgIllustTouchLabel).GetComponent<TweenAlpha>();
		this.BgCommentTween = (this.BgCommentSprite).GetComponent<TweenAlpha>();
		this.IllustTween = (this.IllustSprite).GetComponent<TweenAlpha>();
		this.CreatureUpgradeBtnLabel = (this.CreatureUpgradeBtn).GetComponentInChildren<UILabel>();
		this.CreatureRebirthBtnLabel = (this.CreatureRebirthBtn).GetComponentInChildren<UILabel>();
		this.CreatureSkillUpgradeBtnLabel = (this.CreatureSkillUpgradeBtn).GetComponentInChildren<UILabel>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set (this, "onClickPage");
		// The first delegate parameter carries the pressed button, which lets onClickPage serve
		// both page buttons and tell them apart.
		eventDelegate.parameters[0].obj = this.LeftPageBtn;
		this.LeftPageBtn.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set (this, "onClickPage");
		eventDelegate2.parameters[0].obj = this.RightPageBtn;
		this.RightPageBtn.onClick.Add(eventDelegate2);
		EventDelegate eventDelegate3 = new EventDelegate();
		eventDelegate3.Set (this, "onClickTest");
		this.TestBtn.onClick.Add(eventDelegate3);
		EventDelegate eventDelegate4 = new EventDelegate();
		eventDelegate4.Set (this, "onClickSell");
		this.SellBtn.onClick.Add(eventDelegate4);
		EventDelegate eventDelegate5 = new EventDelegate();
		eventDelegate5.Set (this, "onClickCreatureUpgrade");
		this.CreatureUpgradeBtn.onClick.Add(eventDelegate5);
		EventDelegate eventDelegate6 = new EventDelegate();
		eventDelegate6.Set (this, "onClickCreatureRebirth");
		this.CreatureRebirthBtn.onClick.Add(eventDelegate6);
		EventDelegate eventDelegate7 = new EventDelegate();
		eventDelegate7.Set (this, "onClickCreatureLock");
		this.CreatureLockBtn.onClick.Add(eventDelegate7);
		EventDelegate eventDelegate8 = new EventDelegate();
		eventDelegate8.Set (this, "onClickCreatureSkill");
		this.CreatureSkillBtn.onClick.Add(eventDelegate8);
		EventDelegate eventDelegate9 = new EventDelegate();
		eventDelegate9.Set (this, "onClickTeamChange");
		this.TeamChangeBtn.onClick.Add(eventDelegate9);
		EventDelegate eventDelegate10 = new EventDelegate();
		eventDelegate10.Set (this, "onClickIllust");
		this.IlustBtn.onClick.Add(eventDelegate10);
		EventDelegate eventDelegate11 = new EventDelegate();
		eventDelegate11.Set (this, "onClickLevelUp");
		this.LevelUpBtn.onClick.Add(eventDelegate11);
		EventDelegate eventDelegate12 = new EventDelegate();
		eventDelegate12.Set (this, "onFinishIllust");
		this.BgCommentTween.onFinished.Add(eventDelegate12);
		EventDelegate eventDelegate13 = new EventDelegate();
		eventDelegate13.Set (this, "onClickChildClear");
		this.ChildClearBtn.onClick.Add(eventDelegate13);
		// int.Parse throws if the client-data value is missing or not numeric. That would end
		// initialisation at this last step.
		LimitBreakMaxLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakMaxLevel"));
	}

	/// <summary>
	/// Equipment cell handlers are attached here rather than in onInit. Each one passes its own
	/// cell, so onClickEquip can read that cell's EquipType.
	/// </summary>
	protected override void onStart()
	{
		base.onStart();
		for (int i = 0; i < this.EquipCells.Length; i++)
		{
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set (this, "onClickEquip");
			eventDelegate.parameters[0].obj = this.EquipCells[i];
			this.EquipCells[i].Button.onClick.Add(eventDelegate);
		}
		this.LeftPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_page_button"));
		this.RightPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_page_button"));
	}

	/// <summary>
	/// Runs when the popup is shown. Plays the open sound, disables the Test button inside the
	/// battle scene, clears equipment selection and resets the illustration view. The tutorial
	/// check runs only when CheckScenario returns false.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false, 1f);
		if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
		{
			this.TestBtn.isEnabled = false;
		}
		for (int i = 0; i < this.EquipCells.Length; i++)
		{
			this.EquipCells[i].IsSelected = false;
		}
		this.UpdateLeftInfo();
		this.HideUI();
		this.setBackGround();
		if (!MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false))
		{
			//튜토리얼
			SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
		}
	}

	/// <summary>
	/// Clears UserChar first so its setter releases this popup's lock on the creature. Resetting
	/// BeforeRarity makes the next opening reload the illustration assets.
	/// </summary>
	protected override void onClickExit()
	{
		this.UserChar = null;
		this.BeforeRarity = 0;
		base.onClickExit();
	}

	/// <summary>
	/// A creature owned by anyone other than the local player is always shown in INFO mode with
	/// team change off, whatever the caller asked for. UserChar must be assigned before UpdateInfo,
	/// because UpdateInfo returns early while UserChar is null.
	/// </summary>
	public void setPopup(Ability Creature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE PopupType, ENUM_TEAM_TYPE CreatureTeamType = default(ENUM_TEAM_TYPE), Popup_CreatureInfo.TeamChangeDelegate TeamCallback = null, List<Ability> PageList = null, bool IsTeamChange = false)
	{
		if (Creature.TargetUser != MonoSingleInstance<AccountManager>.Instance.Player)
		{
			PopupType = Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.INFO;
			IsTeamChange = false;
		}
		this._UserCreature = Creature;
		this.PopupType = PopupType;
		this.SelectTeamType = CreatureTeamType;
		this.IsTeamChange = IsTeamChange;
		this.PageCreatureList = PageList;
		this.TeamChangeCallback = TeamCallback;
		this.UpdateCreatureInfo();
		this.UpdateInfo();
	}

	/// <summary>
	/// A refresh triggered from outside reassigns the stored creature, so its stats and labels are
	/// redrawn. The button states from UpdateInfo are left unchanged.
	/// </summary>
	protected override void updatePopup()
	{
		this.UpdateCreatureInfo();
	}

	/// <summary>
	/// Goes through the UserChar setter on purpose, because that setter performs the full display
	/// refresh.
	/// </summary>
	private void UpdateCreatureInfo()
	{
		this.UserChar = this._UserCreature;
	}

	/// <summary>
	/// Toggles between the illustration view and the comment view. The illustration fades between 1
	/// and 0.2, and the comment and touch hint fade to the opposite of their current alpha. From
	/// the default state the illustration dims to 0.2, the comment goes from 0 to 1 and the hint
	/// goes from 1 to 0.
	/// </summary>
	private void onClickIllust()
	{
		if (this.IsEnableClickIllust)
		{
			this.IsEnableClickIllust = false;
			this.IllustTween.from = this.IllustSprite.alpha;
			this.IllustTween.to = ((this.IllustSprite.alpha != 1f) ? 1f : 0.2f);
			this.IllustTween.ResetToBeginning();
			// The type tooltip is turned on when the comment was visible before this toggle, that
			// is, when the comment is about to fade out.
			this.TypeCell.IsShowTooltip = (this.BgCommentSprite.alpha != 0f);
			float alpha = this.BgCommentSprite.alpha;
			this.BgCommentTween.from = alpha;
			this.BgCommentTween.to = 1f - alpha;
			this.BgCommentTween.ResetToBeginning();
			float alpha2 = this.BgIllustTouchLabel.alpha;
			this.IllustTouchTween.from = alpha2;
			this.IllustTouchTween.to = 1f - alpha2;
			this.IllustTouchTween.ResetToBeginning();
			this.IllustTween.Play();
			this.BgCommentTween.Play();
			this.IllustTouchTween.Play();
		}
	}

	private void onFinishIllust()
	{
		this.IsEnableClickIllust = true;
	}

	/// <summary>
	/// Both branches confirm through the same callback. Only the message text differs, depending on
	/// whether the creature is locked now.
	/// </summary>
	private void onClickCreatureLock()
	{
		if (this.UserChar.IsLock)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(this.UserChar.mInfo.CharName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoUnLock"), SingleInstance<StringManager>.Instance.getString("Confirm"), new System.Action(this.CallbackCreatureLock));
		}
		else
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(this.UserChar.mInfo.CharName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoLock"), SingleInstance<StringManager>.Instance.getString("Confirm"), new System.Action(this.CallbackCreatureLock));
		}
	}

	/// <summary>
	/// Asks the server for the opposite of the current lock state: "1" when unlocked, "0" when
	/// locked. The creature is identified by CharTag, and no response callback is passed.
	/// </summary>
	private void CallbackCreatureLock()
	{
		string a = (!this.UserChar.IsLock) ? "1" : "0";

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("creature_no",UserChar.CharTag.ToString());
		dictionary.Add("is_lock", a);
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_lock.php", dictionary, null, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	/// <summary>
	/// Hides the main panel while the skill-upgrade popup is open. The exit callback set below
	/// shows the panel again.
	/// </summary>
	private void onClickCreatureSkill()
	{
		this.HideObj.SetActive(false);
		this.ClearChildPopup();
		PopupInstance<Popup_CreatureInfoSkillUpgrade>.Show().setSkillUpgrade(this.UserChar);
		PopupInstance<Popup_CreatureInfoSkillUpgrade>.Popup().exitCallback = new System.Action(this.ResponseSkillExit);
	}

	private void ResponseSkillExit()
	{
		this.HideObj.SetActive(true);
	}

	/// <summary>
	/// Acts as a toggle: a second press closes the level-up popup. Otherwise other child popups are
	/// cleared first, and the new one is pushed so it can be cleared later.
	/// </summary>
	private void onClickLevelUp()
	{
		this.UpdateLeftInfo();
		if (PopupInstance<Popup_CreatureInfoLevelUp>.IsActive)
		{
			PopupInstance<Popup_CreatureInfoLevelUp>.Hide();
			return;
		}
		this.ClearChildPopup();
		Popup_CreatureInfoLevelUp popup_CreatureInfoLevelUp = PopupInstance<Popup_CreatureInfoLevelUp>.Show();
		popup_CreatureInfoLevelUp.setLevelUpCreature(this.UserChar);
		this.PushChildPopup(popup_CreatureInfoLevelUp);
	}

	/// <summary>
	/// For PVE team types, finds which PVE team actually holds the creature, checking 1, 2 and 3 in
	/// that order. The flag is set only for a match in PVE_1. Other team types pass SelectTeamType
	/// through unchanged with the flag false.
	/// </summary>
	private void onClickTeamChange()
	{
		bool flag = false;
		ENUM_TEAM_TYPE creatureTeamType = this.SelectTeamType;
		switch (this.SelectTeamType)
		{
		case ENUM_TEAM_TYPE.PVE_1:
		case ENUM_TEAM_TYPE.PVE_2:
		case ENUM_TEAM_TYPE.PVE_3:
			if (this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_1))
			{
				creatureTeamType = ENUM_TEAM_TYPE.PVE_1;
				flag = true;
			}
			else if (this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_2))
			{
				creatureTeamType = ENUM_TEAM_TYPE.PVE_2;
			}
			else if (this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_3))
			{
				creatureTeamType = ENUM_TEAM_TYPE.PVE_3;
			}
			break;
		}
		if (this.TeamChangeCallback != null && this.TeamChangeCallback(this.UserChar, creatureTeamType, flag))
		{
			this.onClickExit();
		}
	}

	/// <summary>
	/// demoAbility has to be set before ReadyPlayGame, which starts the DEMO_CREATURE battle mode.
	/// </summary>
	public void onClickTest()
	{
		SingleInstance<PlayGameManager>.Instance.demoAbility = this.UserChar;
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DEMO_CREATURE, null, null, true, true);
	}

	/// <summary>
	/// A locked creature cannot be sold. An unprevented one opens the shared sell confirmation,
	/// which hides this popup once confirmed. A prevented one shows the scenario message or the
	/// general message.
	/// </summary>
	public void onClickSell()
	{
		if (this.UserChar.IsLock)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellError2"));
		}
		else if (!this.UserChar.IsPrevent)
		{
			Popup_Confirm confirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
			confirmPopup.setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.SELL, this.UserChar, 1, null, false, 1000);
			confirmPopup.setConfirmCallback(new System.Action(PopupInstance<Popup_CreatureInfo>.Hide));
		}
		else
		{
			Popup_Message popup_Message = PopupInstance<Popup_Message>.Show();
			if (this.UserChar.IsScenarioPrevent)
			{
				popup_Message.setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellErrorScenario"));
			}
			else
			{
				popup_Message.setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellError"));
			}
		}
	}

	/// <summary>
	/// Refuses once the upgrade count reaches Ability.MaxUpgrade. While tutorial 2 runs, the
	/// upgrade targets the bag's first creature whose CharNo matches the tutorial data, falling
	/// back to the creature on display.
	/// </summary>
	private void onClickCreatureUpgrade()
	{
		if (this.UserChar.CharUpgrade >= Ability.MaxUpgrade)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoUpgradeError"));
			return;
		}
		Popup_CreatureUpgrade popup_CreatureUpgrade = PopupInstance<Popup_CreatureUpgrade>.Show();
		//튜토리얼
		if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(2))
		{
			popup_CreatureUpgrade.setPopupType(Popup_CreatureUpgrade.ENUM_UPGRADE_TYPE.UPGRADE, this.UserChar);
		}
		else
		{
			int TargetCreatureNo = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"].AsInt;
			Ability ability = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Find((Ability target)=>{ return target.mInfo.CharNo == TargetCreatureNo; });
			if (ability == null)
			{
				ability = this.UserChar;
			}
			popup_CreatureUpgrade.setPopupType(Popup_CreatureUpgrade.ENUM_UPGRADE_TYPE.UPGRADE, ability) ;
		}
	}

	/// <summary>
	/// Content check 3 must pass first. Outside tutorial 3, a creature needs rarity below
	/// Ability.MaxRarity, level at or above Ability.MaxLevel and upgrades at or above
	/// Ability.MaxUpgrade. During the tutorial, the target comes from the tutorial data, with the
	/// displayed creature as the fallback.
	/// </summary>
	private void onClickCreatureRebirth()
	{
		if (!SingleInstance<TutorialManager>.Instance.IsAbleContent(3, true))
		{
			return;
		}
		Ability ability = null;
		//튜토리얼
		if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(3))
		{
			if (this.UserChar.CharRarity == Ability.MaxRarity)
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoRebirthMax"));
				return;
			}
			if (this.UserChar.mLevel.NowLevel < Ability.MaxLevel || this.UserChar.CharUpgrade < Ability.MaxUpgrade)
			{
				PopupInstance<Popup_Message>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoRebirthLimit"), Ability.MaxLevel, Ability.MaxUpgrade).ToString());
				return;
			}
			ability = this.UserChar;
		}
		else
		{
			int TargetCreatureNo = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"].AsInt;
			ability = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Find((Ability target)=>{ return target.mInfo.CharNo == TargetCreatureNo; });
			if (ability == null)
			{
				ability = this.UserChar;
			}
		}
		Popup_CreatureUpgrade popup_CreatureUpgrade = PopupInstance<Popup_CreatureUpgrade>.Show();
		popup_CreatureUpgrade.setPopupType(Popup_CreatureUpgrade.ENUM_UPGRADE_TYPE.REBIRTH, ability);
	}

	/// <summary>
	/// Equipment can be edited in ACTION mode, or in INFO mode when the player owns the creature.
	/// Pressing the cell whose equipment popup is already open closes it instead.
	/// </summary>
	private void onClickEquip(Cell_EquipEquipped icon)
	{
		if (this.PopupType == Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION || (this.PopupType == Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.INFO && this.UserChar.TargetUser == MonoSingleInstance<AccountManager>.Instance.Player))
		{
			this.UpdateLeftInfo();
			if (PopupInstance<Popup_CreatureInfoEquip>.IsActive && PopupInstance<Popup_CreatureInfoEquip>.Popup().SelectedEquipType == icon.EquipType)
			{
				PopupInstance<Popup_CreatureInfoEquip>.Hide();
				return;
			}
			this.ClearChildPopup();
			Popup_CreatureInfoEquip popup_CreatureInfoEquip = PopupInstance<Popup_CreatureInfoEquip>.Show();
			popup_CreatureInfoEquip.setEquipCreatureTarget(this.UserChar, icon.EquipType);
			this.PushChildPopup(popup_CreatureInfoEquip);
		}
	}

	/// <summary>
	/// Closes the popup once the response arrives. The response data is not read.
	/// </summary>
	private void responseTeamExclude(JSONNode data)
	{
		this.onClickExit();
	}

	/// <summary>
	/// Steps through PageCreatureList and wraps at both ends. With 5 entries, Left at index 0 goes
	/// to 4 and Right at index 4 goes to 0. If the current creature is not in the list, IndexOf
	/// returns -1, so Left goes to the last entry and Right to the first.
	/// </summary>
	private void onClickPage(UIButton button)
	{
		if (this.PageCreatureList == null || this.PageCreatureList.Count <= 0)
		{
			return;
		}
		this.ClearChildPopup();
		int index = this.PageCreatureList.IndexOf(this.UserChar);
		if (button == this.LeftPageBtn)
		{
			if (index > 0)
			{
				index--;
			}
			else
			{
				index = this.PageCreatureList.Count - 1;
			}
		}
		else if (button == this.RightPageBtn)
		{
			if (index < this.PageCreatureList.Count - 1)
			{
				index++;
			}
			else
			{
				index = 0;
			}
		}
		this._UserCreature = this.PageCreatureList[index];
		this.UpdateCreatureInfo();
		this.UpdateInfo();
	}

	public void ActivePageButton(bool data)
	{
		this.LeftPageBtn.cachedGameObject.SetActive(data);
		this.RightPageBtn.cachedGameObject.SetActive(data);
	}

	private void onClickChildClear()
	{
		this.ClearChildPopup();
	}

	/// <summary>
	/// Sets button states for PopupType. In ACTION mode everything is enabled, except team change,
	/// which needs a callback. In INFO mode everything is greyed out, and team change follows
	/// IsTeamChange. Disabled buttons get black sprites.
	/// </summary>
	private void UpdateInfo()
	{
		if (this.UserChar == null)
		{
			return;
		}
		this.ActivePageButton(this.PageCreatureList != null);
		switch (this.PopupType)
		{
		case Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION:
			this.CreatureUpgradeBtnLabel.color = new Color(0.98039216f, 0.93333334f, 0.5921569f);
			this.CreatureRebirthBtnLabel.color = this.CreatureUpgradeBtnLabel.color;
			this.CreatureSkillUpgradeBtnLabel.color = this.CreatureUpgradeBtnLabel.color;
			this.CreatureUpgradeBtn.isEnabled = true;
			this.CreatureSkillUpgradeBtn.isEnabled = true;
			this.CreatureRebirthBtn.isEnabled = true;
			this.LevelUpBtn.isEnabled = true;
			this.SellBtn.isEnabled = true;
			this.TeamChangeBtn.isEnabled = (this.TeamChangeCallback != null);
			this.CreatureLockBtn.isEnabled = true;
			this.CreatureUpgradeBtn.BtnSprite.color = Color.white;
			this.CreatureSkillUpgradeBtn.BtnSprite.color = Color.white;
			this.CreatureRebirthBtn.BtnSprite.color = Color.white;
			this.LevelUpBtn.BtnSprite.color = Color.white;
			this.SellBtn.BtnSprite.color = Color.white;
			this.TeamChangeBtn.BtnSprite.color = (this.TeamChangeBtn.isEnabled ? Color.white : Color.black);
			break;
		case Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.INFO:
			this.CreatureUpgradeBtnLabel.color = Color.gray;
			this.CreatureRebirthBtnLabel.color = this.CreatureUpgradeBtnLabel.color;
			this.CreatureSkillUpgradeBtnLabel.color = this.CreatureUpgradeBtnLabel.color;
			this.CreatureUpgradeBtn.isEnabled = false;
			this.CreatureSkillUpgradeBtn.isEnabled = false;
			this.CreatureRebirthBtn.isEnabled = false;
			this.LevelUpBtn.isEnabled = false;
			this.SellBtn.isEnabled = false;
			this.TeamChangeBtn.isEnabled = this.IsTeamChange;
			this.CreatureLockBtn.isEnabled = false;
			this.CreatureUpgradeBtn.BtnSprite.color = Color.black;
			this.CreatureSkillUpgradeBtn.BtnSprite.color = Color.black;
			this.CreatureRebirthBtn.BtnSprite.color = Color.black;
			this.LevelUpBtn.BtnSprite.color = Color.black;
			this.SellBtn.BtnSprite.color = Color.black;
			this.TeamChangeBtn.BtnSprite.color = Color.black;
			break;
		}
		// The alternate team icon is used only for PVE team types when the creature belongs to any
		// PVE team. normalSprite is set to match so the button keeps that icon after a state
		// change.
		bool flag = false;
		if (this.TeamChangeBtn.enabled)
		{
			switch (this.SelectTeamType)
			{
			case ENUM_TEAM_TYPE.PVE_1:
			case ENUM_TEAM_TYPE.PVE_2:
			case ENUM_TEAM_TYPE.PVE_3:
				flag = (this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_1) || this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_2) || this.UserChar.IsParty(ENUM_TEAM_TYPE.PVE_3));
				break;
			}
		}
		if (flag)
		{
			this.TeamChangeBtn.BtnSprite.spriteName = "menu_icon_04_1";
		}
		else
		{
			this.TeamChangeBtn.BtnSprite.spriteName = "menu_icon_04";
		}
		this.TeamChangeBtn.normalSprite = this.TeamChangeBtn.BtnSprite.spriteName;
	}

	/// <summary>
	/// Returns the illustration area to its default state: illustration fully opaque, comment
	/// hidden, touch hint shown, tweens stopped, and clicks allowed again. This cancels any toggle
	/// that is only half finished.
	/// </summary>
	private void UpdateLeftInfo()
	{
		//일러스트
		this.IsEnableClickIllust = true;
		this.BgCommentTween.ResetToBeginning();
		this.IllustTouchTween.ResetToBeginning();
		this.IllustTween.ResetToBeginning();
		this.IllustSprite.alpha = 1f;
		this.BgCommentSprite.alpha = 0f;
		this.BgIllustTouchLabel.alpha = 1f;
		this.IllustTouchTween.enabled = false;
		this.BgCommentTween.enabled = false;
		this.IllustTween.enabled = false;
	}

	/// <summary>
	/// Opens the limit-break upgrade for the creature on display. Whether the button that calls
	/// this is shown is decided in the UserChar setter.
	/// </summary>
	public void onClickUpgradeLimit()
	{
		Popup_CreatureUpgrade popup_CreatureUpgrade = PopupInstance<Popup_CreatureUpgrade>.Show();
		popup_CreatureUpgrade.setPopupType(Popup_CreatureUpgrade.ENUM_UPGRADE_TYPE.UPGRADELIMIT, this.UserChar);
	}
}
