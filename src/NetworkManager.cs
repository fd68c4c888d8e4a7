/*
 * Sends HTTP requests to the game server and runs them one after another through the WWWList
 * queue. requestApi adds common parameters, wraps the request in a WWWEx and starts it only when
 * nothing else is running. StartApi checks connectivity and launches waitForWWW, which polls the
 * request, reports progress to IntroScript and hands the result to a handler chosen by progress
 * type. API and DOWNLOAD errors are retried after half a second. Otherwise the handler's bool
 * decides whether the request leaves the queue, and then the next queued request is started. API
 * replies may be AES-decrypted and are dispatched on their "rs" code; resource zips are unpacked
 * on a worker thread.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using System.Threading;


#region global Anonymous Delegate
public class NetworkManager : SingleInstance<NetworkManager>
{
    /// <summary>
    /// Backing field for IsApiRunning. StartApi sets it true, and it is cleared either when
    /// waitForWWW finishes handling the head request or by RetryRoutine just before a restart.
    /// </summary>
    private bool _IsApiRunning = false;

    /// <summary>
    /// The returned bool decides, in waitForWWW, whether the finished request is removed from
    /// WWWList; false leaves it at the head so it is sent again at once.
    /// </summary>
    private delegate bool NetworkWWWDelegate(WWWEx wwwEx);
    private delegate void UnZipWWWDelegate(WWWEx wwwEx);

    /// <summary>
    /// Set by a response with rs -3, which makes every later requestApi call return immediately;
    /// nothing in this class clears it.
    /// </summary>
    private bool IsPreventNetworking = false;
    /// <summary>
    /// Sent with every API request as the "info_version" parameter.
    /// </summary>
    public int InfoDataVersion = 0;

    /// <summary>
    /// Base URLs indexed by the int value of GameManager.ENUM_SERVER_TYPE; with only two slots, any
    /// server type used as an index must cast to 0 or 1.
    /// </summary>
    private string[] basicUrlArray = new string[2];

    public NetworkManager()
    {
        // Within each develop type both server slots get the same base URL; a develop type not
        // listed leaves both slots null.
        switch (SingleInstance<GameManager>.Instance.DevelopType)
        {
            case GameManager.ENUM_GAME_DEVELOP_TYPE.SERVER_DEV:
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.ERASHED] = "http://203.0.113.23/";
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.GRASHED] = "http://203.0.113.23/";
                break;
            case GameManager.ENUM_GAME_DEVELOP_TYPE.BALANCE_DEV:
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.ERASHED] = "http://203.0.113.23/";
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.GRASHED] = "http://203.0.113.23/";
                break;
            case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE:
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.ERASHED] = "http://game-lb.example/";
                basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.GRASHED] = "http://game-lb.example/";
                break;
        }
    }

    /// <summary>
    /// Base URL for API requests: a non-empty GAME_SERVER_URL environment variable wins, otherwise
    /// the slot for the current ServerType, with NONE falling back to the ERASHED slot.
    /// </summary>
    private string basicUrl
    {
        get
        {
            // 접속할 서버 주소 설정 (GAME_SERVER_URL)
            string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (!string.IsNullOrEmpty(serverUrl))
                return serverUrl;
            if (SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE)
                return basicUrlArray[(int)GameManager.ENUM_SERVER_TYPE.ERASHED];
            else
                return basicUrlArray[(int)SingleInstance<GameManager>.Instance.ServerType];
        }
    }

    /// <summary>
    /// FIFO of pending requests; the head entry is the one in flight, and it stays in the list
    /// until its handler reports success.
    /// </summary>
    private List<WWWEx> WWWList = new List<WWWEx>();
    private bool IsApiRunning
    {
		get { return _IsApiRunning; }
		set { _IsApiRunning = value; }
    }

    static Dictionary<string, int> ats;

    /// <summary>
    /// Optional progress receiver; when it is null, progress updates are skipped, but waitForUnZip
    /// still calls it after a successful unzip.
    /// </summary>
    public Intro_Animation IntroScript = null;

    /// <summary>
    /// Downloads a resource archive: strApi is the full URL, nothing is encrypted, and the reply
    /// goes through responseResource.
    /// </summary>
    public void requestResources(string strApi, Dictionary<string, string> datas,
        Action<JSONNode> callback, Popup_Loading.LoadingType loadingType)
    {
        requestApi(strApi, datas, callback, loadingType, WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD, false);
    }

    /// <summary>
    /// Fetches a banner image from the full URL strApi with the basic loading popup; the reply goes
    /// through responseImage.
    /// </summary>
    public void requestImage(string strApi, Action<JSONNode> callback)
    {
        requestApi(strApi, null, callback, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.IMAGE, false);
    }

    /// <summary>
    /// Game API call with encryption enabled; IsUpdateAlarm chooses which UpdatePopup refresh runs
    /// after an rs 0 reply.
    /// </summary>
    public void requestGameApi(string strApi, Dictionary<string, string> datas, Action<JSONNode> callback, bool IsUpdateAlarm, Popup_Loading.LoadingType loadingType = Popup_Loading.LoadingType.Basic)
    {
        requestApi(strApi, datas, callback, loadingType, WWWEx.ENUM_PROGRESS_TYPE.API, true, IsUpdateAlarm);
    }

    public void requestApi(string strApi, Dictionary<string, string> datas, Action<JSONNode> callback, 
        Popup_Loading.LoadingType loadingType = Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE ProgressType = WWWEx.ENUM_PROGRESS_TYPE.API, bool isEncrypt = true, bool IsUpdateAlarm = true)
    {
        // The request is dropped silently here, so its callback never runs.
        if (EncryptManager.IsCheatStatus || IsPreventNetworking)
            return;

        WWWEx wwwEx = new WWWEx();
        wwwEx.ProgressType = ProgressType;
        wwwEx.ResponseCallback = callback;
        // Any loading type other than Background shows the loading popup, and the popup is always
        // set to Basic whatever type was asked for.
        wwwEx.WWWLoading = (loadingType != Popup_Loading.LoadingType.Background) ? true : false;
      
        if (wwwEx.WWWLoading)
        {
            PopupInstance<Popup_Loading>.Show().loadingType = Popup_Loading.LoadingType.Basic;
        }



        // A caller's dictionary is modified in place; because Dictionary.Add throws on a duplicate
        // key, callers must not already supply any of the keys added below.
        if (datas == null)
            datas = new Dictionary<string, string>();
            



        datas.Add("un", MonoSingleInstance<AccountManager>.Instance.UserNo.ToString());
        datas.Add("token", MonoSingleInstance<AccountManager>.Instance.UserToken);
        datas.Add("api_tag", wwwEx.WWWTag.ToString());
        datas.Add("lang", SingleInstance<GameManager>.Instance.GameLanguage);
        datas.Add("version", SingleInstance<GameManager>.Instance.GameVersion);
        datas.Add("store", ((int)SingleInstance<GameManager>.Instance.GameStore).ToString());
        datas.Add("info_version", InfoDataVersion.ToString());
    
        datas.Add("cneplus", "YOUR_CLIENT_KEY");

        datas.Add("os",  "A");


        // Both managers receive the dictionary by ref and may add or change parameters tied to the
        // current scenario or tutorial step.
        MonoSingleInstance<ScenarioManager>.Instance.CheckNetworkScenarioData(strApi, ref datas);
        SingleInstance<TutorialManager>.Instance.CheckNetworkTutorialData(strApi, ref datas);

        string tempUrl = string.Empty;
        System.Text.StringBuilder strBuilder = CommonNew.StrBuilder;
        // For DOWNLOAD and IMAGE, strApi is used as the complete URL and the parameter dictionary
        // is not passed on; only API requests are built from basicUrl plus strApi.
        if (ProgressType == WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD ||
            ProgressType == WWWEx.ENUM_PROGRESS_TYPE.IMAGE)
        {
            strBuilder.AppendFormat("{0}", strApi);
            wwwEx.setWWWInfo(strBuilder.ToString(), null, isEncrypt, IsUpdateAlarm);
        }
        else
        {
            strBuilder.AppendFormat("{0}{1}{2}", basicUrl, tempUrl, strApi);
            wwwEx.setWWWInfo(strBuilder.ToString(), datas, isEncrypt, IsUpdateAlarm);
        }

        // Resets the intro progress for this request type to zero before it is queued.
        if ((IntroScript != null))
            IntroScript.setProgress(ProgressType, 0.0f);

        WWWList.Add(wwwEx);

        // Starts immediately only when idle and this is the only queued entry; otherwise it waits
        // until waitForWWW finishes the requests ahead of it.
        if (!IsApiRunning && WWWList.Count == 1)
        {
            StartApi(WWWList[0], false);
        }
    }

    private void StartApi(WWWEx wwwEx, bool IsRetry)
    {
        // With no network, or once the request has used up its tries, a Reconnect/Quit popup is
        // shown instead. Reconnect resets the try count and retries after the usual delay, and
        // IsApiRunning is not set here, so the queue waits on the popup.
        if ((Application.internetReachability == NetworkReachability.NotReachable) || wwwEx.IsMaxTryCount)
        {
            PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("MessageNotConnect"), () =>
            {
                if (wwwEx.IsMaxTryCount)
                    wwwEx.ResetTryCount();

                retryApi(wwwEx, true);
            }, () =>
            {
                Application.Quit();
            }, SingleInstance<StringManager>.Instance.getString("Reconnect"), SingleInstance<StringManager>.Instance.getString("Quit"));

            return;
        }

        // Marks the queue busy so requestApi will not start a second request alongside this one.
        IsApiRunning = true;

        wwwEx.StartApi(IsRetry);

        // Each progress type gets its own response handler, and waitForWWW calls that handler once
        // the transfer is done.
        switch (wwwEx.ProgressType)
        {
            case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD:
                StaticCoroutine.Instance.startStaticCoroutine(waitForWWW(wwwEx, new NetworkWWWDelegate(responseResource), wwwEx.ProgressType));
                break;
            case WWWEx.ENUM_PROGRESS_TYPE.IMAGE:
                StaticCoroutine.Instance.startStaticCoroutine(waitForWWW(wwwEx, new NetworkWWWDelegate(responseImage), wwwEx.ProgressType));
                break;
            case WWWEx.ENUM_PROGRESS_TYPE.API:
                StaticCoroutine.Instance.startStaticCoroutine(waitForWWW(wwwEx, new NetworkWWWDelegate(responseApi), wwwEx.ProgressType));
                break;
        }
    }

    /// <summary>
    /// Parses the body as JSON; an empty body or a parse exception leaves data null, which
    /// NetworkResponseWork reports as a data error.
    /// </summary>
    private bool responseApi(WWWEx wwwEx)
    {
        bool isData = true;

        String strData = wwwEx.WWWInfo.text;


        JSONNode data = null;

        if (!string.IsNullOrEmpty(strData))
        {
            try
            {
                data = JSON.Parse(strData);
            }
            catch (Exception)
            {
                data = null;
            }
        }

        isData = NetworkResponseWork(data, wwwEx);

        return isData;
    }

    //Network Response Callback[Header , Enccrypt] 제어
    private bool NetworkResponseWork(JSONNode data, WWWEx wwwEx)
    {
        // IsData stays false only when no JSON was parsed. IsRetry is returned to waitForWWW,
        // where true removes the request from the queue; it becomes false only for rs 1000 or
        // 1001.
        bool IsData = false;
        bool IsRetry = true;

        if (null != data)
        {
            IsData = true;

            //Decrypt
            if (data["enc1"] != null && data["enc2"] != null)
            {
                // An enc1/enc2 envelope is AES-decrypted and parsed again, and every field read
                // below comes from the decrypted object.
                string strEnc = (string)data["enc1"];
                string strKey = (string)data["enc2"];
                string result = Crypto.AES_decrypt(strEnc, strKey);
                data = JSON.Parse(result);
            }

            if (data["ti"] != null)
            {
                SingleInstance<GameManager>.Instance.NowTime = data["ti"].AsDouble; // 서버에서 내려오는 시간 저장 
            }

            // A reply without "rs" keeps -2, which falls to the default branch and shows
            // MessageDataError.
            int rs = -2;
            if (data["rs"] != null)
                rs = data["rs"].AsInt;

            // The loading popup stays up for rs 1000 and 1001 because those requests are sent
            // again straight away.
            if (rs != 1000 && rs != 1001)
            {
                if (wwwEx.WWWLoading == true)
                {
                    PopupInstance<Popup_Loading>.Hide();
                }
            }

            //Normal
            if (rs == 0)
            {
                //account 정보 재설정
                MonoSingleInstance<AccountManager>.Instance.rewardJson(data);

                // The caller's callback runs only on rs 0, after AccountManager has applied the
                // reply.
                CheckDelegateList(wwwEx, data);

                if (wwwEx.IsUpdateAlarm)
                    UpdatePopup.updatePopupAlarm();
                else
                    UpdatePopup.UpdateStatusPopupAlarm();
            }
            else if (rs == 1000 || rs == 1001)    // 실시간 네트워크의 경우 반복해야하기때문에 빈 리스폰스
            {
                // Returning false keeps the request at the head of WWWList, and waitForWWW
                // restarts it at once, which repeats the real-time request.
                IsRetry = false;
            }
            else
            {
                #region 에러처리

                // Each error code chooses a message and up to two actions. With only callback1
                // set, it runs when the message popup is closed; when callback2 is also set, a
                // two-button confirm popup is used instead.
                Popup_Message popup = PopupInstance<Popup_Message>.Show();
                string strMessage = null;
                Action callback1 = null;
                Action callback2 = null;

                switch (rs)
                {
                    #region Common Error
                    // Server maintenance: shows the server-supplied comment and quits the app when
                    // the popup is closed.
                    case -100:
                        strMessage = data["server_check_comment"].Value;
                        callback1 = () => { Application.Quit(); };
                        break;

                    case -99:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageInfoDataUpdate");
                        callback1 = () => { responseLogOutNotTokenDelete(); };
                        break;

                    case -1000:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageServerEnd");
                        break;

                    case -3:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageUserTokenError");
                        callback1 = () => { responseLogOut(); };
                        // Blocks all further networking, so nothing more is sent before the
                        // logout.
                        IsPreventNetworking = true;
                        break;

                    case -4:
                        strMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MessageUserBlockError"), data["block_date"].Value).ToString();
                        callback1 = () => { responseLogOut(); };
                        break;

                    case -5:
                        strMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MessageUserDropError2"), data["drop_date"].Value).ToString();
                        // The user number is captured now so the cancel request sent from the
                        // popup uses the value from this reply.
                        int BlockUserNo = data["drop_user_no"].AsInt;
                        callback1 = () =>
                        {
                            Dictionary<string, string> param = new Dictionary<string, string>();
                            param.Add("drop_user_no", BlockUserNo.ToString());

                            SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_drop_cancel.php", param,
                            (json) =>
                            {
                                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageUserDropCancel"));
                            });
                        };
                        callback2 = () => { responseLogOut(); };
                        break;
                    #endregion

                    #region Global Error  
                    // Codes 1 to 7 only show a message; no action is attached.
                    case 1:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageGoldLeak");
                        break;

                    case 2:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageCashLeak");
                        break;

                    case 3:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageMedalLeak");
                        break;

                    case 4:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageStaminaLeak");
                        break;

                    case 5:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageItemLeak");
                        break;

                    case 6:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageBagFull");
                        break;

                    case 7:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageCreatureFull");
                        break;

                    #endregion

                    #region 그외 나머지
                    default:
                        strMessage = SingleInstance<StringManager>.Instance.getString("MessageDataError");
                        break;
                        #endregion
                }

                if (callback2 == null)
                {
                    popup.setMessage(strMessage);
                    popup.exitCallback = callback1;
                }
                else
                {
                    popup.setPopupConfirm(strMessage, callback1, callback2);
                }
                #endregion
            }

        }

        if (!IsData)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageDataError"));
        }

        return IsRetry;
    }

    //이미지 다운로드 및 저장
    private bool responseImage(WWWEx wwwEx)
    {
        // On a download error nothing is saved, but the callback still runs and true is still
        // returned, so failed images are never retried.
        if (string.IsNullOrEmpty(wwwEx.WWWInfo.error))
        {
            Texture2D tempTexture = wwwEx.WWWInfo.texture;
            // The extension is whatever follows the last '.', for example "png" from
            // "event_01.png"; only "jpg" and "png" are re-encoded, so any other extension leaves
            // imageBytes null and no file is written.
            string imageType = wwwEx.WWWInfo.url.Substring(wwwEx.WWWInfo.url.LastIndexOf('.') + 1);

            byte[] imageBytes = null;

            switch (imageType)
            {
                case "jpg":
                    imageBytes = tempTexture.EncodeToJPG();
                    break;

                case "png":
                    imageBytes = tempTexture.EncodeToPNG();
                    break;
            }

            if (imageBytes != null)
            {
                // The file name is everything after the last '/', so "event_01.png" is saved as
                // ExternalAssetPath/BannerImage/event_01.png.
                string fileName = wwwEx.WWWInfo.url.Substring(wwwEx.WWWInfo.url.LastIndexOf('/') + 1);

                StringBuilder SaveImagePath = CommonNew.StrBuilder;
                SaveImagePath.AppendFormat("{0}/BannerImage/{1}", GameManager.ExternalAssetPath, fileName);
                string strImagePath = SaveImagePath.ToString();

                System.IO.File.WriteAllBytes(strImagePath, imageBytes);

                SingleInstance<GameManager>.Instance.NoBackUpFlag(strImagePath);  // 이미지
            }
        }

        CheckDelegateList(wwwEx, null);

        // 성공했으므로 다시 리턴
        return true;
    }

    /// <summary>
    /// Passes node, which is null for image and resource replies, to the request's callback when
    /// one was given.
    /// </summary>
    private void CheckDelegateList(WWWEx wwwEx, SimpleJSON.JSONNode node)
    {
        if (null != wwwEx.ResponseCallback)
            wwwEx.ResponseCallback(node);
    }

    //리소스 다운로드 및 저장
    private bool responseResource(WWWEx wwwEx)
    {

        // Archives are unpacked into the AssetBundle folder under ExternalAssetPath.
        string zipPath = Path.Combine(GameManager.ExternalAssetPath, "AssetBundle");


       
        byte[] vBytes = wwwEx.WWWInfo.bytes;

        // The downloaded bytes are copied into a MemoryStream for ZipThread; setting the local to
        // null below only drops this method's reference.
        MemoryStream zipMemo = new MemoryStream();
        zipMemo.Write(vBytes, 0, vBytes.Length);

        ZipThread zipClass = new ZipThread(zipMemo, zipPath);

        Thread vThread = new Thread(zipClass.unZip);

        zipMemo = null;
        // The watching coroutine is started before the thread, and returning true lets the queue
        // move on while the unzip is still running.
        StaticCoroutine.Instance.startStaticCoroutine(waitForUnZip(zipClass, vThread, wwwEx, new UnZipWWWDelegate(responseUnzip)));
        vThread.Start();

        return true;
    }

    //리소스 압축 풀기 및 json저장
    private void responseUnzip(WWWEx wwwEx)
    {
        // Checks error against null only, unlike the IsNullOrEmpty checks elsewhere; on success
        // the callback gets a null node.
        if (wwwEx.WWWInfo.error == null)
        {
            CheckDelegateList(wwwEx, null);
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageServerError"));
        }
        wwwEx = null;
    }

    //유니티 네트워크 상태(패킷받을때까지 기다리기)
    private IEnumerator waitForWWW(WWWEx www, NetworkWWWDelegate wwwCallback, WWWEx.ENUM_PROGRESS_TYPE DataType)
    {
        // API requests report no progress, so their progress value stays 0; DOWNLOAD and IMAGE
        // pass on the WWW progress, from 0 to 1.
        float StartTime = Time.realtimeSinceStartup;

        float Progress = 0;
        bool IsReconnect = false;

        while (!www.WWWInfo.isDone)
        {
            // Yields before reading progress, so each frame reports the state after that frame's
            // update.
            yield return null;

            switch (DataType)
            {
                case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD:
                case WWWEx.ENUM_PROGRESS_TYPE.IMAGE:
                    Progress = www.WWWInfo.progress;
                    break;
                case WWWEx.ENUM_PROGRESS_TYPE.API:
                    break;
            }

            if ((IntroScript != null))
                IntroScript.setProgress(DataType, Progress);
        }

        //Error
        if (!string.IsNullOrEmpty(www.WWWInfo.error))
        {
            // API and DOWNLOAD failures are sent again; an IMAGE failure goes to responseImage
            // like a success.
            switch (DataType)
            {
                case WWWEx.ENUM_PROGRESS_TYPE.API:
                case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD:
                    IsReconnect = true;
                    break;
                case WWWEx.ENUM_PROGRESS_TYPE.IMAGE:
                    IsReconnect = false;
                    break;
            }
        }

        if (IsReconnect)
        {
            // On retry the request stays in WWWList and IsApiRunning stays true until RetryRoutine
            // clears it.
            retryApi(www, true);
        }
        else
        {
            //네트워크 에러처리
            bool IsSuccess = true;

            if (wwwCallback != null)
                IsSuccess = wwwCallback(www);

            // A false result keeps the request at the head, so the StartApi call below sends that
            // same request again.
            if (IsSuccess)
                WWWList.Remove(www);

            //실행중인 웹 클라이언트 끄기
            IsApiRunning = false;

            // 처리하지 못한 웹 클라이언트 다시 동작시키기
            if (WWWList.Count > 0)
            {
                StartApi(WWWList[0], false);
            }
        }

    }

    //압축푸는 프로세스 끝날때까지 기다리기
    private IEnumerator waitForUnZip(ZipThread zip, Thread thread, WWWEx wwwEx, UnZipWWWDelegate callback)
    {
        while (!zip.isEnd)
        {
            if ((IntroScript != null))
                IntroScript.setProgress(WWWEx.ENUM_PROGRESS_TYPE.UNZIP, zip.Progress);

            yield return null;
        }

        // Join ensures the worker thread has finished before the ZipThread is disposed, and isFail
        // is read before Dispose for the same reason.
        thread.Join();
        bool isFail = zip.isFail;
        zip.Dispose();
        thread = null;
        zip = null;

        yield return null;

        //못 푼 리소스는 버전을 저장하지 않는다 (다음 실행에 다시 받는다)
        if (isFail)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageServerError"));
            yield break;
        }

        // Reached only after a successful unzip; IntroScript is used here without a null check, so
        // resource downloads assume it is set.
        IntroScript.checkResourceVersion();

        if (null != callback)
            callback(wwwEx);
    }

    //검증실패시에 로그아웃
    private void responseLogOut()
    {
        // Passes true, while responseLogOutNotTokenDelete passes false; as their comments and
        // names suggest, the difference is whether the saved token is removed.
        Scene.LogOut(true);
    }

    //검증실패시에 로그아웃
    private void responseLogOutNotTokenDelete()
    {
        Scene.LogOut(false);
    }

    //네트워크 실패시에 재시도
    private void retryApi(WWWEx www, bool IsRetry = false)
    {
        // Both the connection popup's Reconnect and failed API or DOWNLOAD transfers come through
        // here.
        StaticCoroutine.Instance.StartCoroutine(RetryRoutine(www, IsRetry));
    }

    private IEnumerator RetryRoutine(WWWEx www, bool IsRetry = false)
    {
        // Waits half a second in real game time, so retries are delayed by that much, then clears
        // the busy flag so StartApi can proceed.
        yield return new WaitForSeconds(0.5f);

        IsApiRunning = false;
        StartApi(www, IsRetry);
    }
}

#endregion
