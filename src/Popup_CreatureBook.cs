/*
 * Shows one creature's illustration, name, type, attribute, grade stars and skills, and optionally
 * whether the player owns that creature. setPopup stores an optional page list and the collect
 * flag, then UpdateCreature redraws everything. The left and right buttons call onClickPage with
 * -1 or 1 to step through the list, wrapping at both ends. Star sprites and the five skill cells
 * are created once in onInit and only toggled and refilled for each creature.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 크리처 도감 정보 (일러스트, 등급, 타입, 스킬). 목록이 있으면 좌우로 넘겨 본다.
/// </summary>
public class Popup_CreatureBook : PopupInstance<Popup_CreatureBook>
{
	public UISprite IllustSprite;
	public UILabel NameLabel;
	public UISprite TypeSprite;
	public UISprite AttributeSprite;
	public UIGrid GradeGrid;
	public UIGrid SkillGrid;
	public UILabel CollectLabel;
	public UIButton LeftPageBtn;
	public UIButton RightPageBtn;
	public UIButton CloseButton;

	/// <summary>
	/// The order matters: index 0 is the skill, 1 the action, and 2–4 passives 0–2;
	/// UpdateCreature's visibility rule depends on these positions.
	/// </summary>
	static readonly Skill.ENUM_SKILL_TYPE[] SkillTypes = {
		Skill.ENUM_SKILL_TYPE.SKILL, Skill.ENUM_SKILL_TYPE.ACTION, Skill.ENUM_SKILL_TYPE.PASSIVE,
		Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2 };

	List<UISprite> GradeStars;
	List<Cell_SkillIconDetail> SkillCells;
	List<Ability> PageList;
	Ability UserCreature;
	/// <summary>
	/// Copied from setPopup and kept while paging, so every page uses the same ownership setting.
	/// </summary>
	bool IsViewCollect;

	static Popup_CreatureBook()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureBook/Popup_CreatureBook";
	}

	protected override void onInit()
	{
		base.onInit();
		GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, 1f);

		SkillCells = new List<Cell_SkillIconDetail>();
		GameObject SkillPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_SkillIconDetail") as GameObject;
		for (int i = 0; i < SkillTypes.Length; i++)
			SkillCells.Add(NGUITools.AddChild(SkillGrid.cachedGameObject, SkillPrefab).GetComponent<Cell_SkillIconDetail>());

		EventDelegate OnClickLeft = new EventDelegate(this, "onClickPage");
		OnClickLeft.parameters[0].value = -1;
		LeftPageBtn.onClick.Add(OnClickLeft);

		EventDelegate OnClickRight = new EventDelegate(this, "onClickPage");
		OnClickRight.parameters[0].value = 1;
		RightPageBtn.onClick.Add(OnClickRight);

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}

	/// <summary>
	/// Creature를 보여준다. List가 있으면 그 안에서 넘겨 볼 수 있고, IsCollect면 보유 여부를 보여준다.
	/// </summary>
	public void setPopup(Ability Creature, List<Ability> List = null, bool IsCollect = true)
	{
		PageList = List;
		IsViewCollect = IsCollect;
		UpdateCreature(Creature);
	}

	void UpdateCreature(Ability Creature)
	{
		UserCreature = Creature;
		// A null creature leaves the previous drawing on screen.
		if (UserCreature == null)
			return;

		SingleInstance<GameManager>.Instance.setIllustImage(IllustSprite, UserCreature);
		NameLabel.text = UserCreature.mInfo.CharName;
		TypeSprite.spriteName = Ability.getTypeSpriteName(UserCreature);
		AttributeSprite.spriteName = Ability.getAttributeSpriteName(UserCreature);

		for (int i = 0; i < GradeStars.Count; i++)
		{
			// Star i is shown when rarity is above i, so rarity 3 shows stars 0–2.
			GradeStars[i].cachedGameObject.SetActive(UserCreature.CharRarity > i);
			SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserCreature.CharRarity, UserCreature.IsBeyondGrade(i));
		}
		GradeGrid.Reposition();

		for (int i = 0; i < SkillCells.Count; i++)
		{
			// 크리처에게 있는 스킬만 보여 준다 (스킬, 액션, 패시브 0~2)
			bool IsHave = i == 0 || (i == 1 ? UserCreature.mSlideList.Count > 0 : UserCreature.mPassiveList.Count > i - 2);
			SkillCells[i].cachedGameObject.SetActive(IsHave);
			if (IsHave)
				SkillCells[i].setUserCreatureSkill(UserCreature, SkillTypes[i], false, true);
		}
		SkillGrid.Reposition();

		CollectLabel.cachedGameObject.SetActive(IsViewCollect);
		if (IsViewCollect)
		{
			int CharNo = UserCreature.mInfo.CharNo;
			// Ownership is matched by CharNo, so any owned copy of the same character counts.
			bool IsHave = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Exists(target => target.mInfo.CharNo == CharNo);
			CollectLabel.text = SingleInstance<StringManager>.Instance.getString(IsHave ? "CreatureBookHave" : "CreatureBookNotHave");
		}

		// Paging needs more than one entry and the current creature present in the list; otherwise
		// both buttons are hidden.
		bool IsPage = PageList != null && PageList.Count > 1 && PageList.Contains(UserCreature);
		LeftPageBtn.cachedGameObject.SetActive(IsPage);
		RightPageBtn.cachedGameObject.SetActive(IsPage);
	}

	void onClickPage(int Value)
	{
		if (PageList == null || PageList.Count == 0)
			return;
		int Index = PageList.IndexOf(UserCreature);
		// Adding Count keeps the index non-negative: with 4 entries at index 0, -1 gives (0 - 1 +
		// 4) % 4 = 3, the last entry.
		Index = (Index + Value + PageList.Count) % PageList.Count;
		UpdateCreature(PageList[Index]);
	}
}
