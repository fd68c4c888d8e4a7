/*
 * A mailbox popup that lists the player's mails in a recycling scroll and sends receive requests
 * to the server. ShowProcess fetches the mail list first when the player's IsMailUpdate flag is
 * set; otherwise it shows the popup at once. After the slide-in, setMailList builds the cells on
 * first use, sorts the shared Player.MailList and refreshes every cell. Cells read mails by index
 * from that list, so sorting has to come before the cells are notified. Each receive response
 * shows the item-get popup and rebuilds the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_Mail : Popup_UpDownAnimation<Popup_Mail> {

	public UltimateScroll MailScroll;
	public UILabel MailNull;
	public UIButton AllRecieveBtn;

	public UILabel MailCountLabel;
	public UILabel MailNoticeLabel;

	List<Cell_Mail> MailCellList;

	Action<bool, bool, bool> ShowCallback;

	private int MaxMailCount = 0;

	static Popup_Mail() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Mail";
	}

	protected override void onInit() {
		base.onInit();

		EventDelegate AllReceive = new EventDelegate();
		AllReceive.Set(this, "onClickAllReceive");
		AllRecieveBtn.onClick.Add(AllReceive);
	}

	protected override void onStart() {
		base.onStart();

		// int.Parse throws if the stored MailMaxCount is not a whole number.
		MaxMailCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MailMaxCount"));
		MailNoticeLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MailNoticeMessage"), MaxMailCount).ToString();
		
		MailCountLabel.cachedGameObject.SetActive(false);
	}

	protected override void ShowProcess() {
		if(MonoSingleInstance<AccountManager>.Instance.Player.IsMailUpdate) {
			requestMailList();
		} else {
			ShowPopup();
		}
	}

	protected override void UIUpdate() {
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Mail"), 
			GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA } );
		setBackGround();

	}
	protected override void FinishMoveOn() {
		base.FinishMoveOn();
		HideUI();
		setMailList();
	}

	int getMailCount() {
		return MonoSingleInstance<AccountManager>.Instance.Player.MailList.Count;
	}

	void setMailCell(int CellIndex, int index) {
		MailCellList[CellIndex].UserMail = MonoSingleInstance<AccountManager>.Instance.Player.MailList[index];
	}

	void setMailList(bool IsReposition = true) {
		if(!MailScroll.IsInit) {
			GameObject prefabCell = Resources.Load("Prefabs/UI/Popup/Popup_Mail/Cell_Mail") as GameObject;
			// The scroll asks getMailCount for the total and calls setMailCell to bind a list
			// index to one of its reused cells.
			MailCellList = MailScroll.setUltimateScroll<Cell_Mail>(prefabCell, new UltimateScroll.OnListCount(getMailCount), new UltimateScroll.OnListNotification(setMailCell));
			for(int i = 0; i < MailCellList.Count; i++) {
				Cell_Mail cell = MailCellList[i];
			
				EventDelegate ClickReceive = new EventDelegate();
				ClickReceive.Set(this, "onClickReceive");
				// Each cell passes itself to onClickReceive, which reads the mail currently bound
				// to it.
				ClickReceive.parameters[0].value = cell;

				cell.setEvent(ClickReceive);
			}
		}
		SortMail();
		// A single receive passes false so that the scroll keeps its position.
		if(IsReposition)
			MailScroll.ResetPosition(0);

		MailScroll.CallNotiAllCell();
		MailNull.cachedGameObject.SetActive(getMailCount() == 0);

		MailCountLabel.cachedGameObject.SetActive(true);
		MailCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", getMailCount(), MaxMailCount).ToString();
	}

	//메일함 혹은 보상 수령 팝업 오픈시 요청
	void requestMailList() {
		Dictionary<string, string> param = new Dictionary<string, string>();

		// Falls back to 0 when no update time is stored.
		int viewTime = 0;
		string mailTime = SingleInstance<ClientDataManager>.Instance.getUserClientData("MailInfoUpdatedTime");
		if(!String.IsNullOrEmpty(mailTime)) {
			viewTime = int.Parse(mailTime);
		}

		param.Add("mail_info_time", viewTime.ToString());

		// Lists the mail numbers already held locally as a JSON array for the ignore_mail_tags
		// parameter.
		SimpleJSON.JSONArray ignoreTagList = new SimpleJSON.JSONArray();
		List<Mail> mailList = MonoSingleInstance<AccountManager>.Instance.Player.MailList;
		for(int i = 0; i < mailList.Count; i ++) {
			ignoreTagList.Add(new SimpleJSON.JSONData(mailList[i].MailNo));
		}

		param.Add("ignore_mail_tags", ignoreTagList.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_mail/mail_list.php", param, responseMailList, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	//메일함 팝업 오픈시 응답
	void responseMailList(SimpleJSON.JSONNode data) {
		// The response payload is not read here; the popup is shown once the request completes.
		ShowPopup();
	}

	//보상받기 버튼 클릭
	void onClickReceive(Cell_Mail cell) {
		// A request is sent only when the reward is not product-locked and the bag has room for
		// its amount. Otherwise nothing is sent.
		if(!cell.UserMail.MailItem.IsProductLock(true)){ 
			if(MonoSingleInstance<AccountManager>.Instance.CheckForBagForCommonObj(cell.UserMail.MailItem, cell.UserMail.MailItem.ObjectAmount)) {
				Dictionary<string, string> param = new Dictionary<string, string>();

				SimpleJSON.JSONArray mailTag = new SimpleJSON.JSONArray();
				mailTag.Add(new SimpleJSON.JSONData(cell.UserMail.MailNo));

				param.Add("mail_tag", mailTag.ToString());
		
				SingleInstance<NetworkManager>.Instance.requestApi("game_mail/mail_receive.php", param, responseReceive, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
			}
		}
	}

	//모두 수령 버튼 클릭
	void onClickAllReceive() {
		List<Mail> mailList = MonoSingleInstance<AccountManager>.Instance.Player.MailList;
		if(mailList.Count == 0)
			return;

		Dictionary<string, string> param = new Dictionary<string, string>();

		SimpleJSON.JSONArray mailTagList = new SimpleJSON.JSONArray();
		for(int i = 0; i < mailList.Count; i++) {
			Item tmpItem = mailList[i].MailItem as Item;
			// Receive-all collects only Item mails whose ItemType is GOLD, and leaves every other
			// mail in the box.
			if(tmpItem != null && tmpItem.ItemType == Item.ENUM_ITEM_TYPE.GOLD) {
				mailTagList.Add(new SimpleJSON.JSONData(mailList[i].MailNo));	
			}
		}

		if(mailTagList.Count == 0) {
			// 수령 할 수 있는 목록이 없습니다.
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MailAllRecieveError"));
			return ;
		}

		param.Add("mail_tag", mailTagList.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_mail/mail_receive.php", param, responseAllReceive, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}
	//보상 수령
	void responseReceive(SimpleJSON.JSONNode data) {
		// Single receives show the item-get popup with no notice, while receive-all passes a
		// notice string.
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow(null);
		setMailList(false);
	}

	//모두 수령
	void responseAllReceive(SimpleJSON.JSONNode data) {
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow(SingleInstance<StringManager>.Instance.getString("MailAllRecieveMessage"));
		setMailList();
	}

	void SortMail() {
		MonoSingleInstance<AccountManager>.Instance.Player.MailList.Sort(delegate(Mail x, Mail y) {
			bool isXLock = x.MailItem.IsProductLock(false);
			bool isYLock = y.MailItem.IsProductLock(false);

			// Two unlocked mails sort by descending MailNo. Otherwise unlocked comes before
			// locked, because false compares below true. For example, unlocked 5 and 9 with locked
			// 7 give 9, 5, 7. Two locked mails compare equal, and List.Sort is unstable, so their
			// order is not fixed.
			if(!isXLock && !isYLock) {
				return y.MailNo.CompareTo(x.MailNo);
			}
			return isXLock.CompareTo(isYLock);
		});
	}
}
