/*
 * Skill tooltip that builds NGUI color-tagged text: the name in white, then the cooldown in red
 * inside parentheses using the "CoolTime" format, a blank line and the comment in white. It then
 * sizes its background sprite to the label plus 40 in each dimension and repositions itself.
 */
using UnityEngine;

public class Popup_SkillToolTip : Tooltip<Popup_SkillToolTip> {
    UISprite BgSprite;
    UILabel TextLabel;

    static Popup_SkillToolTip() {
        _IsPreventTouch = false;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_SkillToolTip";
        _PosType = ENUM_POSITION_TYPE.VERTICAL;
    }

    protected override void onInit()
    {
        base.onInit();

        // The background is the sprite on this object, and the text goes to the first UILabel
        // found among its children.
        BgSprite = GetComponent<UISprite>();
        TextLabel = GetComponentInChildren<UILabel>();
    }


    public void setToolTip(string Name, float CoolTime , string Comment)
    {
        var Builder = CommonNew.StrBuilder;
        Builder.AppendFormat("[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE)) ,Name );
        Builder.AppendFormat("[{0}](", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
        // The cooldown shows at most two decimals. 1.5 prints as "1.5", 2.0 as "2" and 0.333 as
        // "0.33".
        Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CoolTime"), CoolTime.ToString("0.##"));
        Builder.AppendFormat(")[-]");
        Builder.AppendFormat("\n\n[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE)), Comment);        

        TextLabel.text = Builder.ToString();

        // The background is sized from the label after its text is set, so it grows with the
        // content, for example a 200 by 60 label gives 240 by 100.
        BgSprite.width = TextLabel.width + 40;
        BgSprite.height = TextLabel.height + 40;

        // Repositioning runs last so that placement uses the updated background size.
        Reposition();
    }
}
