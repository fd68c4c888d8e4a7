/*
 * Lets the player type a coupon key and redeem it. Confirm posts the key to the coupon endpoint,
 * and ResponseCoupon either opens the item mail on success or shows a message for the server's
 * error code. Every reply then closes this popup. An input handler strips a trailing hyphen as the
 * player types.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_Coupon : PopupInstance<Popup_Coupon>
{
    static Popup_Coupon()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;

        _PopupName = "Prefabs/UI/Popup/Popup_Coupon/Popup_Coupon";
    }

    public UIButton ConfirmBtn;
    public UIButton CancelBtn;
    public UIInput CouponInput;

    /// <summary>
    /// Wires the two buttons once; cancel simply closes the popup.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        EventDelegate ConfirmDelegate = new EventDelegate(this, "onClickConfirm");
        ConfirmBtn.onClick.Add(ConfirmDelegate);

        EventDelegate CancelDelegate = new EventDelegate(this, "onClickExit");
        CancelBtn.onClick.Add(CancelDelegate);
    }

    /// <summary>
    /// Registers the input change handler and empties the field each time the popup's UI is
    /// refreshed.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        EventDelegate CouponInputEvent = new EventDelegate(this, "onChangeValue");
        CouponInput.onChange.Add(CouponInputEvent);

        CouponInput.value = null;
    }

    /// <summary>
    /// Only the last character is checked, so "ABC-" becomes "ABC" while a hyphen elsewhere in the
    /// text is kept.
    /// </summary>
    private void onChangeValue()
    {
        if (CouponInput.value.Length > 0 && CouponInput.value[CouponInput.value.Length - 1] == '-')
        {
            CouponInput.value = CouponInput.value.Remove(CouponInput.value.Length - 1);
        }
    }

    /// <summary>
    /// Sends the text exactly as entered; length problems come back from the server as
    /// coupon_length_error.
    /// </summary>
    private void onClickConfirm()
    {
        Dictionary<string, string> coupon = new Dictionary<string, string>();

        coupon.Add("coupon_key", CouponInput.value);

        SingleInstance<NetworkManager>.Instance.requestApi("game_coupon/coupon_use.php", coupon, ResponseCoupon);
    }

    /// <summary>
    /// No "error" node means success. The two date cases insert the server's enable_date into their
    /// text, and any unlisted code falls back to the CouponNoEnable message.
    /// </summary>
    private void ResponseCoupon(JSONNode data)
    {
        JSONNode errNode = data["error"];

        if (errNode == null)
        {
            MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
        }

        else
        {
            switch (errNode.Value)
            {
                case "coupon_key_error":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponKeyError"));
                    break;

                case "coupon_no_enable":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponNoEnable"));
                    break;

                case "coupon_expire":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponExpire"));
                    break;

                case "coupon_already_used":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponAlreadyUsed"));
                    break;

                case "coupon_used_max":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponUsedMax"));
                    break;

                case "coupon_day_interval":
                    string date = data["enable_date"].Value;
                    Popup_Message.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CouponDayInterval"), date).ToString());
                    break;

                case "coupon_length_error":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponLimitLength"));
                    break;

                case "coupon_day_register":
                    string day = data["enable_date"].Value;
                    Popup_Message.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CouponDayRegister"), day).ToString());
                    break;

                default:
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CouponNoEnable"));
                    break;
            }

        }

        onClickExit();
    }
}
