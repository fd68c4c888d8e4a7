/*
 * Drives a battle-screen button that acts either as the auto-battle toggle or as the pause button,
 * depending on buttonKind. The auto toggle mirrors its state into GameManager.IsAutoStatus, swaps
 * the button sprite and runs a glow effect, and can save "on" or "off" under the "BattleAutoSkill"
 * client-data key. The pause path freezes all battle objects and shows the stage stop popup, or
 * exits play in demo and test modes. A coroutine started on each enable keeps the glow in step
 * with battle state and time scale, while the static isAbleClick gate is shared with other battle
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class StageAutoPause : Common_Cached {
	public enum ButtonKind {
        AUTO = 0,
        PAUSE,
    }
    private bool isAutoOn = false;
    public ButtonKind buttonKind = ButtonKind.AUTO;
    public GameObject stageStopPopup;
    public ButtonOnEffect buttonOnEffect;
    private bool isButtonStatus = false;
    public UIButton thisButton;
    public BoxCollider thisCollider;
    private SceneControl sceneColtrol;
    /// <summary>
    /// Static, so it holds the GameObject of whichever instance ran Start last; when both an AUTO
    /// and a PAUSE button exist, isAbleClick checks only that one.
    /// </summary>
    private static GameObject thisGameObject;
    private string strOnStatus = "on";
    private string strOffStatus = "off";

    private void Start() {
        thisGameObject = cachedGameObject;

        // The pause button is hidden during the scenario tutorial; returning here leaves
        // sceneColtrol unset.
        if (buttonKind == ButtonKind.PAUSE && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn) {
            cachedGameObject.SetActive(false);
            return;
        }

        sceneColtrol = SingleInstance<BattleDataManager>.Instance.getSceneControl();
        // In demo and test modes the pause button becomes an exit button with a 100x100 collider
        // at (-30,-30), and the auto-state restore below is skipped for both kinds.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
            case BattleStageMode.DEMO_CREATURE:
            case BattleStageMode.TEST_MODE:
                if (buttonKind == ButtonKind.PAUSE) {
                    thisButton.normalSprite = "v1_exit_btn";
                    thisCollider.size = new Vector3(100, 100, 0);
                    cachedTransform.localPosition = new Vector3(-30, -30, 0);
                }
                return;
        }

        // Only an already-on global flag is restored; an off state keeps the default sprite.
        if (SingleInstance<GameManager>.Instance.IsAutoStatus && buttonKind == ButtonKind.AUTO) {
            isAutoOn = SingleInstance<GameManager>.Instance.IsAutoStatus;
            setAutoImg(isAutoOn);
        }
    }

    /// <summary>
    /// Only the exact saved value "on" turns auto on; a null, empty or any other value turns it
    /// off, and the result goes to both GameManager and the button.
    /// </summary>
    public void UpdateAutoSkillStatus() {
        string userAutoConfirmStatus = SingleInstance<ClientDataManager>.Instance.getUserClientData("BattleAutoSkill");
        bool isAutoConfirmOn = false;
        string autoStatus = strOffStatus;

        if (string.IsNullOrEmpty(userAutoConfirmStatus) == false && userAutoConfirmStatus.CompareTo(strOnStatus) == 0) {
            isAutoConfirmOn = true;
            autoStatus = strOnStatus;
        }

        SingleInstance<GameManager>.Instance.IsAutoStatus = isAutoConfirmOn;
        setAutoImg(isAutoConfirmOn);
        isAutoOn = isAutoConfirmOn;
    }

    /// <summary>
    /// With isUpdateImage false the flag changes without touching the sprite; the value is
    /// persisted only when isSaveDB is true.
    /// </summary>
    public void AutoControl(bool isAutoStatus, bool isSaveDB = false, bool isUpdateImage = true) {
        isAutoOn = isAutoStatus;
        SingleInstance<GameManager>.Instance.IsAutoStatus = isAutoOn;
        if (isUpdateImage)
            setAutoImg(isAutoOn);

        if (isSaveDB) {
            string autoMode = strOnStatus;
            if (isAutoStatus == false) {
                autoMode = strOffStatus;
            }

            SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleAutoSkill", autoMode);
        }
    }

    /// <summary>
    /// Does nothing for the PAUSE kind; isButtonStatus records whether the glow is running so the
    /// coroutine knows when to start or stop it.
    /// </summary>
    private void setAutoImg(bool isOn) {
        if (buttonKind == ButtonKind.AUTO) {
            isAutoOn = isOn;

            if (isAutoOn) {
                thisButton.normalSprite = "v1_auto_btn_on";
                buttonOnEffect.StartEffect(50, 1);
                isButtonStatus = true;

            } else {
                thisButton.normalSprite = "v1_auto_btn_off";
                buttonOnEffect.StopEffect();
                isButtonStatus = false;
            }
        }
    }

    void StopObjects() {
        SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
    }

    private void OnEnable() {
        // Stopping by name before starting keeps at most one checkButtonOnEffect loop running
        // after repeated enables.
        StopCoroutine("checkButtonOnEffect");
        StartCoroutine("checkButtonOnEffect");
    }

    /// <summary>
    /// Clicks are refused during the tutorial, when the tracked GameObject is inactive, while play
    /// is paused, or when no battle is running.
    /// </summary>
    public static bool isAbleClick() {
        if (SingleInstance<GameManager>.Instance.IsScenarioTutorialOn
          || (thisGameObject != null && thisGameObject.activeSelf == false)) {
            return false;
        }

        bool isAble = true;
        if (SingleInstance<BattleStageManager>.Instance.isPlayGamePause || SingleInstance<BattleDataManager>.Instance.isBattleStatus == false) {
            isAble = false;
        }

        return isAble;
    }

    
    private void OnClick() {
        if (isAbleClick() == false){
            return;
        }

        if (buttonKind == ButtonKind.AUTO) {

            // Flips the current state and saves it, so the choice outlives this battle.
            bool newAutoStatus = true;
            if (isAutoOn) {
                newAutoStatus = false;
            }

            AutoControl(newAutoStatus, true, true);


        } else if (buttonKind == ButtonKind.PAUSE) {

             ClickInfoPause();
        }
    }


    private void ClickInfoPause() {


        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {

            case BattleStageMode.DEMO_CREATURE:
            case BattleStageMode.TEST_MODE:
                SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
                return;
        }

        // pause
        StopObjects();
        // Objects are stopped before the popup opens so the battle cannot advance behind it.
        PopupInstance<StageStopPopup>.Show();
    }

    IEnumerator checkButtonOnEffect() {
        while (true) {

            if (buttonOnEffect != null) {

                // The glow is stopped while the battle is not running or time is frozen (timeScale
                // 0), and restarted once play resumes; isButtonStatus stops StartEffect or
                // StopEffect from being called every frame.
                if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == false
                    || Time.timeScale <= 0) {
                    if (isAutoOn && isButtonStatus) {
                        isButtonStatus = false;
                        buttonOnEffect.StopEffect();
                    }

                } else if (isAutoOn && isButtonStatus == false) {
                    isButtonStatus = true;
                    buttonOnEffect.StartEffect(50, 1);
                }
            }

            yield return null;
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
            case BattleStageMode.GUILD_GREAT_BATTLE:
                break;
            default:
                // When the app is backgrounded, the pause button simulates a click so the stop
                // popup is waiting on return, except in GUILD_GREAT_BATTLE; the click still has to
                // pass isAbleClick.
                if (buttonKind == ButtonKind.PAUSE && pauseStatus) {
                    OnClick();
                }
                break;
        }

        

    }
}
