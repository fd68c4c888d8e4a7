/*
 * Shows a stop-auto-repeat button only on adventure stages that have repeat data, with the
 * player's repeat count shown against the allowed maximum. Clicking it freezes the battle and asks
 * for confirmation. Confirming clears the repeat data and hides the button, and either way the
 * battle resumes.
 */
using UnityEngine;

public class StageAutoRepeatButton : Common_Cached {

    public UILabel StageRepeatCountLabel;
    private UILabel StageRepeatLabel;

    private void Start() {
        StageRepeatLabel = cachedTransform.Find("Label").GetComponent<UILabel>();

        // The button is hidden outside ADVENTURE or when no StageRepeatData exists, though the
        // labels below are still filled in.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
            case BattleStageMode.ADVENTURE:
                if (SingleInstance<PlayGameManager>.Instance.StageRepeatData == null) {
                    cachedGameObject.SetActive(false);
                }
                break;
            default:
                cachedGameObject.SetActive(false);
                break;
        }



        Color repeatCountColor = Color.white;
        // Red only when the count is strictly above the maximum: 5/5 stays white, 6/5 turns red.
        if (MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount > SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount) {
            repeatCountColor = Color.red;
        }

        // Builds an NGUI color-tagged string, such as "([ffffff]3[-]/10)" for count 3 of 10.
        StageRepeatCountLabel.text = CommonNew.StrBuilder.AppendFormat("([{0}]{1}[-]/{2})",
            NGUIText.EncodeColor24(repeatCountColor),
            MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount,
            SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount)
            .ToString();

        StageRepeatLabel.text = SingleInstance<StringManager>.Instance.getString("PlayGameAutoStop");
    }

    public void OnClick() {
        if (StageAutoPause.isAbleClick() == false)
            return;

        SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
        var confirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
        confirmPopup.setPopupConfirm(SingleInstance<StringManager>.Instance.getString("PlayStageRepeatMessage"),
            Color.white,
            string.Empty,
            SingleInstance<StringManager>.Instance.getString("Confirm"),
            onClickCallback);

        // Resumes the battle when the popup is closed without confirming.
        confirmPopup.exitCallback = RecoverBattleSpeed;
    }

    /// <summary>
    /// The confirm path resumes the battle, hides the button and drops the repeat data so no
    /// further repeats run.
    /// </summary>
    void onClickCallback() {
        RecoverBattleSpeed();
        cachedGameObject.SetActive(false);
        SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
    }

    void RecoverBattleSpeed() {
        SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
    }
}
