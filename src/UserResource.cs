/*
 * Displays one player resource, chosen by ResourceType, as a label whose value UpdateResource
 * pulls from AccountManager's player. For stamina it shows current/max and a countdown instead.
 * The ChargeTime coroutine refreshes these every half second between onUse and onNotUse, and it
 * stops once stamina is full. Clicking opens the shop on a matching tab, or a guide popup for
 * medals; other types do nothing on click.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UserResource : Common_Init
{

    public UILabel _ResourceLabel;
    int _ResourceValue;

    /// <summary>
    /// Size of the widget, captured in onInit; it stays zero when no UIWidget is attached.
    /// </summary>
    Vector2 _ResourceSize = new Vector2(0f, 0f);
    float _ResourceGapValue = 0f;
    public UILabel _TimeLabel;

    BoxCollider collider;

	public Item.ENUM_ITEM_BUY_TYPE ResourceType;
    public bool isClick = true;

    #region property

    int ResourceValue
    {
        get { return _ResourceValue; }
        set
        {
            _ResourceValue = value;
            // The displayed number adds the gap and truncates: a value of 100 with a gap of 5.7
            // shows 105.
            int Value = (int)(ResourceValue +_ResourceGapValue);
            // Zero is excluded because "#,#" formats 0 as an empty string. Positive values get
            // group separators, so 12345 becomes 12,345 in a comma culture, while zero and
            // negatives print plainly.
            if (Value > 0)
            {
                _ResourceLabel.text = Value.ToString("#,#"); ;
            }
            else
            {
                _ResourceLabel.text = Value.ToString();
            }
        }
    }

    public float ResourceGapValue
    {
        get { return _ResourceGapValue; }
        set
        {
            _ResourceGapValue = value;
            // Self-assignment reruns the ResourceValue setter so the label reflects the new gap.
            ResourceValue = ResourceValue;
        }
    }

    public Vector2 ResourceSize
    {
        get { return _ResourceSize; }
    }
    #endregion


    protected override void onInit()
    {
        base.onInit();
        UIButton btn = GetComponent<UIButton>();

        if (btn != null)
        {
            EventDelegate EventData = new EventDelegate();
            // Bound by method name, so onClickAdd must stay public and keep this exact name.
            EventData.Set(this, "onClickAdd");
            btn.onClick.Add(EventData);
        }


        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            _ResourceSize = widget.localSize;


        collider = GetComponent<BoxCollider>();
        // The collider state follows isClick, so a non-clickable resource ignores touches.
        EnableCollider(isClick);
    }

    public void EnableCollider(bool IsEnable) {
        if (collider != null)
        {
            collider.enabled = IsEnable;
        }
    }



    protected override void onUse()
    {
        base.onUse();
		if (ResourceType == Item.ENUM_ITEM_BUY_TYPE.STAMINA)
        {
            // Started by string so that StopCoroutine with the same string can stop it in onNotUse
            // and UpdateResource.
            StartCoroutine("ChargeTime");
        }

    }

    protected override void onNotUse()
    {
        base.onNotUse();
		if (ResourceType == Item.ENUM_ITEM_BUY_TYPE.STAMINA)
        {
            StopCoroutine("ChargeTime");
        }
    }

    public void UpdateResource()
    {
        switch (ResourceType)
        {
		case Item.ENUM_ITEM_BUY_TYPE.MEDAL:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.Medal.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.GOLD:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.CASH:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.Cash.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.STAMINA:

            double NextChargingTime = MonoSingleInstance<AccountManager>.Instance.Player.StaminaTime;
			// The int cast happens before the modulo: a difference of 400.5 seconds with
			// PerStaminaTime 300 gives 400 % 300 = 100, shown as 1:40.
			int RestTime = (int)(MonoSingleInstance<AccountManager>.Instance.Player.StaminaTime - SingleInstance<GameManager>.Instance.NowTime) % SingleInstance<GameManager>.Instance.PerStaminaTime;
            int Stamina = MonoSingleInstance<AccountManager>.Instance.Player.Stamina;
            // A StaminaTime in the future means charging is still in progress; otherwise the label
            // shows MAX.
            if (NextChargingTime > SingleInstance<GameManager>.Instance.NowTime)
            {
                // 스테미나 충전되는 중.
                _TimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1:00}", RestTime / 60, RestTime % 60).ToString();
            }
            else
            {// 스테미나 Max 상태.
                _TimeLabel.text = "MAX";

                // Ends the half-second polling once there is nothing left to count down.
                StopCoroutine("ChargeTime");
            }

            // Stamina bypasses ResourceValue, so ResourceGapValue has no effect on this label.
            _ResourceLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", Stamina, MonoSingleInstance<AccountManager>.Instance.Player.StaminaMax).ToString();

            break;
		case Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.GiantPoint.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.GARNET:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.Garnet.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.BEYOND:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.BeyondPiece.Value;
            break;
		case Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN:
            ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.GuildCoin.Value;
            break;
        }
    }

    public void onClickAdd()
    {
        switch (ResourceType)
        {
		case Item.ENUM_ITEM_BUY_TYPE.CASH:
            {
                Popup_Shop SShop = PopupInstance<Popup_Shop>.Show();
                SShop.FirstSelectTab = SShop.CashTab;
            }
            break;
		case Item.ENUM_ITEM_BUY_TYPE.GOLD:
            {
                Popup_Shop SShop = PopupInstance<Popup_Shop>.Show();
                SShop.FirstSelectTab = SShop.GoldTab;
            }
            break;
		case Item.ENUM_ITEM_BUY_TYPE.STAMINA:
            {
                Popup_Shop SShop = PopupInstance<Popup_Shop>.Show();
                SShop.FirstSelectTab = SShop.StaminaTab;
            }
            break;
		case Item.ENUM_ITEM_BUY_TYPE.MEDAL:
            // Looks up the message and button data in AccountManager's ResourceLeakCallback by
            // ResourceType, so an entry for MEDAL must exist.
            PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[ResourceType].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[ResourceType].BtnData);
            break;
        }
    }

    IEnumerator ChargeTime()
    {
        while (true)
        {
            // Skips the refresh while there is no time label or StaminaTime is not positive, but
            // keeps looping.
            if (_TimeLabel != null && MonoSingleInstance<AccountManager>.Instance.Player.StaminaTime > 0)
            {
                // UI update
                UpdateResource();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
