using UnityEngine;
using System.Collections.Generic;
public class PLServiceManager
{

    private static bool IsInit = false;
    private static bool IsProductInit = false;


    private static System.Action _InitCallback;

    private static Selberix.PLGamePlatform gamePlatformInstance;
    public static Selberix.PLGamePlatform GamePlatformInstance
    {
        get
        {
            if (gamePlatformInstance == null)
            {
                gamePlatformInstance = new Selberix.PLGamePlatform();
            }

            return gamePlatformInstance;
        }
    }

    private static Selberix.PLFacebook facebookInstance;
    public static Selberix.PLFacebook FacebookInstance
    {
        get
        {
            if (facebookInstance == null)
            {
                facebookInstance = new Selberix.PLFacebook();
            }

            return facebookInstance;
        }
    }

    private static Selberix.PLStore storeInstance;
    public static Selberix.PLStore StoreInstance
    {
        get
        {
            if (storeInstance == null)
            {
                storeInstance = new Selberix.PLStore();
            }

            return storeInstance;
        }
    }
    //Google Analytics
    private static GoogleAnalyticsV4 analyticsInstance;
    public static GoogleAnalyticsV4 AnalyticsInstance
    {
        get
        {
            if (analyticsInstance == null)
            {
                GameObject analyticsPrefab = UnityEngine.Resources.Load("Prefabs/GAv4") as GameObject;
                analyticsInstance = NGUITools.AddChild(null, analyticsPrefab).GetComponent <GoogleAnalyticsV4>();
                GameObject.DontDestroyOnLoad(analyticsInstance);
            }

            return analyticsInstance;
        }
    }

    public static void Init(System.Action ResponseCallback)
    {
        _InitCallback = ResponseCallback;

        if (!IsInit)
        {
            GamePlatformInstance.init(false);
#if UNITY_ANDROID
			PLCrittercism.init();
            PLAppsFlyer.init(false);
#elif UNITY_IPHONE
            PLCrittercism.initWithAppID("YOUR_CRITTERCISM_APP_ID");
            PLAppsFlyer.init(false);
#endif
            //트래킹 세션 시작
            GoogleAnalyticsV4 ga = AnalyticsInstance;
            ga.StartSession();
            switch (SingleInstance<GameManager>.Instance.GameStore)
            {
                default:
                case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
                case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
                    {
                        
                    }
                    break;
                case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
                    {
                    }
                    break;
                case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
                    {
                    }
                    break;
            }
            FacebookInstance.init(InitComplete, null, null);

            IsInit = true;
        }
        else
        {
            InitComplete();
        }

       
    }

    private static void InitComplete()
    {
        FacebookInstance.activateApp();

        if (_InitCallback != null)
        {
            _InitCallback();
            _InitCallback = null;
        }
    }

    private static PLWebViewPlugin webView;
    public static PLWebViewPlugin WebView
    {
        get
        {
            if (webView == null)
            {
                GameObject webViewObj = new GameObject("WebViewObject");
                webView = webViewObj.AddComponent<PLWebViewPlugin>();
            }
            return webView;
        }
    }

    public static void InitInAppProduct()
    {
        if (!IsProductInit)
        {
            Debug.Log("InAppBilling Init Start");

            switch (SingleInstance<GameManager>.Instance.GameStore)
            {
                case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
                case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
                    {
                        List<string> KeyList = SingleInstance<ClientDataManager>.Instance.getPaymentKeyList();


                        StoreInstance.AddMapSku(KeyList);
                        StoreInstance.init((_arg1, _arg2) =>
                            {
                                if (_arg1)
                                {
                                    IsProductInit = true;

                                    Debug.Log("InAppBilling Init Success");
                                    Debug.Log(_arg2);
                                    StoreInstance.queryInventory(KeyList.ToArray(), (arg1, arg2) =>
                                        {
                                            SimpleJSON.JSONArray KeyArray = new SimpleJSON.JSONArray();
                                            SimpleJSON.JSONArray PriceArray = new SimpleJSON.JSONArray();
                                            SimpleJSON.JSONArray CurrencyArray = new SimpleJSON.JSONArray();
                                            
                                            List<OnePF.SkuDetails> ResultDetail = arg2.GetAllAvailableSkus();


                                            for (int i = 0; i < ResultDetail.Count; ++i)
                                            {
                                                SimpleJSON.JSONArray jARKey = new SimpleJSON.JSONArray();
                                                SimpleJSON.JSONArray jARPrice = new SimpleJSON.JSONArray();
                                                SimpleJSON.JSONArray jARCurrency = new SimpleJSON.JSONArray();
                                                jARKey.Add(new SimpleJSON.JSONData(ResultDetail[i].Sku));
                                                jARKey.Add(new SimpleJSON.JSONData(ResultDetail[i].PriceValue));
                                                jARPrice.Add(new SimpleJSON.JSONData(ResultDetail[i].Sku));
                                                jARPrice.Add(new SimpleJSON.JSONData(ResultDetail[i].Price));
                                                jARCurrency.Add(new SimpleJSON.JSONData(ResultDetail[i].Sku));
                                                jARCurrency.Add(new SimpleJSON.JSONData(ResultDetail[i].CurrencyCode));

                                                KeyArray.Add(jARKey);
                                                PriceArray.Add(jARPrice);
                                                CurrencyArray.Add(jARCurrency);
                                            }

                                            SingleInstance<ClientDataManager>.Instance.setPayPrice(KeyArray.ToString());
                                            SingleInstance<ClientDataManager>.Instance.setPayPriceString(PriceArray.ToString());
                                            SingleInstance<ClientDataManager>.Instance.setPayCurrency(CurrencyArray.ToString());
                                        });
                                }
                                else
                                {
                                    Debug.Log("InAppBilling Init Fail");
                                    Debug.Log(_arg2);
                                }
                            });
                    }
                    break;
            }
        }
    }
}
