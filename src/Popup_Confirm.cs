/*
 * Runs a confirmation popup that shows a message, an optional price and quantity counter, and
 * either one confirm button or confirm plus cancel. Each public setter ends in setPopupMessage,
 * which fills the labels, picks the button layout and sizes the background with RepositionMessage.
 * For BUY and SELL, confirm runs PopupTypeCallback to send a server request, and responseApi later
 * calls the data callback and the plain callback. Otherwise confirm calls the plain callback
 * directly. ShowProcess clears both callbacks, so a setter must be called after it or its callback
 * is lost.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class Popup_Confirm : PopupInstance<Popup_Confirm>
{
    static Popup_Confirm()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Confirm";
    }

    public UILabel MessageLabel;
    public UIButton ConfirmButton;
    public UIButton CancelButton;
    public UISprite PriceBg;
    /// <summary>
    /// Found on the confirm button in onInit; its text is replaced by every setPopupMessage call.
    /// </summary>
    protected UILabel ConfirmLabel;
    public UISprite CountBg;
    public UILabel CountLabel;
    public UIEventTrigger LeftPageBtn;
    public UIEventTrigger RightPageBtn;
    public UIEventTrigger LeftPage10Btn;
    public UIEventTrigger RightPage10Btn;

    /// <summary>
    /// The popup's own sprite; RepositionMessage sets its height to the computed total.
    /// </summary>
    private UISprite BgSprite;
    /// <summary>
    /// Plain confirm callback; CallResponseCallback invokes it and then clears it.
    /// </summary>
    private System.Action responseCallback0;

    /// <summary>
    /// One enumerator made once in onInit, so the press handlers start and the release handlers
    /// stop the same loop.
    /// </summary>
    private IEnumerator PageRoutineFunc;
    /// <summary>
    /// Step applied per tick by PageRoutine: -10, -1, 1 or 10, depending on the button held.
    /// </summary>
    private int PageIncreaseValue;
    /// <summary>
    /// Upper bound of Count; PageRoutine wraps past it back to 1.
    /// </summary>
    private int MaxCount;

    public enum ENUM_POPUPCONFIRM_TYPE
    {
        NONE,
        BUY,
        SELL
    }

    private ENUM_POPUPCONFIRM_TYPE _PopupType;
    private ENUM_POPUPCONFIRM_TYPE PopupType
    {
        get { return _PopupType; }
        set { _PopupType = value; }
    }

    private CommonPrice Price; 
    /// <summary>
    /// Quantity shown in CountLabel and multiplied into the displayed price.
    /// </summary>
    private int Count;
    /// <summary>
    /// Unit price; zero makes UpdatePrice show the free label instead of a total.
    /// </summary>
    private float _PriceValue;
    private Item.ENUM_ITEM_BUY_TYPE _PriceType;

    private ProductInterface _UserProduct;
    private ProductInterface UserProduct
    {
        get { return _UserProduct; }
        set { _UserProduct = value; }
    }

    /// <summary>
    /// Receives the raw server response before the plain callback runs.
    /// </summary>
    private System.Action<JSONNode> _ResponseDataCallback;

    /// <summary>
    /// Changes only the x positions; RepositionMessage sets the y positions. Two-button mode puts
    /// confirm at x=115 and cancel at x=-115, and one-button mode centres confirm and hides cancel.
    /// </summary>
    private void ButtonPosition(bool IsCancel)
    {
        if (IsCancel)
        {
            Vector3 Pos = ConfirmButton.cachedTransform.localPosition;
            Pos.x = 115f;
            ConfirmButton.cachedTransform.localPosition = Pos;

            CancelButton.cachedGameObject.SetActive(true);
            Pos = CancelButton.cachedTransform.localPosition;
            Pos.x = -115f;
            CancelButton.cachedTransform.localPosition = Pos;
        }

        else
        {
            Vector3 Pos = ConfirmButton.cachedTransform.localPosition;
            Pos.x = 0f;
            ConfirmButton.cachedTransform.localPosition = Pos;

            CancelButton.cachedGameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Caches child components, resets Count to 1, and wires the step buttons to start the counter
    /// on press and stop it on release.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        Price = PriceBg.GetComponent<CommonPrice>();
        ConfirmLabel = ConfirmButton.GetComponentInChildren<UILabel>();
        BgSprite = GetComponent<UISprite>();

        Count = 1;

        /** 페이지 버튼 */
        EventDelegate LEventDelegate = new EventDelegate(this, "onClickPage");
        // Becomes the int argument of onClickPage, so this button steps by -1.
        LEventDelegate.parameters[0].value = -1;
        LeftPageBtn.onPress.Add(LEventDelegate);

        EventDelegate RPageAdd = new EventDelegate(this, "onClickPage");
        RPageAdd.parameters[0].value = 1;
        RightPageBtn.onPress.Add(RPageAdd);

        EventDelegate LeftPageRelease = new EventDelegate(this, "onUnPressPage");
        LeftPageBtn.onRelease.Add(LeftPageRelease);

        EventDelegate RightPageRelease = new EventDelegate(this, "onUnPressPage");
        RightPageBtn.onRelease.Add(RightPageRelease);


        EventDelegate L10PageBtn = new EventDelegate(this, "onClickPage");
        L10PageBtn.parameters[0].value = -10;
        LeftPage10Btn.onPress.Add(L10PageBtn);

        EventDelegate R10PageBtn = new EventDelegate(this, "onClickPage");
        R10PageBtn.parameters[0].value = 10;
        RightPage10Btn.onPress.Add(R10PageBtn);

        EventDelegate LeftPage10Release = new EventDelegate(this, "onUnPressPage");
        LeftPage10Btn.onRelease.Add(LeftPage10Release);

        EventDelegate RightPage10Release = new EventDelegate(this, "onUnPressPage");
        RightPage10Btn.onRelease.Add(RightPage10Release);

        // Created once and then reused, so a later press resumes the same while loop rather than
        // starting a new one.
        PageRoutineFunc = PageRoutine();
    }

    protected override void onStart()
    {
        base.onStart();

        CancelButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_Confirm", "Close"));
    }

    protected override void ShowProcess()
    {
        base.ShowProcess();

        // Clears callbacks left from an earlier showing so they cannot fire for this one.
        responseCallback0 = null;
        ConfirmTypeCallback = null;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        StartCoroutine(BgEffectRator());

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open"); 
    }

    /// <summary>
    /// BUY shows the buy price and caps the counter at the units the player can afford. A free
    /// product keeps price 0 and type GOLD. SELL shows the sell price with type GOLD. For both, obj
    /// must not be null because UserProduct is dereferenced.
    /// </summary>
    public void setPopupType(ENUM_POPUPCONFIRM_TYPE type, ProductInterface obj, string Message, int ItemCount = 1, System.Action<JSONNode> callback = null, bool IsCount = false, int BuyMaxCount = 1000)
    {
        UserProduct = obj;
        _ResponseDataCallback = callback;

        string ConfirmColorString = (UserProduct != null) ? UserProduct.ProductName : string.Empty;
        string ConfirmString = null;
        Item.ENUM_ITEM_BUY_TYPE ConfirmType = Item.ENUM_ITEM_BUY_TYPE.GOLD;
        float ConfirmValue = 0f;


        switch (type)
        {
            case ENUM_POPUPCONFIRM_TYPE.BUY:

                ConfirmString = SingleInstance<StringManager>.Instance.getString("Buy");

                if (UserProduct.ProductIsBuyFree)
                {
                    ConfirmValue = 0f;
                }
                else
                {
                    ConfirmValue = UserProduct.ProductBuyPrice;
                    ConfirmType = UserProduct.ProductBuyType;

                    // Example: resource 2500 and price 300 give (int)(2500/300)=8, then
                    // Mathf.Min(8, 1000)=8. A price of 0 or less makes the maximum 1.
                    BuyMaxCount = (ConfirmValue > 0) ? Mathf.Min((int)(MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue(ConfirmType) / ConfirmValue), BuyMaxCount) : 1;
                }

                // Must be set before the call below, so setConfirmCallback sees it and shows the
                // cancel button even though a null plain callback is passed.
                ConfirmTypeCallback = PopupTypeCallback;

                break;

            case ENUM_POPUPCONFIRM_TYPE.SELL:

                int RaritySellPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
                ConfirmString = SingleInstance<StringManager>.Instance.getString("Sell");
                ConfirmValue = UserProduct.ProductSellPrice;

                ConfirmTypeCallback = PopupTypeCallback;
                break;
        }

        setPopupConfirmPrice(type, ConfirmColorString, Color.white, Message, ConfirmString, null, ConfirmType, ConfirmValue, IsCount, ItemCount, BuyMaxCount);

        // For MONEY prices, the product itself replaces the price display that UpdatePrice has
        // just drawn.
        if (ConfirmType == Item.ENUM_ITEM_BUY_TYPE.MONEY)
        {
            Price.setPrice(obj);
        }
    }
    
    /// <summary>
    /// type 에 따른 알림창을 띄운다.
    /// </summary>
    public void setPopupType(ENUM_POPUPCONFIRM_TYPE type, ProductInterface obj, int ItemCount = 1, System.Action<JSONNode> callback = null, bool IsCount = false, int BuyMaxCount = 1000)
    {
        string Message = null;

        switch (type)
        {
            case ENUM_POPUPCONFIRM_TYPE.BUY:
                switch (obj.ProductTypeString)
                {
                    case "EQUIP_EXTEND":
                        Message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmBuyExtend"), int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipBagMax"))).ToString();
                        break;

                    case "CREATURE_EXTEND":
                        Message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmBuyExtend"), int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureBagMax"))).ToString();
                        break;

                    default:
                        Message = SingleInstance<StringManager>.Instance.getString("ConfirmBuy");
                        break;
                }
                break;

            case ENUM_POPUPCONFIRM_TYPE.SELL:
                Message = obj.ProductSellMessage;
                break;
        }


        setPopupType(type, obj, Message, ItemCount, callback, IsCount, BuyMaxCount);
    }


    /// <summary>
    /// A plain message with a "Confirm" button, no price and no counter. It has one button unless
    /// ConfirmTypeCallback is still set.
    /// </summary>
    public void setMessage(string Message)
    {
        setPopupMessage(ENUM_POPUPCONFIRM_TYPE.NONE, null, SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE), Message, SingleInstance<StringManager>.Instance.getString("Confirm"), null, false, false);
    }

    public void setPopupConfirm(string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback = null)
    {
        setPopupMessage(ENUM_POPUPCONFIRM_TYPE.NONE, SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback, false, false);
    }

    /// <summary>
    /// Shows a price but no counter. MaxCount is 1 and the confirm type stays NONE, so confirm only
    /// runs _Callback.
    /// </summary>
    public void setPopupConfirmPrice(string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, int ItemCount = 1)
    {
        setPopupConfirmPrice(ENUM_POPUPCONFIRM_TYPE.NONE, SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback, PriceType, PriceValue, false, ItemCount, 1);
    }

    /// <summary>
    /// Stores the price, count and limit first, because UpdatePrice and UpdateCount inside
    /// setPopupMessage read these fields.
    /// </summary>
    private void setPopupConfirmPrice(ENUM_POPUPCONFIRM_TYPE Type, string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, bool IsCount, int ItemCount, int _MaxCount)
    {
        _PriceValue = PriceValue;
        _PriceType = PriceType;

        Count = ItemCount;
        MaxCount = _MaxCount;

        setPopupMessage(Type, SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback, true, IsCount);
    }
    
    /// <summary>
    /// Order matters here. The text and the active states must be set before RepositionMessage,
    /// which reads MessageLabel.height and activeSelf.
    /// </summary>
    private void setPopupMessage(ENUM_POPUPCONFIRM_TYPE Type, string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, bool IsPrice, bool IsCount)
    {
        PopupType = Type;

        setMessage(SpecialMsg, specialColor, Msg);

        ConfirmLabel.text = ConfirmMsg;

        setConfirmCallback(_Callback);

        PriceBg.cachedGameObject.SetActive(IsPrice);

        if (IsPrice)
        {
            UpdatePrice();
        }

        CountBg.cachedGameObject.SetActive(IsCount);

        if (IsCount)
        {
            UpdateCount();
        }

        RepositionMessage();
    }

    /// <summary>
    /// With a special message, the text is the special line in the given colour with NGUI bold
    /// markup, then a blank line, then the body.
    /// </summary>
    private void setMessage(string SpecialMsg, Color specialColor, string Msg)
    {
        if (!string.IsNullOrEmpty(SpecialMsg))
        {
            MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b][/c]\n\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
        }

        else
        {
            MessageLabel.text = Msg;
        }
    }

    /// <summary>
    /// The cancel button is shown only when confirming would do something, through either the plain
    /// callback or the typed callback.
    /// </summary>
    public void setConfirmCallback(System.Action _Callback)
    {
        responseCallback0 = _Callback;

        if (responseCallback0 == null && ConfirmTypeCallback == null)
        {
            ButtonPosition(false);
        }

        else
        {
            ButtonPosition(true);
        }
    }

    /// <summary>
    /// Stacks the elements bottom-up: buttons, then count, then price, then the message centred in
    /// the space left. Height is 170 + message + active boxes + 20 per gap, with a minimum of 340.
    /// Example: message 100 and price 60 give 330 + 2·20 = 370. With a button height of 80, the
    /// buttons sit at -185+48+40=-97, and the price centre at -57+20+30=-7.
    /// </summary>
    private void RepositionMessage()
    {
        int TotalHeight = 170 + MessageLabel.height;
        int BottomCount = 0;

        if (PriceBg.cachedGameObject.activeSelf)
        {
            BottomCount++;
            TotalHeight += PriceBg.height;
        }

        if (CountBg.cachedGameObject.activeSelf)
        {
            BottomCount++;
            TotalHeight += CountBg.height;
        }

        TotalHeight = Mathf.Max(TotalHeight + (BottomCount + 1) * 20, 340);

        /** 버튼의 위치 설정 */
        float CurrentHeight = -(float)TotalHeight / 2f + 48f + ConfirmButton.BtnSprite.height / 2;
        ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, CurrentHeight, 0);
        CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, CurrentHeight, 0);

        CurrentHeight += ConfirmButton.BtnSprite.height / 2;

        if (CountBg.cachedGameObject.activeSelf)
        {
            CurrentHeight += 20 + CountBg.height / 2;
            CountBg.cachedTransform.localPosition = new Vector3(CountBg.cachedTransform.localPosition.x, CurrentHeight, 0);

            CurrentHeight += CountBg.height / 2;
        }

        if (PriceBg.cachedGameObject.activeSelf)
        {
            CurrentHeight += 20 + PriceBg.height / 2;
            PriceBg.cachedTransform.localPosition = new Vector3(PriceBg.cachedTransform.localPosition.x, CurrentHeight, 0);
            
            CurrentHeight += PriceBg.height / 2;
        }


        // Centres the message between the top of the stack and the top edge, leaving a 14-unit
        // margin and the label's line spacing. Continuing the example with spacingY 0 gives
        // (185-23-14)/2+23=97.
        CurrentHeight = (TotalHeight / 2 - CurrentHeight - 14f - MessageLabel.spacingY) / 2f + CurrentHeight;
        MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, CurrentHeight, 0);

        BgSprite.height = TotalHeight;
    }


    /// <summary>
    /// The popup closes here straight away. For BUY and SELL, responseApi runs when the reply
    /// arrives and calls onClickExit again.
    /// </summary>
    public void onClickConfirm()
    {
        if(ConfirmTypeCallback != null)
        {
            ConfirmTypeCallback();
        }

        else
        {
            CallResponseCallback();
        }

        onClickExit();
    }

    /// <summary>
    /// Set only by setPopupType for BUY and SELL; cleared in ShowProcess.
    /// </summary>
    private System.Action ConfirmTypeCallback;

    /// <summary>
    /// BUY buys Count units through AccountManager. SELL posts a one-element JSON array of the
    /// product's sell tag as item_no, along with its type string. Both replies go to responseApi,
    /// and NONE sends nothing.
    /// </summary>
    private void PopupTypeCallback()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        switch (PopupType)
        {
            case ENUM_POPUPCONFIRM_TYPE.BUY:
                MonoSingleInstance<AccountManager>.Instance.BuyItem(UserProduct, Count, null, responseApi);
                break;

            case ENUM_POPUPCONFIRM_TYPE.SELL:

                JSONArray arry = new JSONArray();
                arry.Add(UserProduct.ProductTag(ENUM_PRODUCT_ACTION_TYPE.SELL).ToString());

                param.Add("item_no", arry.ToString());
                param.Add("item_type", UserProduct.ProductTypeString);

                SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", param, responseApi);

                break;
        }
    }



    /// <summary>
    /// Starting the shared routine applies one step at once, then another every 0.1 s until
    /// release.
    /// </summary>
    private void onClickPage(int value)
    {
        PageIncreaseValue = value;
        StartCoroutine(PageRoutineFunc);
    }

    private void onUnPressPage()
    {
        StopCoroutine(PageRoutineFunc);
    }

    /// <summary>
    /// Wraps to the opposite end rather than by remainder. Count 3 with -10 becomes MaxCount. With
    /// MaxCount 8, Count 5 with +10 gives 15, which is over 8, so it becomes 1.
    /// </summary>
    private IEnumerator PageRoutine()
    {
        while (true)
        {
            if (PageIncreaseValue < 0)
            {
                Count = (Count + PageIncreaseValue) <= 0 ? MaxCount : Count + PageIncreaseValue;
            }

            else
            {
                Count = (Count + PageIncreaseValue) > MaxCount ? 1 : Count + PageIncreaseValue;
            }

            UpdateCount();

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void UpdateCount()
    {
        CountLabel.text = Count.ToString();

        UpdatePrice();
    }

    /// <summary>
    /// A non-zero price shows unit × Count, for example 300 × 4 = 1200 of _PriceType.
    /// </summary>
    private void UpdatePrice()
    {
        if (_PriceValue == 0)
        {
            Price.setFreeLabel(SingleInstance<StringManager>.Instance.getString("Free"));
        }

        else
        {
            Price.setPrice(_PriceValue * Count, _PriceType);
        }
    }

    /// <summary>
    /// Runs for any reply, with no error check here: the data callback, then the plain callback,
    /// then close.
    /// </summary>
    private void responseApi(JSONNode data)
    {
        if (_ResponseDataCallback != null)
        {
            _ResponseDataCallback(data);
        }

        CallResponseCallback();
        onClickExit();
    }

    /// <summary>
    /// Nulling after the call means the same callback cannot fire twice in one showing.
    /// </summary>
    private void CallResponseCallback()
    {
        if (responseCallback0 != null)
        {
            responseCallback0();
        }

        responseCallback0 = null;
    }

    /// <summary>
    /// A later UpdatePrice with a zero price overwrites this label with the "Free" string.
    /// </summary>
    public void setFreeLabel(string label)
    {
        Price.setFreeLabel(label);
    }
}
