/*
 * A full-screen banner popup. Assigning Image shows the daily-check button when the banner is
 * daily and loads the banner picture from the external asset folder into a fresh copy of the
 * BannerMask material. onInit wires three buttons: hide the banner until a later time, follow its
 * link, or close. Closing always passes through a short input-blocking wait before the popup is
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;

public class Popup_BannerImage : Common_Popup {


	public UITexture BgTexture = null;

	public UIButton ExitBtn = null;
	public UIButton DailyCheckBtn = null;
	public UIButton LinkBtn = null;
	

	BannerImage _Image = null;
	public BannerImage Image {
		get {
			return _Image;
		}
		set {
			_Image = value;
			
			if(Image != null) {
				DailyCheckBtn.cachedGameObject.SetActive(Image.IsDaily);
				
				string FilePath = CommonNew.StrBuilder.AppendFormat("{0}/BannerImage/{1}",
				                                                    GameManager.ExternalAssetPath,
				                                                    Image.ImageFileName).ToString();
				
				// A new Material per assignment means setting its texture leaves the loaded
				// resource asset untouched. If the file is missing, the copy keeps the resource's
				// own texture.
				Material tempMat = new Material(Resources.Load<Material>("Texture/BannerMask"));
				
				if(File.Exists(FilePath)) {
					Texture2D texture = new Texture2D(2, 2 , TextureFormat.RGBA32 , false);
					
					FileStream stream = new FileStream (FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					
					long size = stream.Length;
					byte[] data = new byte[size];
					stream.Read(data, 0, data.Length);
					
					// LoadImage resizes the 2x2 placeholder texture to the decoded image's
					// dimensions.
					texture.LoadImage(data);
					
					stream.Close();
					stream.Dispose();
					stream = null;
					data = null;
					
					tempMat.mainTexture = texture;
				} 
				
				BgTexture.material = tempMat;

			}
			
			
		}
	}


	protected override void onInit () {
		base.onInit ();
		
		EventDelegate ClickDailyCheck = new EventDelegate();
		ClickDailyCheck.Set (this , "onClickDailyCheck");
		DailyCheckBtn.onClick.Add (ClickDailyCheck);
		
		EventDelegate ClickLink = new EventDelegate();
		ClickLink.Set (this , "onClickLink");
		LinkBtn.onClick.Add (ClickLink);
		
		EventDelegate ClickExit = new EventDelegate();
		ClickExit.Set (this , "onClickExit");
		ExitBtn.onClick.Add (ClickExit);

	}
	
	protected override void onStart () {
		base.onStart ();
		
		PopupPos = new Vector3(0,-20,0);
	}
	
	void onClickDailyCheck() {
		// Rounds NowTime up to the next multiple of 86400, always strictly later. For example,
		// 100000 % 86400 = 13600, so 100000 + 72800 = 172800; exactly 86400 also gives 172800.
		int endTime = (int)(SingleInstance<GameManager>.Instance.NowTime + ((86400)- (SingleInstance<GameManager>.Instance.NowTime % 86400)));
		
		SingleInstance<ClientDataManager>.Instance.setUserClientData(Image.BannerKey , endTime.ToString());
		
		onClickExit();
	}

	
	void onClickLink() {
		
		switch(Image.LinkType) {
		case BannerImage.ENUM_LINK_TYPE.URL:
			Application.OpenURL(Image.LinkUrl);
			break;
		case BannerImage.ENUM_LINK_TYPE.CAFE:
			break;
		case BannerImage.ENUM_LINK_TYPE.WEBVIEW:
			PopupInstance<Popup_Webview>.Show().StartWebView(Image.LinkUrl , null);
			break;
		}
	}



	protected override void onClickExit() {
		
		StartCoroutine(WaitRoutine());
		
	}
	
	/// <summary>
	/// Popup_Prevent blocks touches for 0.1 s. Only then does the base exit run and the popup
	/// manager remove this popup.
	/// </summary>
	IEnumerator WaitRoutine() {
		
		PopupInstance<Popup_Prevent>.Show();
		yield return new WaitForSeconds (0.1f);
		PopupInstance<Popup_Prevent>.Hide();
		
		base.onClickExit();
		SingleInstance<PopupManager>.Instance.removePopup(popupScript , false);
	}

}
