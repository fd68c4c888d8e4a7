/*
 * Provides one selectable cell in the guild-creation grids. SetCreateData fixes its kind and
 * number, picks size, atlas and sprite from them, and stores the owner's callback. On click the
 * cell invokes that callback first, which lets the owner clear the whole group, and then turns on
 * its own selection frame. SetSelected sizes the frame according to the kind.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class Cell_GuildCreateData : Common_Init
{
    public enum GUILD_CREATE_DATA_TYPE
    {
        EMBLEM,
        SYMBOL,
        COLOR
    }

    [SerializeField]
    private UISprite _Sprite;

    [SerializeField]
    private UISprite _SelectSprite;
    [SerializeField]
    private UIButton _Button;

    private Action<GUILD_CREATE_DATA_TYPE, int> _EmblemSelectCallback;
    private int _TypeNo;
    private GUILD_CREATE_DATA_TYPE _Type;

    public GUILD_CREATE_DATA_TYPE Type
    {
        get
        {
            return _Type;
        }
    }

    public int TypeNo
    {
        get
        {
            return _TypeNo;
        }
    }

    /// <summary>
    /// The button is bound by method name, with itself as the parameter.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
        
        EventDelegate onClickCheck = new EventDelegate();
        onClickCheck.Set(this, "OnClickButton");
        onClickCheck.parameters[0].value = _Button;
        _Button.onClick.Add(onClickCheck);

    }

    protected override void onStart()
    {
        base.onStart();

    
    }

    /// <summary>
    /// Must be called before the cell is clicked, since OnClickButton invokes the stored callback.
    /// The selection frame starts hidden. The same name serves as bundle and object for the atlas.
    /// The sprite name is the pattern filled with the number, e.g. COLOR 3 gives "color_03" and
    /// EMBLEM 5 gives "emblem_bg_5".
    /// </summary>
    public void SetCreateData(GUILD_CREATE_DATA_TYPE type, int typeNo, Action<GUILD_CREATE_DATA_TYPE, int> callBack)
    {
        _Type = type;
        _TypeNo = typeNo;
        _EmblemSelectCallback = callBack;
        _SelectSprite.cachedGameObject.SetActive(false);


        string bundleString = string.Empty;
        string bundleScene = string.Empty;
       

        switch (_Type)
        {
            case GUILD_CREATE_DATA_TYPE.EMBLEM:
                _Sprite.width = 132;
                _Sprite.height = 156;
                bundleString = "UI_Guild_Emblem_Atlas";
                bundleScene = "emblem_bg_{0}";
                break;

            case GUILD_CREATE_DATA_TYPE.SYMBOL:
                _Sprite.width = 132;
                _Sprite.height = 156;
                bundleString = "UI_Guild_Emblem_Atlas";
                bundleScene = "emblem_symbol_1_{0}";
                break;

            case GUILD_CREATE_DATA_TYPE.COLOR:
                _Sprite.width = 80;
                _Sprite.height = 80;
                bundleString = "UI_Guild_New_Popup_Atlas";
                bundleScene = "color_0{0}";
                break;
        }
        _Sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundleString, bundleString);

        _Sprite.spriteName = CommonNew.StrBuilder2.AppendFormat(bundleScene, _TypeNo).ToString();
    }

    /// <summary>
    /// Emblem and symbol cells share a square frame, while color cells use a smaller circular one.
    /// Turning off only hides the frame.
    /// </summary>
    public void SetSelected(bool isOn)
    {
        if (isOn)
        {
            _SelectSprite.cachedGameObject.SetActive(true);
            switch (_Type)
            {
                case GUILD_CREATE_DATA_TYPE.EMBLEM:
                case GUILD_CREATE_DATA_TYPE.SYMBOL:
                    _SelectSprite.spriteName = "box_select";
                    _SelectSprite.width = 230;
                    _SelectSprite.height = 230;
                    break;
                case GUILD_CREATE_DATA_TYPE.COLOR:
                    _SelectSprite.spriteName = "circle_select";
                    _SelectSprite.width = 120;
                    _SelectSprite.height = 120;
                    break;
            }
        }
        else
        {
            _SelectSprite.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The order matters: the callback clears every frame in the group, and then this cell re-marks
    /// itself as selected.
    /// </summary>
    private void OnClickButton(UIButton targetButton)
    {
        _EmblemSelectCallback.Invoke(_Type, _TypeNo);
        SetSelected(true);
    }
}
