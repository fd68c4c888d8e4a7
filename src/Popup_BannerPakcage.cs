/*
 * A banner popup that sells packages. Assigning Package sets up the daily-check button and the
 * external banner picture, then lays out one buy button per product key with its price. A buy
 * click checks the player's purchase count for that banner slot and asks the server to register
 * the purchase. The reply starts the store payment for the chosen key, with SaveIndex carrying the
 * button index from the click to that reply. Closing waits briefly behind an input blocker before
 * the popup is removed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;

public class Popup_BannerPakcage : Common_Popup {
	
	
	public UITexture BgTexture = null;
	
	public UIButton ExitBtn = null;
	public UIButton DailyCheckBtn = null;

	public UIButton[] BuyBtn = null;
	public UILabel[] BuyLabel = null;

	public GameObject CallOffObj = null;
	public UIButton CallOffLinkBtn = null;
	
	BannerPackage _Pakcage = null;
	public BannerPackage Package {
		get {
			return _Pakcage;
		}
		set {
			_Pakcage = value;
			
			if(Package != null) {
				DailyCheckBtn.cachedGameObject.SetActive(Package.IsDaily);
				
				string FilePath = CommonNew.StrBuilder.AppendFormat("{0}/BannerImage/{1}",
				                                                    GameManager.ExternalAssetPath,
				                                                    Package.ImageFileName).ToString();
				
				Material tempMat = new Material(Resources.Load<Material>("Texture/BannerMask"));
				
				if(File.Exists(FilePath)) {
					Texture2D texture = new Texture2D(2, 2 , TextureFormat.RGBA32 , false);
					
					FileStream stream = new FileStream (FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					
					long size = stream.Length;
					byte[] data = new byte[size];
					stream.Read(data, 0, data.Length);
					
					texture.LoadImage(data);
					
					stream.Close();
					stream.Dispose();
					stream = null;
					data = null;
					
					tempMat.mainTexture = texture;
				} 
				
				BgTexture.material = tempMat;

				// One key centers a single button at x 0. More keys start at −254 and step by 508,
				// so two buttons sit at −254 and 254. Buttons past KeyList's count are hidden and
				// get no price text.
				Vector3 StartPos = (Package.KeyList.Count == 1 ? new Vector3(0, -184,0) : new Vector3(-254, -184,0)); 
				Vector3 OffsetPos = new Vector3(508,0,0);

				for(int i = 0; i < BuyBtn.Length; i ++) {
					BuyBtn[i].cachedGameObject.SetActive(Package.KeyList.Count > i);
					BuyBtn[i].cachedTransform.localPosition = StartPos + (OffsetPos * i);
					if(BuyBtn[i].cachedGameObject.activeSelf) BuyLabel[i].text = Package.PayPriceString(i);
				}

			}
		}
	}
	

	
	protected override void onInit () {
		base.onInit ();
		
		EventDelegate ClickDailyCheck = new EventDelegate();
		ClickDailyCheck.Set (this , "onClickDailyCheck");
		DailyCheckBtn.onClick.Add (ClickDailyCheck);

		EventDelegate _ClickExit = new EventDelegate();
		_ClickExit.Set (this , "onClickExit");
		ExitBtn.onClick.Add (_ClickExit);

		for(int i = 0; i < BuyBtn.Length; i ++) {
			EventDelegate ClickBuy = new EventDelegate();
			ClickBuy.Set(this , "onClickBuyPackage");
			// Each listener passes its own button's array index to onClickBuyPackage.
			ClickBuy.parameters[0].value = i;
			BuyBtn[i].onClick.Add(ClickBuy);
		}

		EventDelegate ClickCallOff = new EventDelegate();
		ClickCallOff.Set (this , "onClickCallOff");
		CallOffLinkBtn.onClick.Add (ClickCallOff);

	}
	
	protected override void onStart () {
		base.onStart ();
		
		PopupPos = new Vector3(0,-20,0);

		NGUIManager.WidgetsSort(CallOffObj , 3 , UIWidget.Pivot.Left);

		// Makes the link's collider 2.5 times taller, so a height of 20 becomes 50 and the tap
		// area grows.
		BoxCollider tempCol = CallOffLinkBtn.GetComponent<BoxCollider>();
		Vector3 tempSize = tempCol.size;
		tempSize.y *= 2.5f;
		tempCol.size = tempSize;
	}
	
	void onClickDailyCheck() {
		// The current time is pushed to the next multiple of 86400 and stored under BannerKey, and
		// the popup then closes.
		int endTime = (int)(SingleInstance<GameManager>.Instance.NowTime + ((86400)- (SingleInstance<GameManager>.Instance.NowTime % 86400)));
		
		SingleInstance<ClientDataManager>.Instance.setUserClientData(Package.BannerKey , endTime.ToString());
		
		onClickExit();
	}

	void onClickBuyPackage(int Index) 
	{
		
		// The count key joins banner number and button index: banner 12, button 1 gives "12-1". A
		// missing entry counts as 0 purchases.
		string Key = CommonNew.StrBuilder.AppendFormat("{0}-{1}" , Package.BannerNo , Index).ToString();
		int BuyCount = 0;

		SaveIndex = Index;
		
		if(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(Key)) 
			BuyCount = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[Key];
		
		// Once purchases reach EnableBuyCount, the limit message shows and no request is sent.
		if(Package.EnableBuyCount <= BuyCount) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BannerPackageLimitBuy"));
			return;
		}
		
		Dictionary<string, string> postData = new Dictionary<string, string> ();
		postData.Add ("banner_no", Package.BannerNo.ToString());
		postData.Add ("banner_index", Index.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_banner/banner_package_buy.php" , postData ,ResponseBuyPakcage);
	}

	int SaveIndex = 0;

	/// <summary>
	/// Runs when the server answers; it reads SaveIndex, which holds the index from the most recent
	/// buy click.
	/// </summary>
	void ResponseBuyPakcage(JSONNode data) {

		Dictionary<string , string> postData = new Dictionary<string, string>();
		postData.Add("banner_no" , Package.BannerNo.ToString());
		postData.Add("banner_index" , SaveIndex.ToString());

		// Passes the payment start and completion endpoints, the banner and index fields, and the
		// saved product key to the account manager. On completion ResponseBuyComplete calls the
		// player's ItemMailGetShow.
		MonoSingleInstance<AccountManager>.Instance.PurchaseItem("game_payment/payment_banner_package_start.php" ,
		                                                         "game_payment/payment_banner_package_complete.php" ,
		                                                         postData,
		                                                         Package.KeyList[SaveIndex] , ResponseBuyComplete);
	}

    void RequestBuyComplete(JSONNode data )
    {
        SingleInstance<NetworkManager>.Instance.requestApi("game_banner/banner_package_buy_complete.php", null, ResponseBuyComplete);
    }

	void ResponseBuyComplete(JSONNode data) {
		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();		
	}

	void onClickCallOff() {
		Application.OpenURL(SingleInstance<ClientDataManager>.Instance.getClientData("CallOffLink"));
	}
	
	protected override void onClickExit() {
		
		StartCoroutine(WaitRoutine());
		
	}
	
	/// <summary>
	/// Popup_Prevent blocks touches for 0.1 s before the base exit runs and the popup manager
	/// removes this popup.
	/// </summary>
	IEnumerator WaitRoutine() {
		
		PopupInstance<Popup_Prevent>.Show();
		yield return new WaitForSeconds (0.1f);
		PopupInstance<Popup_Prevent>.Hide();
		
		base.onClickExit();
		SingleInstance<PopupManager>.Instance.removePopup(popupScript , false);
	}

}
