/*
 * Drives one guild battle-mode entry. GateType is set per instance and picks which open indicator
 * is shown and how the gate and tip buttons react. For GREAT_BATTLE only, a gate click first
 * checks whether the player's guild is closed: if so it shows a confirm popup, otherwise it calls
 * the guild_nantoo_in.php API, and the reply's nantoo_status field picks which popup opens. After
 * that reply, the shared GuildManager list of great-battle total users is cleared unless the
 * status is play.
 */
using UnityEngine;
using SimpleJSON;

public class GuildBattleModeGate : Common_Init
{
    /// <summary>
    /// Set per gate instance. onInit reads it once to pick the indicator, and each click handler
    /// switches on it again, so changing it after init changes click behaviour but not the shown
    /// indicator.
    /// </summary>
    public GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE GateType;

    // Component
    [SerializeField]
    private UIButton GateButton;
    [SerializeField]
    private UILabel TimeLabel;
    [SerializeField]
    private UILabel OpenLabel;
    [SerializeField]
    private UISprite OpenSprite;
    [SerializeField]
    private UIButton TipButton;

    /// <summary>
    /// Wires both buttons through NGUI EventDelegate by method name, so the strings must match the
    /// handler methods below.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        EventDelegate openGradeBattleBtnDelegate = new EventDelegate();
        openGradeBattleBtnDelegate.Set(this, "OnClickGateBtn");
        GateButton.onClick.Add(openGradeBattleBtnDelegate);

        openGradeBattleBtnDelegate = new EventDelegate();
        openGradeBattleBtnDelegate.Set(this, "OnClickTipButton");
        TipButton.onClick.Add(openGradeBattleBtnDelegate);

        // HOLY_PLACE_OCCUPATION and GIANT_BATTLE show the sprite and hide the label, and
        // GREAT_BATTLE does the reverse; any other value leaves both as the prefab has them.
        switch(GateType)
        {
            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.HOLY_PLACE_OCCUPATION:
                OpenLabel.cachedGameObject.SetActive(false);
                OpenSprite.cachedGameObject.SetActive(true);
                break;
            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GREAT_BATTLE:
                OpenLabel.cachedGameObject.SetActive(true);
                OpenSprite.cachedGameObject.SetActive(false);
                break;
            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GIANT_BATTLE:
                OpenLabel.cachedGameObject.SetActive(false);
                OpenSprite.cachedGameObject.SetActive(true);
                break;
        }
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// Only GREAT_BATTLE acts on a click; the other two cases do nothing here.
    /// </summary>
    private void OnClickGateBtn()
    {
        switch (GateType)
        {
            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.HOLY_PLACE_OCCUPATION:
                break;

            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GREAT_BATTLE:
                // A closed guild gets a confirm popup with the GuildClosedContent text and no
                // callback, and no request is sent.
                if(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.IsGuildClosed)
                {
                    Popup_Confirm confirmPopup = PopupInstance<Popup_Confirm>.Show();
                    confirmPopup.setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildClosedContent"),
                                        SingleInstance<StringManager>.Instance.getString("Confirm"), null);
                }
                else
                    RequestGradeBattleMode();
                break;

            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GIANT_BATTLE:
                break;            
        }
    }

    /// <summary>
    /// Only GREAT_BATTLE opens a tip popup; the other types ignore the tip button.
    /// </summary>
    private void OnClickTipButton()
    {
        switch (GateType)
        {
            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.HOLY_PLACE_OCCUPATION:
                break;

            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GREAT_BATTLE:
                {
                    PopupInstance<Popup_GuildGreatBattleTip>.Show();
                }
                break;

            case GuildCell_BattleMode.ENUM_GUILD_BATTLEMODE.GIANT_BATTLE:
                break;
        }
    }

    /// <summary>
    /// Sends no parameters; the reply is handled in ResponseGreatBattleMode.
    /// </summary>
    private void RequestGradeBattleMode()
    {
        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_in.php", null, ResponseGreatBattleMode);
    }

    /// <summary>
    /// Maps the reply's nantoo_status string to a popup. request opens the squad popup, and play
    /// and result open the great-battle popup as BASIC or RESULT. request_end, none, play_fail and
    /// play_end each show a message popup with its own string key. Any other status opens nothing.
    /// </summary>
    private void ResponseGreatBattleMode(JSONNode data)
    {
        // Stays true for every status except play, unknown statuses included, so the shared user
        // list is kept only on a play reply.
        bool IsGreatBattleClear = true;
        switch (data["nantoo_status"].Value)
        {
            case "request":
                {
                    PopupInstance<Popup_GuildGreatBattleSquad>.Show();
                }
                break;
            case "play":
                {
                    IsGreatBattleClear = false;
                    // popup

                    Popup_GuildGreatBattle beforePopup = PopupInstance<Popup_GuildGreatBattle>.Popup();
                    // The type is set on the instance returned by Popup() before Show() is called.
                    beforePopup.setType(Popup_GuildGreatBattle.ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC);

                    PopupInstance<Popup_GuildGreatBattle>.Show();
                }
                break;
            case "request_end":
                {
                    // message popup
                    Popup_Message endMessage = PopupInstance<Popup_Message>.Show();
                    endMessage.setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleJoinEndMessage"));
                }
                break;
            case "none":
                {
                    // message popup
                    Popup_Message noneMessage = PopupInstance<Popup_Message>.Show();
                    noneMessage.setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleNoneMessage"));
                }
                break;
            case "play_fail":
                {
                    // message popup
                    Popup_Message failMessage = PopupInstance<Popup_Message>.Show();
                    failMessage.setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleJoinFailMessage"));
                }
                break;
            case "play_end":
                {
                    // message popup
                    Popup_Message playEndMessage = PopupInstance<Popup_Message>.Show();
                    playEndMessage.setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattlePlayEndMessage"));
                }
                break;
            case "result":
                {
                    Popup_GuildGreatBattle resultPopup = PopupInstance<Popup_GuildGreatBattle>.Popup();
                    resultPopup.setType(Popup_GuildGreatBattle.ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT);

                    PopupInstance<Popup_GuildGreatBattle>.Show();
                }
                break;
        }

        if (IsGreatBattleClear == true)
            SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Clear();        
    }
}
