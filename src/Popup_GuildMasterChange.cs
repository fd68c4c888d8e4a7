/*
 * Shows a popup whose label text comes from the localized "GuildMasterGiveText" format filled with
 * a name passed to SetTextInfo. The confirm button calls onClickExit, which is overridden here to
 * leave the guild scene through GuildManager and does not call the base popup exit.
 */
using UnityEngine;

public class Popup_GuildMasterChange : PopupInstance<Popup_GuildMasterChange>
{
    [SerializeField]
    private UIButton _ComfirmButton;

    [SerializeField]
    private UILabel _TextLabel;

    static Popup_GuildMasterChange()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildMasterChange/Popup_GuildMasterChange";
    }

    protected override void onInit()
    {
        base.onInit();

        EventDelegate ed = new EventDelegate();
        ed.Set(this, "onClickExit");
        _ComfirmButton.onClick.Add(ed);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public void SetTextInfo(string name)
    {
        _TextLabel.text = CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildMasterGiveText"), name).ToString();
    }

    protected override void onClickExit()
    {
        SingleInstance<GuildManager>.Instance.ExitGuildScene();
    }
}
