using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class WWWEx
{
    /// <summary>
    /// 재시도 횟수.
    /// </summary> 
    static int MaxTryCount = 5;

    int TryCount;

    //API_TAG. api 응답후, 리스너에 등록된 이벤트를 삭제하기 위한 식별자.
    static int API_TAG;

    int wwwApiTag;

    WWW wwwInfo;

    bool wwwLoading;
    int wwwResourcesVersion;
    Dictionary<string, string> wwwParam;
    string wwwUrl;

    bool isEncrypt;

    bool isUpdateAlarm;


    System.Action<JSONNode> _ResponseCallback;


    /// <summary>
    /// Disposes the pending request when the wrapper is finalized by the garbage collector.
    /// </summary>
    ~WWWEx()
    {
        if (wwwInfo != null)
        {
            wwwInfo.Dispose();
        }
        wwwInfo = null;
    }

    public WWWEx()
    {
		TryCount = 0;
        // Copies the current counter and then advances it, so instances get tags 0, 1, 2 in
        // construction order.
        wwwApiTag = API_TAG;
        API_TAG++;
    }

    public void ResetTryCount()
    {
        TryCount = 0;
    }


    /// <param name="param">인자가 없을시, Null로 넘겨부탁.</param>
    public void setWWWInfo(string Url, Dictionary<string, string> param, bool IsEncrypt = true, bool IsUpdateAlarm = true)
    {
        wwwUrl = Url;
        wwwParam = param;
        isEncrypt = IsEncrypt;
        isUpdateAlarm = IsUpdateAlarm;
    }

    public void StartApi(bool IsRetry = false)
    {
        // Counted before the request is built, so the fifth call makes IsMaxTryCount true.
        TryCount++;
        WWWForm wp = null;

        JSONClass obj = new JSONClass();
        //Parameter가 있을때만.
        if (wwwParam != null)
        {
            wp = new WWWForm();
            bool NeedRetry = true;
            foreach (var pair in wwwParam)
            {
                // A caller-supplied retry_api entry is sent, with its own value, only on a retry;
                // on a first attempt it is dropped.
                if (pair.Key.CompareTo("retry_api") == 0)
                {
                    if (IsRetry)
                    {
                        wp.AddField(pair.Key, pair.Value);
                        if (IsEncrypt)
                        {
                            AddDataParams(obj, pair.Key, pair.Value);
                        }
                        NeedRetry = false;
                    }
                }
                else
                {
                    wp.AddField(pair.Key, pair.Value);
                    if (IsEncrypt)
                    {
                        AddDataParams(obj, pair.Key, pair.Value);
                    }
                }
            }
            // On a retry without a caller-supplied retry_api, one is added with value 1, so every
            // retry carries the flag when parameters exist.
            if (IsRetry && NeedRetry)
            {
                wp.AddField("retry_api", "1");
                if (IsEncrypt)
                {
                    AddDataParams(obj, "retry_api", "1");
                }
            }
        }
        // When encrypting, the plain form is discarded. All collected fields go as one JSON text
        // encrypted into enc1, with Crypto.AES_IV in enc2; with no parameters the JSON object is
        // empty.
        if (IsEncrypt)
        {
            WWWForm wp_api = new WWWForm();
            wp_api.AddField("enc1", Crypto.AES_encrypt(obj.ToString()));
            wp_api.AddField("enc2", Crypto.AES_IV);
            wwwInfo = new WWW(wwwUrl, wp_api);
        }
        else if (wp != null)
        {
            wwwInfo = new WWW(wwwUrl, wp);
        }
        else
        {
            // With no parameters and no encryption, the request is sent as a GET without a form
            // body.
            wwwInfo = new WWW(wwwUrl);
        }
    }

    private void AddDataParams(JSONClass strBuild, string key, string value)
    {
        strBuild.Add(key, new JSONData(value));
    }


    public int WWWTag
    {
        get { return wwwApiTag; }
    }

    public string WWWUrl
    {
        get { return wwwUrl; }
    }

    public Dictionary<string, string> WWWParam
    {
        get { return wwwParam; }
    }
    public WWW WWWInfo
    {
        get { return wwwInfo; }
    }

    public bool WWWLoading
    {
        get { return wwwLoading; }
        set { wwwLoading = value; }
    }

    public ENUM_PROGRESS_TYPE ProgressType { get; set; }

    public bool IsEncrypt
    {
        get { return isEncrypt; }
    }

    public bool IsMaxTryCount {
        get { return MaxTryCount <= TryCount; }
    }

    public bool IsUpdateAlarm
    {
        get { return isUpdateAlarm; }
    }

    public System.Action<JSONNode> ResponseCallback
    {
        get { return _ResponseCallback; }
        set { _ResponseCallback = value; }
    }


    public enum ENUM_PROGRESS_TYPE
    {
        API = 0,
        DOWNLOAD = 1,
        UNZIP = 2,
        IMAGE = 3
    }
}
