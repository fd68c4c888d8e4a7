/*
 * Runs a guild battle popup in two modes: preparing a five-creature attack squad against one
 * opponent, and showing the result of that fight. In ready mode, setData supplies the opponent.
 * ShowProcess asks the server to start the battle and stores the wait deadline. UIUpdate then
 * resets the attack slots, fills both sides' labels and starts the countdown. The player fills the
 * slots by tapping bag cells or using the auto or previous-squad buttons, and squadAbilityList
 * plus each cell's isFirst flag track the selection until the fight request launches the battle.
 * In result mode, setResult fills the result widgets and startResultAnimation chains iTween
 * callbacks that end by enabling the OK button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Popup_GuildGreatBattleReady : PopupInstance<Popup_GuildGreatBattleReady>
{
	/// <summary>
	/// Static settings shared by every instance of this popup: touches are blocked, a background is
	/// drawn, and tapping the background does not close it.
	/// </summary>
	static Popup_GuildGreatBattleReady()
	{
		PopupInstance<Popup_GuildGreatBattleReady>._IsPreventTouch = true;
		PopupInstance<Popup_GuildGreatBattleReady>._IsBg = true;
		PopupInstance<Popup_GuildGreatBattleReady>._IsBgExit = false;
		PopupInstance<Popup_GuildGreatBattleReady>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleReady";
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		// The title and navigation type depend on the mode. Gold, cash and guild coin are the
		// currencies passed for the navigation bar.
		this.popupScript.AddGlobalNavi((!this._isResultView) ? SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle") : SingleInstance<StringManager>.Instance.getString("GuildGreatBattleResult"), (GlobalNavigation.ENUM_NAVI_TYPE)((!this._isResultView) ? 0 : 5), true, new Item.ENUM_ITEM_BUY_TYPE[]
		{
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
		});
		// Returns every attack slot to its empty state before setUIData refills it from
		// squadAbilityList. Any creature still held loses its team position (0), and only slot 0
		// is flagged as the next slot to fill.
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			if (this.squadCellList1[i].ability != null)
			{
				this.squadCellList1[i].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
			}
			this.squadCellList1[i].switchMode(false, i == 0);
			this.squadCellList1[i].setSquad(null, true);
			this.squadCellList1[i].isFirst = (i == 0);
		}
		this.setBagScrollView(true);
		this.setUIData();
		if (this._isResultView)
		{
			// Invoke and StartCoroutine are called by method name, so renaming
			// startResultAnimation or countRemainReadyTime breaks these calls silently.
			base.Invoke("startResultAnimation", 1f);
		}
		else
		{
			base.StartCoroutine("countRemainReadyTime");
		}
	}

	protected override void ShowProcess()
	{
		// Result view needs no server call and is shown at once.
		if (this._isResultView)
		{
			base.ShowProcess();
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("battle_target_no", this.vsUser.No.ToString());
		// Starts the battle against the opponent's number. For the three known error codes, a
		// message is shown and the popup is never shown. An unrecognised error code does nothing
		// at all.
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_start.php", dictionary, delegate(SimpleJSON.JSONNode obj)
		{
			if (obj["error"] != null)
			{
				string value = obj["error"].Value;
				if (value != null)
				{
					if (value == "already_battle_user")
					{
						PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_AlreadyBattleUser"));
						return;
					}
					if (value == "battle_attack_count_leak")
					{
						PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_BattleAttackCountLeak"));
						return;
					}
					if (value == "no_battle_status")
					{
						PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus"));
						return;
					}
				}
			}
			else
			{
				string text = (string)obj["nantoo_wait_time"];
				// A zero date cannot be parsed into a DateTime, so it becomes 0001-01-01, the
				// earliest DateTime. countRemainReadyTime then finds a negative span, uses 0
				// seconds and shows the time-out message at once.
				if (text.CompareTo("0000-00-00 00:00:00") == 0)
				{
					text = "0001-01-01 00:00:00";
				}
				// readyEndTime is the server deadline that countRemainReadyTime counts down to.
				this.readyEndTime = DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				base.ShowPopup();
			}
		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	public override void Remove()
	{
		base.Remove();
		// Tells the server the battle session is over. On an error, a message is shown and the
		// popup exits once it is dismissed; an unknown code gives an empty message. On success,
		// the popup exits directly.
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_clear.php", null, delegate(SimpleJSON.JSONNode json)
		{
			if (json["error"] != null)
			{
				string text = string.Empty;
				switch (json["error"].Value)
				{
				case "already_guild_drop":
					text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop");
					break;
				case "no_battle_status":
					text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus");
					break;
				}
				PopupInstance<Popup_Message>.Show().setPopupCencel(text, delegate
				{
					base.onClickExit();
				}, null);
			}
			else
			{
				base.onClickExit();
			}
		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	/// <summary>
	/// Restores the state a reused instance expects: the bag panel is off to the right at x 1100,
	/// the right-hand view is enabled, no attackers are chosen, ready mode is set and the status is
	/// PLAYER.
	/// </summary>
	protected override void onNotUse()
	{
		base.onNotUse();
		this.squadGrid2.cachedGameObject.SetActive(true);
		Vector3 localPosition = this.myBagWidget.cachedTransform.localPosition;
		localPosition.x = 1100f;
		this.myBagWidget.cachedTransform.localPosition = localPosition;
		this.setBagScrollView(true);
		this.setEnableRightView(true);
		this.squadAbilityList.Clear();
		this._isResultView = false;
		this.playerStatus = Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER;
	}

	/// <summary>
	/// Wires the buttons, builds the tab list and creates the five attacker and five defender
	/// cells. EventDelegate.Set binds by method name, which is why handlers such as onClickTab have
	/// no direct callers here.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		this.squadAbilityList = new List<Ability>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onclickSquadButton");
		this.squadButton.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickBackButton");
		this.backButton.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickBattleButton");
		this.startBattleButton.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickPreSquadButton");
		this.preSquadButton.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickAutoSquadButton");
		this.autoSquadButton.onClick.Add(eventDelegate);
		this.tabList = new TabList();
		this.tabList.AddTab(this.tabButton1);
		this.tabList.AddTab(this.tabButton2);
		// Selecting tabButton1 at start sets the initial tab. The returned value is cast to
		// ENUM_TAB_TYPE, where RARITY is 0 and LEVEL is 1.
		this.tabType = (Popup_GuildGreatBattleReady.ENUM_TAB_TYPE)this.tabList.onClickEvent(this.tabButton1);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickTab");
		// parameters[0] carries the clicked button into onClickTab, so one handler serves both
		// tabs.
		eventDelegate.parameters[0].value = this.tabButton1;
		this.tabButton1.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickTab");
		eventDelegate.parameters[0].value = this.tabButton2;
		this.tabButton2.onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickResultOKButton");
		this.resultOkButton.onClick.Add(eventDelegate);
		this.squadCellList1 = new List<Cell_GuildGreatBattleSquad>();
		// Attacker cells are created with number 5 down to 1. The cell created last (i == 4,
		// number 1) is marked IsLastCell.
		for (int i = 0; i < 5; i++)
		{
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
			GameObject go = NGUITools.AddChild(this.squadGrid1.cachedGameObject, original);
			Cell_GuildGreatBattleSquad component = go.GetComponent<Cell_GuildGreatBattleSquad>();
			component.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
			component.IsLastCell = (i == 4);
			component.setSquad(null, true);
			component.number = 5 - i;
			eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "onClickDelSquad");
			// Each attacker cell's add button passes the cell itself to onClickDelSquad, so
			// tapping a filled slot empties it.
			eventDelegate.parameters[0].value = component;
			component.addButton.onClick.Add(eventDelegate);
			this.squadCellList1.Add(component);
			component.cachedTransform.localScale = new Vector3(0.86f, 0.86f, 1f);
		}
		this.squadGrid1.repositionNow = true;
		// After the reversal, index 0 holds the cell numbered 1, so list index j matches slot
		// number j + 1, the position passed to setCreatureTeamPos elsewhere.
		this.squadCellList1.Reverse();
		// isFirst marks the slot the next bag tap fills; slot 0 starts as that slot.
		this.squadCellList1[0].isFirst = true;
		this.squadCellList2 = new List<Cell_GuildGreatBattleSquad>();
		// Defender cells are numbered 1 to 5 in creation order and stay in that order; setUIData
		// fills them from the opponent's defender team.
		for (int j = 0; j < 5; j++)
		{
			GameObject original2 = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
			GameObject go2 = NGUITools.AddChild(this.squadGrid2.cachedGameObject, original2);
			Cell_GuildGreatBattleSquad component2 = go2.GetComponent<Cell_GuildGreatBattleSquad>();
			component2.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
			component2.IsLastCell = (j == 4);
			component2.setSquad(null, true);
			component2.number = j + 1;
			this.squadCellList2.Add(component2);
			component2.cachedTransform.localScale = new Vector3(0.86f, 0.86f, 1f);
		}
		this.squadGrid2.repositionNow = true;
		// The result panel stays hidden until setResult turns it on.
		this.resultContainer.cachedGameObject.SetActive(false);
	}

	protected override void onEnter()
	{
		base.onEnter();
		if (this._isResultView)
		{
			// In result view the exit is disabled, so the popup can only be left through the OK
			// button's handler.
			this.IsEnableExit = false;
		}
		else
		{
			this.IsEnableExit = true;
		}
	}

	/// <summary>
	/// Fills both sides from the player and from the fields set by setData or setResult. It also
	/// lays out the names and levels, shows the battle power and badges, fills the defender cells
	/// and restores any chosen attackers into their slots.
	/// </summary>
	private void setUIData()
	{
		User player = MonoSingleInstance<AccountManager>.Instance.Player;
		this.guildEmblem1.SetEmblemMark(player.GuildData.EmblemBgNo, player.GuildData.EmblemSymbolNo, player.GuildData.EmblemColorNo);
		// vsGuildEmablem needs at least three entries: background, symbol and colour numbers, in
		// that order.
		this.guildEmblem2.SetEmblemMark(this.vsGuildEmablem[0], this.vsGuildEmablem[1], this.vsGuildEmablem[2]);
		this.guildClassLabel1.text = player.GuildData.Name;
		this.guildClassLabel2.text = this.vsGuildName;
		// The right-hand level label and its sprite start from a fixed point and are then moved
		// left by the width of the level text and the name.
		this.userLevelLabel2.cachedTransform.localPosition = new Vector3(65f, -110f, 0f);
		this.userChowallSprite2.cachedTransform.localPosition = new Vector3(65f, -110f, 0f);
		SingleInstance<GameManager>.Instance.setUserLevelLabel(this.userLevelLabel1, this.userChowallSprite1, player.Level.Value, -3);
		int num = SingleInstance<GameManager>.Instance.setUserLevelLabel(this.userLevelLabel2, this.userChowallSprite2, this.vsUser.Level.Value, -3);
		Vector3 localPosition = this.userLevelLabel1.cachedTransform.localPosition;
		// The left-hand name sits 10 units to the right of the level label's right edge.
		this.userNameLabel1.cachedTransform.localPosition = new Vector3(localPosition.x + (float)this.userLevelLabel1.width + 10f, localPosition.y, 0f);
		this.userNameLabel1.text = player.NickName;
		this.userNameLabel2.text = this.vsUser.NickName;
		// Example: if setUserLevelLabel returns 40 and the name is 120 wide, num becomes 170. The
		// level label and sprite then end at x = 65 - 170 = -105, so the name text stays
		// right-aligned against them.
		num += this.userNameLabel2.width + 10;
		Vector3 localPosition2 = this.userLevelLabel2.cachedTransform.localPosition;
		localPosition2.x -= (float)num;
		this.userLevelLabel2.cachedTransform.localPosition = localPosition2;
		Vector3 localPosition3 = this.userChowallSprite2.cachedTransform.localPosition;
		localPosition3.x -= (float)num;
		this.userChowallSprite2.cachedTransform.localPosition = localPosition3;
		this.setBattlePower();
		int num2 = 0;
		// The opponent's battle power is the sum of the Power of every creature in its defender
		// team. "N0" formats the sum with group separators and no decimals.
		List<Ability> list = this.vsUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
		for (int i = 0; i < list.Count; i++)
		{
			Ability ability = list[i];
			num2 += ability.Power;
		}
		this.battlePowerLabel2.text = num2.ToString("N0");
		Vector3 localPosition4 = this.battlePowerTitleLabel1.cachedTransform.localPosition;
		localPosition4.x = this.battlePowerLabel1.cachedTransform.localPosition.x - (float)this.battlePowerLabel1.width - 10f;
		this.battlePowerTitleLabel1.cachedTransform.localPosition = localPosition4;
		localPosition4 = this.battlePowerLabel2.cachedTransform.localPosition;
		localPosition4.x = this.battlePowerTitleLabel2.cachedTransform.localPosition.x + (float)this.battlePowerTitleLabel2.width + 10f;
		this.battlePowerLabel2.cachedTransform.localPosition = localPosition4;
		// Badge counts are read as 0 to 2. The first badge lights at 1 or more and the second only
		// at exactly 2.
		this.badges1[0].spriteName = ((this.myBadgeCount <= 0) ? "badge_off" : "badge_on");
		this.badges1[1].spriteName = ((this.myBadgeCount != 2) ? "badge_off" : "badge_on");
		this.badges2[0].spriteName = ((this.vsBadgeCount <= 0) ? "badge_off" : "badge_on");
		this.badges2[1].spriteName = ((this.vsBadgeCount != 2) ? "badge_off" : "badge_on");
		for (int j = 0; j < this.squadCellList2.Count; j++)
		{
			Cell_GuildGreatBattleSquad cell_GuildGreatBattleSquad = this.squadCellList2[j];
			cell_GuildGreatBattleSquad.setSquad(list[j], false);
		}
		for (int k = 0; k < this.squadCellList2.Count; k++)
		{
			this.squadCellList2[k].checkChain();
		}
		// In result view, squadAbilityList holds the squad passed to setResult, so those creatures
		// are put back into slots 1 to n.
		for (int l = 0; l < this.squadAbilityList.Count; l++)
		{
			Cell_GuildGreatBattleSquad cell_GuildGreatBattleSquad2 = this.squadCellList1[l];
			cell_GuildGreatBattleSquad2.setSquad(this.squadAbilityList[l], true);
			this.squadAbilityList[l].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, l + 1);
		}
		this.checkChain();
	}

	private void setGuildClassName(UILabel label, Guild.ENUM_GUILD_CLASS guildClass)
	{
		string text = string.Empty;
		Color white = Color.white;
		Color gradientBottom = new Color(0.6627451f, 0.6627451f, 0.6627451f);
		switch (guildClass)
		{
		case Guild.ENUM_GUILD_CLASS.BOSS:
			text = SingleInstance<StringManager>.Instance.getString("GuildMaster");
			gradientBottom = new Color(0.83137256f, 0.77254903f, 0f);
			break;
		case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
			text = SingleInstance<StringManager>.Instance.getString("GuildSubMaster");
			gradientBottom = new Color(0.83137256f, 0.77254903f, 0f);
			break;
		case Guild.ENUM_GUILD_CLASS.PERSONAL:
			text = SingleInstance<StringManager>.Instance.getString("GuildMember");
			break;
		}
		label.text = text;
		label.gradientTop = white;
		label.gradientBottom = gradientBottom;
	}

	/// <summary>
	/// Re-sorts the bag list in place by the chosen tab and redraws the scroll from the top.
	/// </summary>
	private void onClickTab(UIButton btn)
	{
		this.tabType = (Popup_GuildGreatBattleReady.ENUM_TAB_TYPE)this.tabList.onClickEvent(btn);
		switch (this.tabType)
		{
		case Popup_GuildGreatBattleReady.ENUM_TAB_TYPE.LEVEL:
			UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH, this.myBagAbilityList, false);
			break;
		case Popup_GuildGreatBattleReady.ENUM_TAB_TYPE.RARITY:
			UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, this.myBagAbilityList, false);
			break;
		}
		this.setBagScrollView(true);
	}

	/// <summary>
	/// Empties the tapped slot and releases its creature, setting its team position to 0. The
	/// lowest empty slot then becomes the only slot flagged isFirst. Example: with all five filled,
	/// removing slot 2 makes slot 2 the next slot to fill.
	/// </summary>
	private void onClickDelSquad(Cell_GuildGreatBattleSquad cell)
	{
		this.squadAbilityList.Remove(cell.ability);
		cell.ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
		cell.setSquad(null, true);
		bool flag = false;
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			if (!this.squadCellList1[i].Equip)
			{
				if (!flag)
				{
					flag = true;
					if (!this.squadCellList1[i].isFirst)
					{
						this.squadCellList1[i].isFirst = true;
					}
				}
				else if (this.squadCellList1[i].isFirst)
				{
					this.squadCellList1[i].isFirst = false;
				}
			}
		}
		this.checkChain();
		this.setBattlePower();
		// false keeps the bag scroll where it is and only refreshes the cells.
		this.setBagScrollView(false);
	}

	/// <summary>
	/// On first use, builds the bag scroll over the player's creature list, sorted by rarity. The
	/// scroll's cells are wired to onClickBagCell with the cell as the parameter.
	/// </summary>
	private void setBagScrollView(bool reposition = true)
	{
		if (!this.myBagCreatureScroll.IsInit)
		{
			// This is the bag's own list, not a copy, so sorts done here and in
			// onClickAutoSquadButton reorder the bag itself.
			this.myBagAbilityList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
			UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, this.myBagAbilityList, false);
			this.creatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", this.myBagAbilityList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			this.creatureInfoCellList = this.myBagCreatureScroll.setUltimateScroll<Cell_CreatureInfo>(original, new UltimateScroll.OnListCount(this.cellCountForMyBagScroll), new UltimateScroll.OnListNotification(this.cellForMyBagScroll));
			for (int i = 0; i < this.creatureInfoCellList.Count; i++)
			{
				Cell_CreatureInfo cell_CreatureInfo = this.creatureInfoCellList[i];
				cell_CreatureInfo.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
				cell_CreatureInfo.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickBagCell");
				eventDelegate.parameters[0].value = cell_CreatureInfo;
				cell_CreatureInfo.button.onClick.Add(eventDelegate);
			}
		}
		if (reposition)
		{
			this.myBagCreatureScroll.ResetPosition(0);
		}
		// Refreshes every visible cell through cellForMyBagScroll, so selection marks match the
		// current squad.
		this.myBagCreatureScroll.CallNotiAllCell();
	}

	private int cellCountForMyBagScroll()
	{
		if (this.myBagAbilityList != null)
		{
			return this.myBagAbilityList.Count;
		}
		return 0;
	}

	/// <summary>
	/// cellIndex picks the pooled cell object; index picks the creature in myBagAbilityList shown
	/// in it.
	/// </summary>
	private void cellForMyBagScroll(int cellIndex, int index)
	{
		if (this.myBagAbilityList != null)
		{
			Cell_CreatureInfo cell_CreatureInfo = this.creatureInfoCellList[cellIndex];
			cell_CreatureInfo.UserCreature = this.myBagAbilityList[index];
		}
	}

	/// <summary>
	/// Adds the tapped bag creature to the slot flagged isFirst. It is ignored if already chosen,
	/// if all slots are full, or if a chosen creature shares its CharNo, so no character appears
	/// twice.
	/// </summary>
	private void onClickBagCell(Cell_CreatureInfo cell)
	{
		if (this.squadAbilityList.Contains(cell.UserCreature) || this.squadAbilityList.Count == this.squadCellList1.Count)
		{
			return;
		}
		for (int i = 0; i < this.squadAbilityList.Count; i++)
		{
			if (this.squadAbilityList[i].mInfo.CharNo == cell.UserCreature.mInfo.CharNo)
			{
				return;
			}
		}
		// The flagged slot takes the creature at position j + 1 and loses the flag. The scan then
		// moves the flag to the next empty slot after it and stops. Example: slots 0 and 1 filled,
		// slot 2 flagged: the creature goes to slot 2 (position 3) and slot 3 becomes flagged.
		for (int j = 0; j < this.squadCellList1.Count; j++)
		{
			if (this.squadCellList1[j].isFirst)
			{
				cell.UserCreature.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, j + 1);
				cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
				this.squadCellList1[j].setSquad(cell.UserCreature, j == 0);
				this.squadCellList1[j].isFirst = false;
				this.squadAbilityList.Add(cell.UserCreature);
			}
			else if (!this.squadCellList1[j].Equip)
			{
				this.squadCellList1[j].isFirst = true;
				break;
			}
		}
		this.checkChain();
		this.setBattlePower();
	}

	/// <summary>
	/// The player's battle power is the sum of the chosen attackers' Power, shown with group
	/// separators. The title is placed 10 units left of the value's x minus its width, so it moves
	/// with the value's length.
	/// </summary>
	private void setBattlePower()
	{
		int num = 0;
		for (int i = 0; i < this.squadAbilityList.Count; i++)
		{
			num += this.squadAbilityList[i].Power;
		}
		this.battlePowerLabel1.text = num.ToString("N0");
		Vector3 localPosition = this.battlePowerTitleLabel1.cachedTransform.localPosition;
		localPosition.x = this.battlePowerLabel1.cachedTransform.localPosition.x - (float)this.battlePowerLabel1.width - 10f;
		this.battlePowerTitleLabel1.cachedTransform.localPosition = localPosition;
	}

	private void checkChain()
	{
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			this.squadCellList1[i].checkChain();
		}
	}

	/// <summary>
	/// Counts down to readyEndTime from the server-relative now. The end point is fixed against
	/// realtimeSinceStartup, so each tick recomputes the remainder instead of subtracting one per
	/// wait. Example: 125 seconds left shows minutes 02 and seconds 05. When the count reaches 0, a
	/// message is shown that exits the popup once dismissed.
	/// </summary>
	private IEnumerator countRemainReadyTime()
	{
		TimeSpan ts = this.readyEndTime - SingleInstance<GameManager>.Instance.NowDate;
		// A deadline already passed gives 0, so the loop is skipped and the time-out message
		// appears at once.
		int time = (ts.TotalSeconds >= 0.0) ? Convert.ToInt32(ts.TotalSeconds) : 0;
		float endTime = Time.realtimeSinceStartup + (float)time;
		this.remainReadyTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1:00}:{2:00}", SingleInstance<StringManager>.Instance.getString("GuildGreatBattleRemainReadyTime"), time / 60, time % 60).ToString();
		while (time > 0)
		{
			yield return new WaitForSeconds(1f);
			time = Convert.ToInt32(endTime - Time.realtimeSinceStartup);
			if (time < 0)
			{
				time = 0;
			}
			this.remainReadyTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1:00}:{2:00}", SingleInstance<StringManager>.Instance.getString("GuildGreatBattleRemainReadyTime"), time / 60, time % 60).ToString();
		}
		PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleReadyTimeOut"), delegate
		{
			this.onClickExit();
		}, null);
		yield break;
	}

	/// <summary>
	/// Hides the opponent side and slides the bag panel in over 0.2 seconds. iTween calls
	/// moveInUpdate and moveInComplete by name with values from 0 to 1.
	/// </summary>
	private void onclickSquadButton()
	{
		this.setEnableRightView(false);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.2f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "moveInUpdate");
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "moveInComplete");
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}

	private void moveInUpdate(float value)
	{
		Vector3 localPosition = this.myBagWidget.cachedTransform.localPosition;
		// value 0 gives x 1100 and value 1 gives x 348 (1100 - 752).
		localPosition.x = 1100f - 752f * value;
		this.myBagWidget.cachedTransform.localPosition = localPosition;
	}

	/// <summary>
	/// Only after the slide do the back button and the slots' edit mode turn on.
	/// </summary>
	private void moveInComplete()
	{
		this.backButton.isEnabled = true;
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			this.squadCellList1[i].switchMode(true, i == 0);
		}
	}

	/// <summary>
	/// Leaves edit mode and disables the back button first, then slides the panel back out from x
	/// 348 to 1100.
	/// </summary>
	private void onClickBackButton()
	{
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			this.squadCellList1[i].switchMode(false, i == 0);
		}
		this.backButton.isEnabled = false;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.2f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "moveOutUpdate");
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "moveOutComplete");
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}

	private void moveOutUpdate(float value)
	{
		Vector3 localPosition = this.myBagWidget.cachedTransform.localPosition;
		localPosition.x = 348f + 752f * value;
		this.myBagWidget.cachedTransform.localPosition = localPosition;
	}

	/// <summary>
	/// The opponent side and the battle and squad buttons return only once the panel is fully out.
	/// </summary>
	private void moveOutComplete()
	{
		this.setEnableRightView(true);
	}

	/// <summary>
	/// Shows or hides the opponent side and enables or disables the start and squad buttons as one
	/// group.
	/// </summary>
	private void setEnableRightView(bool enable)
	{
		this.startBattleButton.isEnabled = enable;
		this.squadButton.isEnabled = enable;
		this.squadGrid2.cachedGameObject.SetActive(enable);
		this.guildEmblem2.cachedGameObject.SetActive(enable);
		this.badges2[0].cachedGameObject.SetActive(enable);
		this.badges2[1].cachedGameObject.SetActive(enable);
		this.battlePowerLabel2.cachedGameObject.SetActive(enable);
		this.battlePowerTitleLabel2.cachedGameObject.SetActive(enable);
	}

	/// <summary>
	/// Fighting needs all five slots filled.
	/// </summary>
	private void onClickBattleButton()
	{
		if (this.squadAbilityList.Count < 5)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleUserSquadNotFull"));
			return;
		}
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_fight.php", null, delegate(SimpleJSON.JSONNode json)
		{
			if (json["error"] != null)
			{
				string text = string.Empty;
				switch (json["error"].Value)
				{
				case "battle_time_out":
					text = SingleInstance<StringManager>.Instance.getString("GuildBattleTimeOut");
					break;
				case "no_battle_status":
					text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus");
					break;
				}
				PopupInstance<Popup_Message>.Show().setMessage(text);
			}
			else
			{
				// On success, writes slot positions 1 to 5 to the attackers. Their CharTags are
				// saved in GuildManager so onClickPreSquadButton can rebuild this squad later;
				// then the popup exits and the battle is prepared against vsUser.
				for (int i = 0; i < this.squadCellList1.Count; i++)
				{
					this.squadCellList1[i].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, i + 1);
				}
				SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Clear();
				for (int j = 0; j < this.squadCellList1.Count; j++)
				{
					SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Add(this.squadCellList1[j].ability.CharTag);
				}
				base.onClickExit();
				SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser(BattleStageMode.GUILD_GREAT_BATTLE, this.vsUser, null);
			}
		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	/// <summary>
	/// Rebuilds the squad from the CharTags saved by the last fight. Tags no longer found in the
	/// bag are skipped, so fewer than five may come back. The battle button is enabled only when
	/// all five are found.
	/// </summary>
	private void onClickPreSquadButton()
	{
		if (SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Count == 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleNoPreSquad"));
			return;
		}
		Dictionary<int, Ability> dictionary = new Dictionary<int, Ability>();
		// CharTag must be unique across the bag, since Dictionary.Add throws on a repeated key.
		for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count; i++)
		{
			dictionary.Add(MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList[i].CharTag, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList[i]);
		}
		this.squadAbilityList.Clear();
		for (int j = 0; j < SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Count; j++)
		{
			Ability ability;
			if (dictionary.TryGetValue(SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad[j], out ability))
			{
				this.squadAbilityList.Add(ability);
			}
		}
		for (int k = 0; k < this.squadCellList1.Count; k++)
		{
			if (k < this.squadAbilityList.Count)
			{
				this.squadAbilityList[k].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, k + 1);
				this.squadCellList1[k].setSquad(this.squadAbilityList[k], k == 0);
			}
			else
			{
				this.squadCellList1[k].setSquad(null, true);
				// Among the empty slots, only the first one after the filled ones is flagged as
				// the next to fill.
				this.squadCellList1[k].isFirst = (k == this.squadAbilityList.Count);
			}
		}
		this.checkChain();
		this.startBattleButton.isEnabled = (this.squadAbilityList.Count == 5);
		this.setBattlePower();
		this.setBagScrollView(false);
	}

	/// <summary>
	/// Picks the five strongest creatures with distinct CharNo, orders them by role and fills the
	/// slots in that order.
	/// </summary>
	private void onClickAutoSquadButton()
	{
		// This sorts the player's bag list itself by Power, highest first, which also reorders the
		// bag scroll.
		MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Sort((Ability x, Ability y) => y.Power.CompareTo(x.Power));
		List<Ability> UserCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
		int num = 5;
		this.squadAbilityList.Clear();
		int i = 0;
		// Stops at five picks or at the end of the bag. A creature is skipped when a stronger one
		// with the same CharNo is already picked.
		while (num > this.squadAbilityList.Count && i < UserCreatureList.Count)
		{
			Ability ability = this.squadAbilityList.Find((Ability target) => target.mInfo.CharNo == UserCreatureList[i].mInfo.CharNo);
			if (ability == null)
			{
				this.squadAbilityList.Add(UserCreatureList[i]);
			}
			i++;
		}
		// Role ranks are tanker 0, melee or ranged dealer 1, and buffer or debuffer 2; any other
		// type keeps rank 0. Equal ranks fall back to higher Power first. Example: a tanker at
		// 900, a dealer at 1200 and a supporter at 1500 end up in slots 1, 2 and 3.
		this.squadAbilityList.Sort(delegate(Ability x, Ability y)
		{
			int val = 0;
			int val2 = 0;
			switch (x.mInfo.CharType)
			{
			case ENUM_CREATURE_TYPE.TANKER:
				val = 0;
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER:
			case ENUM_CREATURE_TYPE.RANGE_DEALER:
				val = 1;
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
			case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
				val = 2;
				break;
			}
			switch (y.mInfo.CharType)
			{
			case ENUM_CREATURE_TYPE.TANKER:
				val2 = 0;
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER:
			case ENUM_CREATURE_TYPE.RANGE_DEALER:
				val2 = 1;
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
			case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
				val2 = 2;
				break;
			}
			if (val == val2)
			{
				return y.Power.CompareTo(x.Power);
			}
			return val.CompareTo(val2);
		});
		for (int j = 0; j < this.squadCellList1.Count; j++)
		{
			if (j < this.squadAbilityList.Count)
			{
				this.squadAbilityList[j].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, j + 1);
				this.squadCellList1[j].setSquad(this.squadAbilityList[j], j == 0);
			}
			else
			{
				this.squadCellList1[j].setSquad(null, true);
				this.squadCellList1[j].isFirst = (j == this.squadAbilityList.Count);
			}
		}
		this.startBattleButton.isEnabled = (this.squadAbilityList.Count == 5);
		this.checkChain();
		this.setBattlePower();
		this.setBagScrollView(false);
	}

	/// <summary>
	/// Switches the popup to result mode and fills the result panel from the server reward data.
	/// Both sides' d_life values become the badge counts, and the user's nantoo status picks PLAYER
	/// (1) or OBSERVE (2). Any other status leaves playerStatus and the result badges unchanged.
	/// </summary>
	public void setResult(bool isWin, List<Ability> mySquadList, User vsUser, SimpleJSON.JSONNode rewardJsonData)
	{
		// The squad is copied so setUIData can show it in the slots during UIUpdate.
		this.squadAbilityList.Clear();
		for (int i = 0; i < mySquadList.Count; i++)
		{
			this.squadAbilityList.Add(mySquadList[i]);
		}
		this._isWin = isWin;
		this.vsGuildEmablem = new int[]
		{
			vsUser.GuildData.EmblemBgNo,
			vsUser.GuildData.EmblemSymbolNo,
			vsUser.GuildData.EmblemColorNo
		};
		this.vsBadgeCount = rewardJsonData["target_guild_nantoo"]["d_life"].AsInt;
		this.myBadgeCount = rewardJsonData["user_guild_nantoo"]["d_life"].AsInt;
		this.vsUser = vsUser;
		this.vsGuildName = vsUser.GuildData.Name;
		this._isResultView = true;
		this.remainReadyTimeLabel.cachedGameObject.SetActive(false);
		this.squadButton.cachedGameObject.SetActive(false);
		this.preSquadButton.cachedGameObject.SetActive(false);
		this.autoSquadButton.cachedGameObject.SetActive(false);
		this.startBattleButton.cachedGameObject.SetActive(false);
		this.resultContainer.cachedGameObject.SetActive(true);
		this.resultSprite1.spriteName = ((!this._isWin) ? "tx_loser" : "tx_winner");
		// The two result sprites always show opposite outcomes.
		this.resultSprite2.spriteName = ((!isWin) ? "tx_winner" : "tx_loser");
		this.resultSprite1.MakePixelPerfect();
		this.resultSprite2.MakePixelPerfect();
		this.resultGuildPointLabel1.text = CommonNew.StrBuilder.AppendFormat("+{0}", rewardJsonData["user_reward"][0].AsInt).ToString();
		// The guild coin amounts are fixed at +10 for the player and +1 for the opponent rather
		// than read from the reward data.
		this.resultGuildCoinLabel1.text = CommonNew.StrBuilder.AppendFormat("+{0}", 10).ToString();
		int asInt = rewardJsonData["user_reward"][1].AsInt;
		// A zero reward shows as "0" without a plus sign.
		this.resultRewardLabel1.text = CommonNew.StrBuilder.AppendFormat((asInt != 0) ? "+{0}" : "{0}", asInt).ToString();
		this.resultGuildPointLabel2.text = CommonNew.StrBuilder.AppendFormat("+{0}", rewardJsonData["target_reward"][0].AsInt).ToString();
		this.resultGuildCoinLabel2.text = CommonNew.StrBuilder.AppendFormat("+{0}", 1).ToString();
		asInt = rewardJsonData["target_reward"][1].AsInt;
		this.resultRewardLabel2.text = CommonNew.StrBuilder.AppendFormat((asInt != 0) ? "+{0}" : "{0}", asInt).ToString();
		// The OK button starts invisible and disabled; resultOKAnimationComplete enables it at the
		// end of the animation chain.
		this.resultOkButton.BtnSprite.alpha = 0f;
		this.resultOkButton.isEnabled = false;
		int asInt2 = rewardJsonData["user_guild_nantoo"]["status"].AsInt;
		switch (asInt2)
		{
		case 1:
		{
			this.playerStatus = Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER;
			// One side gains a badge: the opponent on a win, the player on a loss. Result badges 0
			// and 1 are the player's and 2 and 3 the opponent's, shown for counts above 0 and
			// equal to 2.
			int num = this.vsBadgeCount;
			int num2 = this.myBadgeCount;
			if (isWin)
			{
				num++;
			}
			else
			{
				num2++;
			}
			this.resultBadgeArr[0].cachedGameObject.SetActive(num2 > 0);
			this.resultBadgeArr[1].cachedGameObject.SetActive(num2 == 2);
			this.resultBadgeArr[2].cachedGameObject.SetActive(num > 0);
			this.resultBadgeArr[3].cachedGameObject.SetActive(num == 2);
			break;
		}
		case 2:
			this.playerStatus = Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS.OBSERVE;
			for (int j = 0; j < this.resultBadgeArr.Length; j++)
			{
				this.resultBadgeArr[j].cachedGameObject.SetActive(false);
			}
			break;
		}
		// Result sprites and labels start 1000 units off each side so the slide-in tweens can
		// bring them in.
		Vector3 localPosition = this.resultSprite1.cachedTransform.localPosition;
		localPosition.x = -1000f;
		this.resultSprite1.cachedTransform.localPosition = localPosition;
		localPosition = this.resultSprite2.cachedTransform.localPosition;
		localPosition.x = 1000f;
		this.resultSprite2.cachedTransform.localPosition = localPosition;
		localPosition = this.resultLabelsContainer1.cachedTransform.localPosition;
		localPosition.x = -1000f;
		this.resultLabelsContainer1.cachedTransform.localPosition = localPosition;
		localPosition = this.resultLabelsContainer2.cachedTransform.localPosition;
		localPosition.x = 1000f;
		this.resultLabelsContainer2.cachedTransform.localPosition = localPosition;
	}

	/// <summary>
	/// Releases the attackers' team positions (0) and ends the game flow through PlayGameManager.
	/// </summary>
	private void onClickResultOKButton()
	{
		for (int i = 0; i < this.squadCellList1.Count; i++)
		{
			if (this.squadCellList1[i].ability != null)
			{
				this.squadCellList1[i].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
			}
		}
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}

	/// <summary>
	/// In PLAYER mode the badge animation runs first and then the result slides in; in OBSERVE
	/// mode, where the badges are hidden, the slide starts at once.
	/// </summary>
	private void startResultAnimation()
	{
		switch (this.playerStatus)
		{
		case Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER:
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("time", 0.2f);
			hashtable.Add("onupdatetarget", this.cachedGameObject);
			hashtable.Add("onupdate", "resultBadgeAnimationUpdate1");
			hashtable.Add("from", 0f);
			hashtable.Add("to", 1f);
			hashtable.Add("oncompletetarget", this.cachedGameObject);
			hashtable.Add("oncomplete", "resultBadgeAnimationComplete");
			iTween.ValueTo(this.cachedGameObject, hashtable);
			break;
		}
		case Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS.OBSERVE:
			this.startResultSpriteAnimation();
			break;
		}
	}

	/// <summary>
	/// Animates the badge that setResult added: it grows from 1x to 6x while fading from opaque to
	/// clear. Example: a loss with myBadgeCount 1 gives num 2, so resultBadgeArr[1] is animated; a
	/// win with vsBadgeCount 0 gives num2 1, so resultBadgeArr[2] is.
	/// </summary>
	private void resultBadgeAnimationUpdate1(float value)
	{
		int num = this.myBadgeCount + 1;
		int num2 = this.vsBadgeCount + 1;
		UISprite uisprite = (!this._isWin) ? ((num != 2) ? this.resultBadgeArr[0] : this.resultBadgeArr[1]) : ((num2 != 2) ? this.resultBadgeArr[2] : this.resultBadgeArr[3]);
		uisprite.alpha = 1f - value;
		uisprite.cachedTransform.localScale = new Vector3(1f + 5f * value, 1f + 5f * value, 1f);
	}

	private void resultBadgeAnimationUpdate2(float value)
	{
		this.resultBadgeArr[1].alpha = value;
		this.resultBadgeArr[1].cachedTransform.localScale = new Vector3(6f - 5f * value, 6f - 5f * value, 1f);
	}

	private void resultBadgeAnimationComplete()
	{
		this.startResultSpriteAnimation();
	}

	/// <summary>
	/// Starts two tweens at once with different delays: the sprites slide in after 0.2 seconds and
	/// the labels after 0.4 seconds, 0.3 seconds each. The OK fade is chained only from the label
	/// tween.
	/// </summary>
	private void startResultSpriteAnimation()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.3f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "resultSpriteAnimationUpdate");
		hashtable.Add("delay", 0.2f);
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "resultSpriteAnimationComplete");
		iTween.ValueTo(this.cachedGameObject, hashtable);
		hashtable = new Hashtable();
		hashtable.Add("time", 0.3f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "resultLabelsAnimationUpdate");
		hashtable.Add("delay", 0.4f);
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "resultLabelsAnimationComplete");
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}

	private void resultSpriteAnimationUpdate(float value)
	{
		Vector3 localPosition = this.resultSprite1.cachedTransform.localPosition;
		// Sprites move from x -1000 to -346 and from x 1000 to 346.
		localPosition.x = -1000f + 654f * value;
		this.resultSprite1.cachedTransform.localPosition = localPosition;
		localPosition = this.resultSprite2.cachedTransform.localPosition;
		localPosition.x = 1000f - 654f * value;
		this.resultSprite2.cachedTransform.localPosition = localPosition;
	}

	private void resultLabelsAnimationUpdate(float value)
	{
		Vector3 localPosition = this.resultLabelsContainer1.cachedTransform.localPosition;
		// The two label groups end at different distances from the centre: -300 on the left and
		// 400 on the right.
		localPosition.x = -1000f + 700f * value;
		this.resultLabelsContainer1.cachedTransform.localPosition = localPosition;
		localPosition = this.resultLabelsContainer2.cachedTransform.localPosition;
		localPosition.x = 1000f - 600f * value;
		this.resultLabelsContainer2.cachedTransform.localPosition = localPosition;
	}

	/// <summary>
	/// Fades in the OK button over 0.5 seconds after a 0.2 second delay.
	/// </summary>
	private void resultLabelsAnimationComplete()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "resultOKAnimationUpdate");
		hashtable.Add("delay", 0.2f);
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "resultOKAnimationComplete");
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}

	private void resultOKAnimationUpdate(float value)
	{
		this.resultOkButton.BtnSprite.alpha = value;
	}

	private void resultOKAnimationComplete()
	{
		this.resultOkButton.isEnabled = true;
	}

	/// <summary>
	/// Must run before the popup is shown in ready mode. ShowProcess reads vsUser.No, and setUIData
	/// reads the emblem array and badge counts.
	/// </summary>
	public void setData(User user, int[] emblem, int vsBadge, int myBadge, string vsGuildName)
	{
		this.vsUser = user;
		this.vsGuildEmablem = emblem;
		this.vsBadgeCount = vsBadge;
		this.myBadgeCount = myBadge;
		this.vsGuildName = vsGuildName;
	}

	/// <summary>
	/// Current bag sort tab, set from tabList on each tab click.
	/// </summary>
	private Popup_GuildGreatBattleReady.ENUM_TAB_TYPE tabType;

	private TabList tabList;

	[SerializeField]
	private GuildEmblem guildEmblem1;

	[SerializeField]
	private GuildEmblem guildEmblem2;

	[SerializeField]
	private UILabel guildClassLabel1;

	[SerializeField]
	private UILabel guildClassLabel2;

	[SerializeField]
	private UILabel userNameLabel1;

	[SerializeField]
	private UILabel userNameLabel2;

	[SerializeField]
	private UILabel userLevelLabel1;

	[SerializeField]
	private UILabel userLevelLabel2;

	[SerializeField]
	private UISprite userChowallSprite1;

	[SerializeField]
	private UISprite userChowallSprite2;

	[SerializeField]
	private UILabel battlePowerTitleLabel1;

	[SerializeField]
	private UILabel battlePowerTitleLabel2;

	[SerializeField]
	private UILabel battlePowerLabel1;

	[SerializeField]
	private UILabel battlePowerLabel2;

	/// <summary>
	/// Left-hand badge pair for the player's count: index 0 for one or more, index 1 for two.
	/// </summary>
	[SerializeField]
	private UISprite[] badges1;

	/// <summary>
	/// Right-hand badge pair for the opponent's count, with the same meaning as badges1.
	/// </summary>
	[SerializeField]
	private UISprite[] badges2;

	[SerializeField]
	private UIGrid squadGrid1;

	[SerializeField]
	private UIGrid squadGrid2;

	[SerializeField]
	private UIButton squadButton;

	[SerializeField]
	private UIButton startBattleButton;

	[SerializeField]
	private UIButton preSquadButton;

	[SerializeField]
	private UIButton autoSquadButton;

	[SerializeField]
	private UILabel remainReadyTimeLabel;

	[SerializeField]
	private UIWidget myBagWidget;

	[SerializeField]
	private UIButton tabButton1;

	[SerializeField]
	private UIButton tabButton2;

	[SerializeField]
	private UltimateScroll myBagCreatureScroll;

	[SerializeField]
	private UILabel creatureCountLabel;

	[SerializeField]
	private UIButton backButton;

	[SerializeField]
	private UIPanel resultContainer;

	[SerializeField]
	private UIWidget resultLabelsContainer1;

	[SerializeField]
	private UIWidget resultLabelsContainer2;

	[SerializeField]
	private UISprite resultSprite1;

	[SerializeField]
	private UISprite resultSprite2;

	[SerializeField]
	private UILabel resultGuildPointLabel1;

	[SerializeField]
	private UILabel resultGuildPointLabel2;

	[SerializeField]
	private UILabel resultGuildCoinLabel1;

	[SerializeField]
	private UILabel resultGuildCoinLabel2;

	[SerializeField]
	private UILabel resultRewardLabel1;

	[SerializeField]
	private UILabel resultRewardLabel2;

	/// <summary>
	/// Four result badges: indices 0 and 1 for the player and 2 and 3 for the opponent.
	/// </summary>
	[SerializeField]
	private UISprite[] resultBadgeArr;

	[SerializeField]
	private UIButton resultOkButton;

	/// <summary>
	/// Attacker slots; index j is slot number j + 1 after the reversal in onInit.
	/// </summary>
	private List<Cell_GuildGreatBattleSquad> squadCellList1;

	/// <summary>
	/// Defender display slots filled from the opponent's defender team.
	/// </summary>
	private List<Cell_GuildGreatBattleSquad> squadCellList2;

	private List<Cell_CreatureInfo> creatureInfoCellList;

	/// <summary>
	/// Same list object as the player's bag creature list, so sorting it reorders the bag.
	/// </summary>
	private List<Ability> myBagAbilityList;

	/// <summary>
	/// The chosen attackers. Capped at the number of attacker slots (five), and no two share a
	/// CharNo when added by tapping or by the auto button.
	/// </summary>
	private List<Ability> squadAbilityList;

	private User vsUser;

	private string vsGuildName;

	private int[] vsGuildEmablem;

	private int vsBadgeCount;

	private int myBadgeCount;

	private bool _isResultView;

	private bool _isWin;

	/// <summary>
	/// Server deadline for choosing a squad, parsed in ShowProcess.
	/// </summary>
	private DateTime readyEndTime;

	/// <summary>
	/// Chooses the result animation path; reset to PLAYER when the popup is reused.
	/// </summary>
	private Popup_GuildGreatBattleReady.ENUM_GUILDGREATBATTLE_PLAYER_STATUS playerStatus;

	private enum ENUM_TAB_TYPE
	{
		RARITY,
		LEVEL
	}

	private enum ENUM_GUILDGREATBATTLE_PLAYER_STATUS
	{
		PLAYER,
		OBSERVE
	}
}
