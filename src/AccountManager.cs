/*
 * Keeps the signed-in user, a visited user, quest lists grouped by type and per-currency shortage
 * guides, and sends login, visit, shop and payment requests through NetworkManager. initDB builds
 * the quest groups and guides, which stay empty until it runs. Login saves the key and platform,
 * and its response stores a guest key and routes to nickname setup or the game. Real-money
 * payments chain a start API, the store purchase and a complete API, and banner popups chain
 * through exitCallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 로그인한 유저(Player)와 방문한 유저(VisitPlayer), 구매/결제, 퀘스트 목록을 관리
/// 모든 API 응답의 최상위 유저 정보는 rewardJson 으로 Player 에 반영된다.
/// </summary>
public class AccountManager : MonoSingleInstance<AccountManager>
{
	/// <summary>
	/// 재화 부족시 보여줄 안내
	/// </summary>
	public class ResourceLeakData
	{
		public string Message;
		public Popup_Guide.GuideBtnData[] BtnData;

		/// <summary>
		/// Because btnData is params, callers may pass any number of buttons, including none, which
		/// leaves BtnData as an empty array.
		/// </summary>
		public ResourceLeakData(string message, params Popup_Guide.GuideBtnData[] btnData)
		{
			Message = message;
			BtnData = btnData;
		}
	}

	/// <summary>
	/// Created on demand by the Player getter and replaced by initDB; UserNo and UserToken read
	/// this field directly, so they never create it.
	/// </summary>
	private User _Player;
	private User _VisitPlayer;
	private List<Quest> _QuestAllList = new List<Quest>();
	/// <summary>
	/// Holds the same Quest objects as _QuestAllList, grouped by QuestType in initDB and kept in
	/// list order within each group.
	/// </summary>
	private Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>> _QuestList = new Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>>();
	/// <summary>
	/// initDB registers only MEDAL here, so checkForResource falls back to a plain message for
	/// every other type.
	/// </summary>
	private Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData> _ResourceLeakCallback = new Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData>();

	private string LoginUserKey;
	private GameManager.ENUM_LOGIN_PLATFORM LoginPlatform;

	#region property
	public User Player
	{
		get
		{
			if (_Player == null)
				_Player = new User();
			return _Player;
		}
	}

	public User VisitPlayer
	{
		get { return _VisitPlayer; }
	}

	public int UserNo
	{
		get { return _Player == null ? 0 : _Player.No; }
	}

	public string UserToken
	{
		get { return _Player == null ? string.Empty : _Player.Token; }
	}

	public List<Quest> QuestAllList
	{
		get { return _QuestAllList; }
	}

	public Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>> QuestList
	{
		get { return _QuestList; }
	}

	public Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData> ResourceLeakCallback
	{
		get { return _ResourceLeakCallback; }
	}
	#endregion

	/// <summary>
	/// 유저 데이터 초기화 (로그인 전)
	/// </summary>
	public void initDB()
	{
		_Player = new User();
		_VisitPlayer = null;

		// Copies the list but not the Quest objects, so both managers share each quest.
		_QuestAllList = new List<Quest>(SingleInstance<ClientDataManager>.Instance.QuestList);
		_QuestList = new Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>>();
		for (int i = 0; i < _QuestAllList.Count; i++)
		{
			Quest quest = _QuestAllList[i];
			// A group is created the first time a type is seen, so a type with no quests gets no
			// key at all.
			if (!_QuestList.ContainsKey(quest.QuestType))
				_QuestList.Add(quest.QuestType, new List<Quest>());
			_QuestList[quest.QuestType].Add(quest);
		}

		_ResourceLeakCallback = new Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData>();
		_ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.MEDAL, new ResourceLeakData(
			SingleInstance<StringManager>.Instance.getString("MessageMedalLeak"),
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("Friend"), () => PopupInstance<Popup_Friend>.Show())));
	}

	#region 로그인
	/// <summary>
	/// 로그인 요청. 응답의 유저 정보는 rewardJson 으로 Player 에 들어간다
	/// </summary>
	public void RequestLogin(string UserKey, GameManager.ENUM_LOGIN_PLATFORM LoginType, UILabel ProgressLabel)
	{
		LoginUserKey = UserKey ?? string.Empty;
		LoginPlatform = LoginType;

		if (ProgressLabel != null)
			ProgressLabel.text = SingleInstance<StringManager>.Instance.getString("IntroLoginMessage");

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("user_key", LoginUserKey);
		param.Add("user_type", ((int)LoginType).ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_login.php", param, ResponseLogin, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, false);
	}

	private void ResponseLogin(JSONNode data)
	{
		// Any error key stops here with a data error message: the guest key is not saved and no
		// scene changes.
		if (data["error"] != null)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageDataError"));
			return;
		}

		// 게스트는 서버가 준 키를 저장해 두고 다음에 로그인한다
		if (LoginPlatform == GameManager.ENUM_LOGIN_PLATFORM.GUEST)
		{
			// Prefers the key the server returns and falls back to the one sent; an empty result
			// is not saved.
			string guestKey = data["user_key"] != null ? data["user_key"].Value : LoginUserKey;
			if (!string.IsNullOrEmpty(guestKey))
				SingleInstance<ClientDataManager>.Instance.setUserClientData("GUEST_KEY", guestKey);
		}

		// An empty nickname opens the nickname popup instead of entering the game through
		// Scene.LogIn.
		if (string.IsNullOrEmpty(Player.NickName))
			PopupInstance<Popup_UserNickName>.Show();
		else
			Scene.LogIn();
	}
	#endregion

	/// <summary>
	/// API 응답의 유저 정보(최상위 키)를 Player 에 반영
	/// </summary>
	public void rewardJson(JSONNode data)
	{
		if (data == null)
			return;
		Player.setJsonData(data);
	}

	/// <summary>
	/// 친구 로비 방문
	/// </summary>
	public void Visit(int TargetUserNo)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("target_user_no", TargetUserNo.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_visit.php", param, ResponseVisit);
	}

	private void ResponseVisit(JSONNode data)
	{
		JSONNode visitJson = data["visit_user"];
		// Without visit_user, the previous visit user stays and the scene is not switched.
		if (visitJson == null)
			return;
		// A fresh User is made per visit, so nothing from an earlier visit carries over before
		// setJsonData.
		_VisitPlayer = new User();
		_VisitPlayer.setJsonData(visitJson);
		Scene.ShowScene("FriendLobbyScene", true);
	}

	#region 재화, 가방
	/// <summary>
	/// 재화가 충분한지. 모자라면 안내를 보여 준다
	/// </summary>
	public bool checkForResource(Item.ENUM_ITEM_BUY_TYPE Type, float Price, bool IsShowMessage = true)
	{
		// Equal counts as enough: with 300 gold and Price 300 this returns true, and with 250 it
		// returns false.
		if (Player.getResourceValue(Type) >= Price)
			return true;

		if (IsShowMessage)
		{
			ResourceLeakData leak;
			// A type registered in ResourceLeakCallback gets the guide popup with its buttons, and
			// other types get a message chosen by type. With IsShowMessage false, nothing is shown
			// and false is simply returned.
			if (ResourceLeakCallback.TryGetValue(Type, out leak))
			{
				PopupInstance<Popup_Guide>.Show().setMessage(leak.Message, leak.BtnData);
			}
			else
			{
				string key;
				switch (Type)
				{
					case Item.ENUM_ITEM_BUY_TYPE.GOLD: key = "MessageGoldLeak"; break;
					case Item.ENUM_ITEM_BUY_TYPE.CASH: key = "MessageCashLeak"; break;
					case Item.ENUM_ITEM_BUY_TYPE.MEDAL: key = "MessageMedalLeak"; break;
					case Item.ENUM_ITEM_BUY_TYPE.STAMINA: key = "MessageStaminaLeak"; break;
					default: key = "MessageItemLeak"; break;
				}
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString(key));
			}
		}
		return false;
	}

	/// <summary>
	/// 받을 오브젝트(Count 개)가 들어갈 가방 자리가 있는지. 없으면 가방 가득 팝업
	/// </summary>
	public bool CheckForBagForCommonObj(CommonObj Obj, int Count)
	{
		if (Obj == null)
			return true;

		bool IsCreature = Obj.Type == CommonObj.ENUM_COMMON_TYPE.CREATURE;
		bool IsEquip = false;
		Item item = Obj as Item;
		if (item != null)
		{
			// A pull item counts as a creature when its summon type is CREATURE and as equipment
			// otherwise. Other items are classed by ItemType, and a non-item counts only if its
			// common type is CREATURE.
			Item_Pull pull = item as Item_Pull;
			if (pull != null)
			{
				IsCreature = pull.SummonType == Item_Pull.ENUM_SUMMON_TYPE.CREATURE;
				IsEquip = !IsCreature;
			}
			else
			{
				IsCreature = item.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_PULL || item.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON;
				IsEquip = item.ItemType == Item.ENUM_ITEM_TYPE.EQUIP || item.ItemType == Item.ENUM_ITEM_TYPE.EQUIP_PULL;
			}
		}

		UserBag bag = Player.Bag;
		// For example, 48 creatures, CreatureMax 50 and Count 3 give 51 > 50, so the full popup
		// shows; Count 2 gives exactly 50 and passes.
		if (IsCreature && bag.CreatureList.Count + Count > bag.CreatureMax)
		{
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE, null);
			return false;
		}
		if (IsEquip && bag.EquipAllList.Count + Count > bag.EquipMax)
		{
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP, null);
			return false;
		}
		return true;
	}
	#endregion

	#region 구매
	/// <summary>
	/// 게임 재화로 상품 구매 (소환 포함)
	/// </summary>
	public void BuyItem(ProductInterface Product, int Count, Dictionary<string, string> AddParam, Action<JSONNode> Callback, bool IsUseTicket = false, bool IsUpdateAlarm = true)
	{
		// Ticket or free products skip the resource check. Otherwise the total is unit price times
		// Count, so a price of 100 with Count 3 checks for 300.
		if (!IsUseTicket && !Product.ProductIsBuyFree
			&& !checkForResource(Product.ProductBuyType, Product.ProductBuyPrice * Count, true))
			return;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("item_no", Product.ProductTag(ENUM_PRODUCT_ACTION_TYPE.BUY).ToString());
		param.Add("item_type", Product.ProductTypeString);
		param.Add("buy_count", Count.ToString());
		param.Add("shop_no", Product.ShopNo.ToString());
		param.Add("is_ticket", IsUseTicket ? "1" : "0");
		if (AddParam != null)
		{
			foreach (KeyValuePair<string, string> pair in AddParam)
				param[pair.Key] = pair.Value;
		}

		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_buy_shop.php", param, Callback, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, IsUpdateAlarm);
	}

	/// <summary>
	/// 상점 상품 구매 : 게임 재화 상품은 BuyItem, 현금 결제 상품은 스토어 결제
	/// </summary>
	public void PurchaseItem(Item Product, Action<JSONNode> Callback)
	{
		if (Product.ProductBuyType != Item.ENUM_ITEM_BUY_TYPE.MONEY)
		{
			BuyItem(Product, 1, null, Callback);
			return;
		}
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("item_no", Product.ItemNo.ToString());
		PurchaseItem("game_payment/payment_start.php", "game_payment/payment_complete.php", param,
			SingleInstance<ClientDataManager>.Instance.getPaymentKey(Product.ProductPayKey), Callback);
	}

	/// <summary>
	/// 결제 : StartApi 로 결제 번호를 받고, 스토어 결제가 끝나면 영수증을 CompleteApi 로 보낸다
	/// </summary>
	public void PurchaseItem(string StartApi, string CompleteApi, Dictionary<string, string> PostData, string PayKey, Action<JSONNode> Callback)
	{
		// Copies PostData, so the caller's dictionary is not changed, and a null PostData is
		// treated as empty.
		Dictionary<string, string> startParam = new Dictionary<string, string>(PostData ?? new Dictionary<string, string>());
		startParam["pay_key"] = PayKey;

		SingleInstance<NetworkManager>.Instance.requestApi(StartApi, startParam, (JSONNode startData) =>
		{
			// An error from the start API ends the flow with a payment failure message before the
			// store is opened.
			if (startData["error"] != null)
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PaymentFail"));
				return;
			}

			string payload = startData["payload"] != null ? startData["payload"].Value : string.Empty;
			// PlatformEvent(true) before the store call is paired with PlatformEvent(false) as
			// soon as the store answers, whether or not the purchase succeeded.
			MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(true, null);
			PLServiceManager.StoreInstance.purchaseItem(PayKey, payload, (bool IsSuccess, OnePF.Purchase purchase) =>
			{
				MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);
				if (!IsSuccess || purchase == null)
				{
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PaymentFail"));
					return;
				}

				// A second copy of PostData, which adds the server payload and the store receipt
				// and signature for the complete API.
				Dictionary<string, string> completeParam = new Dictionary<string, string>(PostData ?? new Dictionary<string, string>());
				completeParam["pay_key"] = PayKey;
				completeParam["payload"] = payload;
				completeParam["receipt"] = purchase.OriginalJson;
				completeParam["signature"] = purchase.Signature;

				SingleInstance<NetworkManager>.Instance.requestApi(CompleteApi, completeParam, (JSONNode completeData) =>
				{
					// The product is consumed as soon as the complete API answers, before its
					// error is checked.
					PLServiceManager.StoreInstance.consumeProduct(purchase, null);
					if (completeData["error"] != null)
					{
						PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PaymentFail"));
						return;
					}
					// Callback runs only after a successful completion; every failure path shows
					// PaymentFail and skips it.
					if (Callback != null)
						Callback(completeData);
				});
			});
		});
	}
	#endregion

	#region 퀘스트, 배너
	/// <summary>
	/// 완료한 퀘스트(스테이지, 레전드) 알림을 보여 준다. 보여줄게 없으면 false
	/// </summary>
	public bool CallClearQuestList(Action Callback)
	{
		List<User.QuestClearData> list = Player.CompleteQuestClearList;
		if (list.Count == 0)
			return false;

		Popup_QuestClear popup = PopupInstance<Popup_QuestClear>.Show();
		popup.exitCallback = Callback;
		for (int i = 0; i < list.Count; i++)
			popup.StartAnimation(list[i].Type, list[i].ClearName, list[i].BundleName, list[i].SpriteName);
		// Clearing the player's list after queuing the animations means each clear is announced
		// once.
		list.Clear();
		return true;
	}

	/// <summary>
	/// 그 화면의 배너(패키지, 이미지)를 차례로 보여 준다. 보여줄게 없으면 false
	/// </summary>
	public bool ShowBanner(Banner.ENUM_VIEW_TYPE ViewType, Action Callback = null)
	{
		// Package banners come before image banners, each group in the player's list order.
		List<Banner> banners = new List<Banner>();
		for (int i = 0; i < Player.PackageBannerList.Count; i++)
			if (IsShowBanner(Player.PackageBannerList[i], ViewType))
				banners.Add(Player.PackageBannerList[i]);
		for (int i = 0; i < Player.ImageBannerList.Count; i++)
			if (IsShowBanner(Player.ImageBannerList[i], ViewType))
				banners.Add(Player.ImageBannerList[i]);

		if (banners.Count == 0)
			return false;

		ShowNextBanner(banners, 0, Callback);
		return true;
	}

	// 오늘 그만 보기를 누른 배너는 그 시간까지 안 보여 준다
	private bool IsShowBanner(Banner banner, Banner.ENUM_VIEW_TYPE ViewType)
	{
		if (banner == null || banner.ViewType != ViewType)
			return false;
		string endTime = SingleInstance<ClientDataManager>.Instance.getUserClientData(banner.BannerKey);
		double time;
		// A banner shows when no hide time is saved, when the saved value is not a number, or when
		// it is at or before NowTime. For example, a saved 1000 with NowTime 999 hides the banner,
		// and NowTime 1000 shows it.
		return string.IsNullOrEmpty(endTime) || !double.TryParse(endTime, out time) || time <= SingleInstance<GameManager>.Instance.NowTime;
	}

	private void ShowNextBanner(List<Banner> banners, int index, Action Callback)
	{
		// After the last banner, Callback runs, so the caller learns when the whole chain has
		// closed.
		if (index >= banners.Count)
		{
			if (Callback != null)
				Callback();
			return;
		}

		// Each popup's exitCallback opens the next banner, so banners show one at a time.
		Action next = () => ShowNextBanner(banners, index + 1, Callback);
		BannerPackage package = banners[index] as BannerPackage;
		if (package != null)
		{
			GameObject prefab = Resources.Load("Prefabs/UI/Popup/Popup_Banner/Popup_BannerPakcage") as GameObject;
			Popup_BannerPakcage popup = SingleInstance<PopupManager>.Instance.addPopup(prefab, true, true, false).GetComponent<Popup_BannerPakcage>();
			popup.Package = package;
			popup.exitCallback = next;
		}
		else
		{
			GameObject prefab = Resources.Load("Prefabs/UI/Popup/Popup_Banner/Popup_BannerImage") as GameObject;
			Popup_BannerImage popup = SingleInstance<PopupManager>.Instance.addPopup(prefab, true, true, false).GetComponent<Popup_BannerImage>();
			popup.Image = banners[index] as BannerImage;
			popup.exitCallback = next;
		}
	}
	#endregion

	/// <summary>
	/// 던전(지역) AreaNo 를 Level 난이도에서 Clear 이상 깼는지
	/// </summary>
	public bool IsClearStage(int Level, int AreaNo, int Clear)
	{
		List<int> data;
		// No record for the area, or a record too short to hold the PLAY entry, counts as not
		// cleared.
		if (!Player.StageData.TryGetValue(AreaNo, out data) || data.Count <= (int)DUNGEON_DATA.PLAY)
			return false;

		int level = data[(int)DUNGEON_DATA.LEVEL];
		// A higher stored level clears any lower one; at the same level, PLAY must reach Clear.
		// With stored level 2 and PLAY 1, Level 1 gives true, Level 2 with Clear 1 gives true, and
		// Level 2 with Clear 2 gives false.
		return level > Level || (level == Level && data[(int)DUNGEON_DATA.PLAY] >= Clear);
	}
}
