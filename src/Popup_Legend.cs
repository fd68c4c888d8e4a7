/*
 * A two-tab popup. One tab pages through legend tiers built from client data, and the other shows
 * the player's beyond-level progress. UIUpdate always opens the Legend tab. onClickTab asks the
 * TabList which index was chosen and toggles the matching panel. UpdateLegendView fills the charge
 * labels and selects a starting tier. After that, the arrow buttons move SelectedIndex and
 * UpdateView redraws the page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_Legend : PopupInstance<Popup_Legend> {

	public UILabel TitleLabel;
	public UIButton LeftPageBtn;
	public UIButton RightPageBtn;
	public UILabel CommentLabel;
	public UILabel NowLegenLabel;
	public UILabel NextLegenLabel;
	public UILabel ChargeCountLabel;
	public UILabel CashCountLabel;
	public UISprite ChargeProgressSprite;
	public GameObject NextObj;

	public GameObject LegendObj;
	public GameObject BeyondObj;

	public UIButton LegendTab;
	public UIButton BeyondTab;
	public GameObject IsBeyondObj;
	public GameObject BeyondLevelObj;
	public UILabel BeyondLevelLabel;
	public UISprite BeyondExpSprite;
	public UILabel BeyondPointLabel;

	TabList Tabs;
	private List<Legend> LegendList;

	/// <summary>
	/// This is an index into LegendList for the page on screen. onClickPage keeps it between 0 and
	/// Count - 1.
	/// </summary>
	private int SelectedIndex = 0;

	static Popup_Legend() {
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Legend/Popup_Legend";
	}

	protected override void onInit() {
		base.onInit();

		Tabs = new TabList();

		LegendList = new List<Legend>();
		List<Legend.LegendData> legendList = SingleInstance<ClientDataManager>.Instance.getLegendData();
		for(int i = 0 ; i < legendList.Count; i++) {
			LegendList.Add(new Legend(legendList[i]));
		}
        
		EventDelegate OnClickLeft = new EventDelegate();
		OnClickLeft.Set(this, "onClickPage");
		// The clicked button is passed to onClickPage, so one handler serves both arrows by
		// comparing against LeftPageBtn.
		OnClickLeft.parameters[0].value = LeftPageBtn;
		LeftPageBtn.onClick.Add(OnClickLeft);

		EventDelegate OnClickRight = new EventDelegate();
		OnClickRight.Set(this, "onClickPage");
		OnClickRight.parameters[0].value = RightPageBtn;
		RightPageBtn.onClick.Add(OnClickRight);

		EventDelegate OnClickLegendTab = new EventDelegate();
		OnClickLegendTab.Set(this, "onClickTab");
		OnClickLegendTab.parameters[0].value = LegendTab;
		LegendTab.onClick.Add(OnClickLegendTab);

		EventDelegate OnClickBeyondTab = new EventDelegate();
		OnClickBeyondTab.Set(this, "onClickTab");
		OnClickBeyondTab.parameters[0].value = BeyondTab;
		BeyondTab.onClick.Add(OnClickBeyondTab);

		Tabs.AddTab(LegendTab);
		Tabs.AddTab(BeyondTab);
	}

	protected override void onStart () {
		base.onStart ();

		PopupPos = new Vector3(0, -33f, 0);
	}

	protected override void UIUpdate() {
		base.UIUpdate();
		onClickTab(LegendTab);
	}

	void onClickTab(UIButton button) {
		int index = Tabs.onClickEvent(button);

		switch(index) {
		case 0:
			LegendObj.SetActive(true);
			BeyondObj.SetActive(false);
			UpdateLegendView();
			break;
		case 1:
			LegendObj.SetActive(false);
			BeyondObj.SetActive(true);
			UpdateBeyondView();
			break;
		}
	}

	void UpdateLegendView() {
		// Player.Legend picks the tier shown as the next target. Past the end, the last tier is
		// used; for example, with 5 tiers a Legend of 7 gives index 4.
		Legend legend = MonoSingleInstance<AccountManager>.Instance.Player.Legend < LegendList.Count ? LegendList[MonoSingleInstance<AccountManager>.Instance.Player.Legend] : LegendList[LegendList.Count - 1];
		NowLegenLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("LegendRarity"), MonoSingleInstance<AccountManager>.Instance.Player.Legend).ToString();
		NextLegenLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("LegendRarity"), legend.LegendNo).ToString();
		ChargeCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", MonoSingleInstance<AccountManager>.Instance.Player.ChargeCash, legend.LegendLimitCash).ToString();
		// The remaining cash is floored at zero. A limit of 100 with 130 charged shows 0.
		CashCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", Mathf.Max(0, legend.LegendLimitCash - MonoSingleInstance<AccountManager>.Instance.Player.ChargeCash)).ToString();
		// The fill is charged cash over the tier limit. For example, 30 of 100 gives 0.3.
		ChargeProgressSprite.fillAmount = (float)MonoSingleInstance<AccountManager>.Instance.Player.ChargeCash / (float)legend.LegendLimitCash;

		// Paging then starts from the tier chosen above.
		SelectedIndex = LegendList.IndexOf(legend);
		UpdateView();
	}

	void UpdateBeyondView() {
		TitleLabel.text = SingleInstance<StringManager>.Instance.getString("UserBeyond");
		// The beyond level, experience bar and points are filled in only when the player's level
		// qualifies.
		bool isBeyond = User.IsBeyondLevel(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value);
		IsBeyondObj.SetActive(isBeyond);
		if(isBeyond) {
			BeyondLevelLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.BeyondLevel.ToString();
			NGUIManager.WidgetsSort(BeyondLevelObj, 3f, UIWidget.Pivot.Left);
			BeyondExpSprite.fillAmount = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp;
			BeyondPointLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("UserBeyondPoint") ,MonoSingleInstance<AccountManager>.Instance.Player.ChowallPoint.Value).ToString();
		}
	}
	void onClickPage(UIButton button) {
		if(button == LeftPageBtn) {
			// Any button other than the left arrow steps forward.
			SelectedIndex = Mathf.Max(0, SelectedIndex - 1);
		} else {
			SelectedIndex = Mathf.Min(LegendList.Count - 1, SelectedIndex + 1);
		}

		UpdateView();
	}

	void UpdateView() {
		Legend legend = LegendList[SelectedIndex];

		// Each arrow is hidden at its own end of the list.
		RightPageBtn.cachedGameObject.SetActive(SelectedIndex != LegendList.Count - 1);
		LeftPageBtn.cachedGameObject.SetActive(SelectedIndex != 0);
		// The next-tier panel is hidden once Player.Legend reaches the tier count.
		NextObj.SetActive(MonoSingleInstance<AccountManager>.Instance.Player.Legend < LegendList.Count);
		CommentLabel.text = legend.LegendComment;
		TitleLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("LegendTitle") ,legend.LegendNo).ToString();
	}
}
