/*
 * Loads an NGUI atlas or font from an asset bundle into the sibling UISprite or UILabel when the
 * object wakes. Awake resolves the asset and bundle names, optionally substituting the game
 * language, and picks the component for BundleType. It then calls loadAssetBundle, which can be
 * called again later with the stored names.
 */
using UnityEngine;

public class NGUIAssetBundle : MonoBehaviour {
	public enum ENUM_NGUI_BUNDLE_TYPE
	{
		UIATLAS,		
		UIFONT
	};

	static string IgnoreBundleName = "NotoSans-Bold"; //참조하는 폰트.
	static string NotoSansFont = "Font/NotoSans-Bold";
	static string IgnoreAtlasLanguage = "ph";
	static string IgnoreAtlasReplaceLanguage = "en";

    UILabel label;
    UISprite sprite;

    int MyIndex = -1;

    public ENUM_NGUI_BUNDLE_TYPE BundleType;

    //리소스 참조(필드네임)
    public string AssetName;

    //번들 네임
    public string BundleName;

	//Localization 타입
	public bool Localization;

    void Awake()
    {
		// An empty AssetName falls back to the bundle name; the flag is kept so that the localized
		// bundle name can follow the asset name below.
		bool IsNullOrEmpty = string.IsNullOrEmpty(AssetName);
        if (IsNullOrEmpty)
        {
            AssetName = BundleName;
        }

		if (Localization == true) {
			string GameLanguage = SingleInstance<GameManager>.Instance.GameLanguage;

			//필리핀 지원X, 지원하는 문자열로 고쳐준다.
			if (BundleType == ENUM_NGUI_BUNDLE_TYPE.UIATLAS && GameLanguage.CompareTo (IgnoreAtlasLanguage) == 0) {
				GameLanguage = IgnoreAtlasReplaceLanguage;
			}

			// Example: BundleName "Atlas_{lang}" with no AssetName and language en gives
			// "Atlas_en" for both names.
			AssetName = AssetName.Replace ("{lang}", GameLanguage);

			if (IsNullOrEmpty) {
				BundleName = AssetName;
			} else {
				BundleName = BundleName.Replace ("{lang}", GameLanguage);
			}
		}

        switch (BundleType)
        {
            case ENUM_NGUI_BUNDLE_TYPE.UIATLAS:
                sprite = GetComponent<UISprite>();
                break;

            case ENUM_NGUI_BUNDLE_TYPE.UIFONT:
                label = GetComponent<UILabel>();
                break;
        }

        loadAssetBundle();
    }

    public void loadAssetBundle()
    {
        // Nothing loads when no bundle name is set or when the matching component was not found.
        if (string.IsNullOrEmpty(BundleName) == false)
        {
            switch (BundleType)
            {
                case ENUM_NGUI_BUNDLE_TYPE.UIATLAS:
                    {
                        if (sprite != null)
                        {
                            sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>
                            (AssetName, BundleName);
                        }
                    }
                    break;

                case ENUM_NGUI_BUNDLE_TYPE.UIFONT:
                    {
                        if (label != null)
                        {
							// For this font name, a TrueType font from Resources is used instead
							// of a bitmap font from a bundle.
							if (BundleName.CompareTo (IgnoreBundleName) == 0) {
								label.trueTypeFont = Resources.Load<Font> (NotoSansFont);
							} else {
								label.bitmapFont = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIFont>
									(AssetName, BundleName);
							}

                        }
                    }
                    break;
            }
        }
    }
}
