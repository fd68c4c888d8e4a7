/*
 * Drives the giant panel of the battle HUD: a soul gauge, a summon button whose background gives
 * way to a timer background while the giant is active, and the giant's skill buttons with cooldown
 * overlays. Start hides the HP side and launches UpdateStatusRator, which polls the assigned giant
 * and the scene's gauge value each frame and starts short fill tweens only when a value changes.
 * SetGiantCreatureInfo assigns the creature and its icons; StartGiantInterface then cross-fades
 * between the soul and HP views and recolors both dragon frames. Most animations run on unscaled
 * time, so they keep moving while time scale is 0; the touch-guide loops are the exception.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class InterfaceGiantArea : Common_Cached
{
    public Common_Cached LeftArea;
    public Common_Cached RightArea;
    public Common_Cached CenterArea;

    public DragonArea LeftDragonArea;
    public DragonArea RightDragonArea;

    public Transform GiantSoulArea;
    public Transform GiantHpArea;
    public UIButton GiantButton;
    public GameObject GiantClickEffectArea;

    public Transform GiantSkillArea;
    public Transform CreatureSkillArea;
    /// <summary>
    /// Null until SetGiantCreatureInfo runs; UpdateStatusRator skips its creature-driven part while
    /// this is null.
    /// </summary>
    public CreatureBasic giantCreature;

    /// <summary>
    /// Collected once in Start from the area's active child widgets; the view switch fades exactly
    /// these.
    /// </summary>
    private UIWidget[] GiantSoulAreaWiget;
    private UIWidget[] GiantHpAreaWiget;
    public UIWidget GiantButtonBgWiget;
    public UIWidget GiantTimerBgWiget;

    public Common_Cached TouchHandObj;
    public UISprite touchGuideSprite1;
    public UISprite touchGuideSprite2;

    private IEnumerator PingPongRator;

    #region SOUL

    public UILabel SoulLabel;
    public UISprite SoulSprite;

    #endregion

    #region SUMMON

    public UISprite GiantHpSprite;

    public UISprite[] SkillSpriteArr;
    public UISprite[] SkillCoolSpriteArr;
    public UILabel[] SkillCoolDownLabelArr;
    /// <summary>
    /// Indexed by button: 0 is Action1, 1 is Action2, 2 is the skill; ClickGiantSkill bounces and
    /// flashes by these indices.
    /// </summary>
    public GameObject[] skillButtonObj = new GameObject[3];
    public ParticleControl[] skillParticleControlArr = new ParticleControl[3];

    public BoxCollider[] SkillBoxColliderArr;

    #endregion

    #region SUMMONGIANT

    public BoxCollider giantSummonCollider;
    public UILabel giantSummonTimerLabel;
    public UISprite giantSummonTimerSprite;
    public UISprite giantSummonGraySprite;

    public UISprite minimiPowerSprite;
    public Common_Action minimiPowerAction;
    public ParticleControl[] minimiPowerParticleControlArr = new ParticleControl[3];

    /// <summary>
    /// Last values seen by UpdateStatusRator; a tween starts only when the polled value differs,
    /// and both start at 0, so an initial value of 0 starts nothing.
    /// </summary>
    private float prevSoulValue;
    private float prevGiantSummonAmount;

    #endregion

    /// <summary>
    /// GiantSoulArea, GiantHpArea and the timer widgets must be assigned, since only GiantSkillArea
    /// is null-checked. Alpha 0 on the HP widgets and timer background is the soul view that
    /// StartGiantInterface(false) also fades to.
    /// </summary>
    private void Start()
    {
        if (GiantSkillArea != null)
        {
            GiantSkillArea.gameObject.SetActive(false);
        }

        GiantSoulAreaWiget = GiantSoulArea.GetComponentsInChildren<UIWidget>();
        GiantHpAreaWiget = GiantHpArea.GetComponentsInChildren<UIWidget>();

        for (var i = 0; i < GiantHpAreaWiget.Length; i++)
        {
            GiantHpAreaWiget[i].alpha = 0;
        }

        GiantTimerBgWiget.alpha = 0;
        giantSummonTimerSprite.fillAmount = 0;

        // Started by name; it yields before its first poll, so polling begins on the next frame.
        StartCoroutine("UpdateStatusRator");

        TouchHandObj.cachedTransform.localPosition = new Vector3(-30f, -30f, 0f);
        touchGuideSprite1.alpha = 0;
        touchGuideSprite2.alpha = 0;

        // Depth 300 draws the guide rings above sibling widgets of lower depth.
        touchGuideSprite1.depth = 300;
        touchGuideSprite2.depth = 300;
    }

    #region Giant Extended

    /// <summary>
    /// Enables or disables every skill button collider at once, which decides whether NGUI delivers
    /// touches to them.
    /// </summary>
    public void SetGiantSkillColliderStatus(bool isOn)
    {
        for (int i = 0; i < SkillBoxColliderArr.Length; i++)
        {
            SkillBoxColliderArr[i].enabled = isOn;
        }
    }

    public void SetGiantSummonColliderStatus(bool isOn)
    {
        giantSummonCollider.enabled = isOn;
    }

    /// <summary>
    /// Eases SoulSprite's fill from its current value to toValue over 0.5 s of unscaled time; a
    /// restart mid-way begins from the partly filled value, so successive changes chain without
    /// jumps.
    /// </summary>
    IEnumerator SoulGageAmountRator(float toValue)
    {
        var lerpTime = 0.5f;
        var currentLerpTime = 0f;


        var startValue = SoulSprite.fillAmount;
        var endValue = toValue;

        while (true)
        {
            var isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            var t = currentLerpTime / lerpTime;
            // Smoothstep easing: t = 0.25 becomes 0.15625 and t = 0.5 stays 0.5, which slows both
            // ends.
            t = t * t * (3f - 2f * t);

            var value = Mathf.Lerp(startValue, endValue, t);
            SoulSprite.fillAmount = value;

            if (isFinish)
            {
                SoulSprite.fillAmount = endValue;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Runs for the life of the component. The summon timer label is cleared every frame and
    /// refilled only while giant mode is on with time left, so it is blank in every other state.
    /// </summary>
    IEnumerator UpdateStatusRator()
    {
        while (true)
        {
            yield return null;

            giantSummonTimerLabel.text = string.Empty;
            if (giantCreature != null)
            {
                if (giantCreature.isGiantModeOn)
                {
                    if (giantCreature.summonGiantTimerInfo.giantDurationTime > 0)
                    {
                        // N0 rounds to a whole number with group separators, so 12.6 shows as 13.
                        giantSummonTimerLabel.text = giantCreature.summonGiantTimerInfo.giantDurationTime.ToString("N0");
                    }

                    // During giant mode the fill is copied directly each frame, with no tween.
                    giantSummonTimerSprite.fillAmount = giantCreature.summonGiantTimerInfo.giantDurationAmount;
                }
                else
                {
                    // Outside giant mode the summon fill is tweened instead. GiantSummonSoulRator
                    // records the new target before its first yield, so this check fails on later
                    // frames and the tween is not restarted every frame.
                    if (prevGiantSummonAmount != giantCreature.summonGiantTimerInfo.giantSummonSoulAmount)
                    {
                        StopCoroutine("GiantSummonSoulRator");
                        StartCoroutine("GiantSummonSoulRator", giantCreature.summonGiantTimerInfo.giantSummonSoulAmount);
                    }
                }
            }

            #region HANDLE SOULGAGE

            // Polled from the scene each frame; only a change drives the label and the gauge.
            var soulValue = BattleDataManager.Instance.getSceneControl().GiantGageAliance;

            if (prevSoulValue != soulValue)
            {
                // The label reads MAX from 9 upward. Below that it shows soulValue × 10 formatted
                // to one decimal and cut at the point, so 0.45 shows 4, and 0.496 rounds to 5.0
                // and shows 5.
                var maxSoul = 9f;
                if (soulValue >= maxSoul)
                {
                    SoulLabel.text = "MAX";
                }
                else
                {
                    var complexValue = soulValue * 10;
                    var toText = complexValue.ToString("F1").Split('.')[0];
                    SoulLabel.text = toText;
                }

                // The fill target is soulValue × (100 / 9) × 0.1, which is soulValue × 10 / 9:
                // 0.45 gives 0.5 and 0.9 gives 1.0.
                var perValue = (100f / maxSoul);
                var toValue = soulValue * perValue;
                toValue *= 0.1f;

                // Stopping by name first keeps a single gauge tween running; the new one starts
                // from the fill the old one reached.
                StopCoroutine("SoulGageAmountRator");
                StartCoroutine("SoulGageAmountRator", toValue);
                prevSoulValue = soulValue;
            }

            #endregion
        }
    }

    #endregion

    #region PINGPONG

    /// <summary>
    /// Mirrors whether the repeating bounce is running, so StartGiantPingPongRator ignores repeated
    /// requests and never stacks loops.
    /// </summary>
    private bool isGiantPingPongStatus = false;

    public void StartGiantPingPongRator(bool isStart)
    {
        if (isStart == isGiantPingPongStatus)
        {
            return;
        }
        // The touch guide is hidden on every real state change, on or off.
        SetTouchGuideEffect(false);
        isGiantPingPongStatus = isStart;

        if (isStart)
        {
            StartCoroutine("GiantPingPongRator");
        }
        else
        {
            StopCoroutine("GiantPingPongRator");
        }
    }

    /// <summary>
    /// Bounces the giant button and the right dragon frame, then after 2 s of scaled time starts a
    /// fresh copy of itself by name and ends. Stopping by name halts whichever copy is waiting,
    /// while bounces already begun run to their end.
    /// </summary>
    IEnumerator GiantPingPongRator()
    {
        GiantPingPong(GiantButton.cachedGameObject);
        GiantPingPong(RightDragonArea.gameObject);

        yield return new WaitForSeconds(2f);
        StartCoroutine("GiantPingPongRator");
    }

    private void GiantPingPong(GameObject targetObj)
    {
        StartCoroutine(PingPongEffectRator(targetObj));
    }

    /// <summary>
    /// Squash-and-stretch on local scale: four keyframes relative to the scale at start, each
    /// reached in 0.1 s of unscaled time with sine ease-out. Null or inactive objects are skipped.
    /// </summary>
    IEnumerator PingPongEffectRator(GameObject targetObj)
    {
        if (targetObj != null)
        {
            Vector3 basicScale = targetObj.transform.localScale;

            Transform targetTransform = targetObj.transform;
            if (targetObj != null)
            {
                if (targetObj.activeSelf)
                {
                    float lerpTime = 0.1f;
                    float currentLerpTime = 0;
                    // The three bounce frames are shrunk by 0.85, so the first is (1.2, 0.8) ×
                    // 0.85 = (1.02, 0.68) of the base scale; the fourth returns to the base.
                    float checkSize = 0.85f;

                    List<Vector2> effectVectorList = new List<Vector2>();
                    effectVectorList.Add(new Vector2()
                    {
                        x = basicScale.x * 1.2f * checkSize,
                        y = basicScale.y * 0.8f * checkSize
                    });

                    effectVectorList.Add(new Vector2()
                    {
                        x = basicScale.x * 0.9f * checkSize,
                        y = basicScale.y * 1.1f * checkSize
                    });

                    effectVectorList.Add(new Vector2()
                    {
                        x = basicScale.x * 1.15f * checkSize,
                        y = basicScale.y * 1.05f * checkSize
                    });

                    effectVectorList.Add(new Vector2()
                    {
                        x = basicScale.x * 1f,
                        y = basicScale.y * 1f
                    });

                    for (int i = 0; i < effectVectorList.Count; i++)
                    {
                        if (targetObj == null)
                        {
                            break;
                        }

                        Vector2 info = effectVectorList[i];

                        // Each segment starts from the scale actually on the transform, so it
                        // continues from wherever the previous segment stopped.
                        var startX = targetTransform.localScale.x;
                        var startY = targetTransform.localScale.y;

                        while (true)
                        {
                            yield return null;

                            if (targetObj == null)
                            {
                                break;
                            }

                            // The frame that passes 0.1 s breaks before writing, so a segment's
                            // last applied scale is the one from the frame before.
                            currentLerpTime += Time.unscaledDeltaTime;
                            if (currentLerpTime > lerpTime)
                            {
                                currentLerpTime = lerpTime;
                                break;
                            }

                            float t = currentLerpTime / lerpTime;
                            // Sine ease-out: t = 0.5 becomes about 0.707, so most of the move
                            // happens early.
                            t = Mathf.Sin(t * Mathf.PI * 0.5f);

                            var scaletoX = Mathf.Lerp(startX, info.x, t);
                            var scaletoY = Mathf.Lerp(startY, info.y, t);

                            targetTransform.localScale = new Vector3(scaletoX, scaletoY, 1f);
                        }

                        currentLerpTime = 0f;
                    }

                    targetTransform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Tweens the summon fill linearly to toValue over 1 s of unscaled time. It stores toValue in
    /// prevGiantSummonAmount before its first yield, and UpdateStatusRator relies on that to avoid
    /// restarting it.
    /// </summary>
    IEnumerator GiantSummonSoulRator(float toValue)
    {
        var lerpTime = 1f;
        var currentLerpTime = 0f;

        prevGiantSummonAmount = toValue;

        var startValue = giantSummonTimerSprite.fillAmount;
        var endValue = toValue;

        while (true)
        {
            var isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            var perc = currentLerpTime / lerpTime;

            var checkValue = Mathf.Lerp(startValue, endValue, perc);

            giantSummonTimerSprite.fillAmount = checkValue;

            if (isFinish)
            {
                giantSummonTimerSprite.fillAmount = endValue;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each frame copies the giant's HP fraction and turns cooldown progress into overlay fills and
    /// seconds labels; giantCreature must be set before this runs.
    /// </summary>
    IEnumerator UpdateGiantStatus()
    {
        while (true)
        {
            GiantHpSprite.fillAmount = giantCreature.battleOrigin.hpAmount;

            #region SKILL AMOUNT

            // Overlay fill is 1 minus the cool amount: a coolAmountAction1 of 0.25 covers 0.75 of
            // the icon, and the overlay clears when the amount reaches 1. Entries past index 2 get
            // 0.
            for (var i = 0; i < SkillCoolSpriteArr.Length; i++)
            {
                UISprite targetSprite = SkillCoolSpriteArr[i];
                float amountValue = 0f;

                switch (i)
                {
                    case 0:
                        amountValue = 1 - giantCreature.coolDownStruct.coolAmountAction1;
                        break;

                    case 1:
                        amountValue = 1 - giantCreature.coolDownStruct.coolAmountAction2;
                        break;

                    case 2:
                        amountValue = 1 - giantCreature.coolDownStruct.coolAmountSkill1;
                        break;
                }

                targetSprite.fillAmount = amountValue;
            }

            #endregion

            #region SKILL COOLTIME

            for (var i = 0; i < SkillCoolDownLabelArr.Length; i++)
            {
                UILabel targetLabel = SkillCoolDownLabelArr[i];
                float cooldownTime = 0f;

                switch (i)
                {
                    case 0:
                        if (giantCreature.coolDownStruct.coolAmountAction1 < 1f)
                        {
                            cooldownTime = giantCreature.coolDownStruct.cooldownAction1;
                        }

                        break;

                    case 1:
                        if (giantCreature.coolDownStruct.coolAmountAction2 < 1f)
                        {
                            cooldownTime = giantCreature.coolDownStruct.cooldownAction2;
                        }

                        break;

                    case 2:
                        if (giantCreature.coolDownStruct.coolAmountSkill1 < 1f)
                        {
                            cooldownTime = giantCreature.coolDownStruct.cooldownSkill1;
                        }

                        break;
                }

                // The label is blank for a cooldown of exactly 0 and for any slot whose cool
                // amount has reached 1.
                if (cooldownTime != 0f)
                {
                    targetLabel.text = cooldownTime.ToString("N0");
                }
                else
                {
                    targetLabel.text = string.Empty;
                }
            }

            #endregion

            yield return null;
        }
    }

    /// <summary>
    /// Handles a click on one of the three giant buttons by GameObject name. The button bounces
    /// whether or not the creature accepts the action; only on acceptance is that slot's cooldown
    /// restarted and its particle effect replayed. Unknown names do nothing.
    /// </summary>
    public void ClickGiantSkill(string objName)
    {
        int mode = 0;
        switch (objName)
        {
            case "ActionButton1":

                NoteActionInfo noteInfo1 = BattleDataManager.Instance.NewNoteActionInfo();
                noteInfo1.action = BattleInfos.EnumAction.Action1;
                if (giantCreature.setAction(noteInfo1, true))
                {
                    mode = 1;
                }

                StaticCoroutine.Instance.PingPong(skillButtonObj[0], 0f, false, false, null, 0f);
                break;

            case "ActionButton2":

                NoteActionInfo noteInfo2 = BattleDataManager.Instance.NewNoteActionInfo();
                noteInfo2.action = BattleInfos.EnumAction.Action2;
                if (giantCreature.setAction(noteInfo2, true))
                {
                    mode = 2;
                }

                StaticCoroutine.Instance.PingPong(skillButtonObj[1], 0f, false, false, null, 0f);
                break;

            case "SkillButton":

                // setSkillAction signals acceptance with 0, where setAction uses true.
                if (giantCreature.setSkillAction(1, true, false, false) == 0)
                {
                    mode = 3;
                }

                StaticCoroutine.Instance.PingPong(skillButtonObj[2], 0f, false, true, null, 1.2f);
                break;
        }

        // mode is 1, 2 or 3 for the accepted slot. That slot's cool amount resets to 0 and its
        // cooldown loads from the creature's resultAddCoolDown value, which UpdateGiantStatus then
        // displays.
        if (mode != 0)
        {
            switch (mode)
            {
                case 1:
                    giantCreature.coolDownStruct.coolAmountAction1 = 0f;
                    giantCreature.coolDownStruct.cooldownAction1 = giantCreature.resultAddCoolDownAction1;
                    break;

                case 2:
                    giantCreature.coolDownStruct.coolAmountAction2 = 0f;
                    giantCreature.coolDownStruct.cooldownAction2 = giantCreature.resultAddCoolDownAction2;
                    break;

                case 3:
                    giantCreature.coolDownStruct.coolAmountSkill1 = 0f;
                    giantCreature.coolDownStruct.cooldownSkill1 = giantCreature.resultAddCoolDownSkill;
                    break;
            }

            // Modes 1 to 3 map to effect indices 0 to 2; the object is switched off then on so it
            // is re-enabled even if it was already active.
            var effectCNT = mode - 1;
            var pControl = skillParticleControlArr[effectCNT];
            pControl.gameObject.SetActive(false);
            pControl.gameObject.SetActive(true);

            pControl.ignoreTimeScale = true;
            pControl.ignoreTimeScaleNoneStopStatus = true;
            pControl.SetSortingOrder(10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        }
    }

    /// <summary>
    /// Maps the side to its DragonArea and applies the colour; only the two listed sides are
    /// handled.
    /// </summary>
    private void SwitchDragonStatus(EnumSwitchDragon infoPos, DragonArea.EnumSwitchDragonColor infoColor)
    {
        DragonArea dragonArea = null;
        switch (infoPos)
        {
            case EnumSwitchDragon.LeftDragon:
                dragonArea = LeftDragonArea;
                break;

            case EnumSwitchDragon.RightDragon:
                dragonArea = RightDragonArea;
                break;
        }

        dragonArea.SetDragonEffect(infoColor);
    }

    /// <summary>
    /// Slots 0 and 1 take the first two mSlideList entries and slot 2 takes mSkill1; the atlas name
    /// is passed as both name arguments to the bundle lookup.
    /// </summary>
    public void SetGiantCreatureInfo(CreatureBasic targetGiant)
    {
        giantCreature = targetGiant;

        #region SKILLBUTTON

        SkillSpriteArr[0].atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mSlideList[0].SkillAtlas, targetGiant.ability.mSlideList[0].SkillAtlas, false, false);
        SkillSpriteArr[1].atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mSlideList[1].SkillAtlas, targetGiant.ability.mSlideList[1].SkillAtlas, false, false);
        SkillSpriteArr[2].atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mSkill1.SkillAtlas, targetGiant.ability.mSkill1.SkillAtlas, false, false);

        SkillSpriteArr[0].spriteName = targetGiant.ability.mSlideList[0].Image;
        SkillSpriteArr[1].spriteName = targetGiant.ability.mSlideList[1].Image;
        SkillSpriteArr[2].spriteName = targetGiant.ability.mSkill1.Image;

        #endregion

        #region SUMMONBUTTON

        SingleInstance<GameManager>.Instance.setStageThumImage(giantSummonTimerSprite, targetGiant.ability, false);
        SingleInstance<GameManager>.Instance.setStageThumImage(giantSummonGraySprite, targetGiant.ability, false);

        // Set after setStageThumImage, so 170×170 is the size both summon sprites end with.
        giantSummonTimerSprite.width = 170;
        giantSummonTimerSprite.height = 170;

        giantSummonGraySprite.width = 170;
        giantSummonGraySprite.height = 170;

        // Only the gray copy is tinted; the other one receives the summon and timer fills.
        giantSummonGraySprite.color = Color.gray;

        #endregion
    }

    /// <summary>
    /// true shows HP and timer with both dragon frames gold; false shows soul and button with both
    /// frames gray. Each fade begins after 1 s and lasts 0.5 s.
    /// </summary>
    public void StartGiantInterface(bool isGiantOn)
    {
        if (isGiantOn)
        {
            SwitchGiantSoulAndHp(EnumSwitchGiant.HpView);
            SwitchGiantButtonMode(EnumSwitchGiant.TimerView);
        }
        else
        {
            SwitchGiantSoulAndHp(EnumSwitchGiant.SoulView);
            SwitchGiantButtonMode(EnumSwitchGiant.ButtonView);
        }
    }

    private void SwitchGiantSoulAndHp(EnumSwitchGiant info)
    {
        switch (info)
        {
            case EnumSwitchGiant.SoulView:
                SwitchDragonStatus(EnumSwitchDragon.LeftDragon, DragonArea.EnumSwitchDragonColor.Gray);

                for (var i = 0; i < GiantSoulAreaWiget.Length; i++)
                {
                    StartCoroutine(WigetToAlphaRator(GiantSoulAreaWiget[i], 1f, 1f, 0.5f));
                }

                for (var i = 0; i < GiantHpAreaWiget.Length; i++)
                {
                    StartCoroutine(WigetToAlphaRator(GiantHpAreaWiget[i], 0f, 1f, 0.5f));
                }

                StartCoroutine(WigetToAlphaRator(GiantTimerBgWiget, 0f, 1f, 0.5f));
                StartCoroutine(WigetToAlphaRator(GiantButtonBgWiget, 1f, 1f, 0.5f));

                break;

            case EnumSwitchGiant.HpView:
                SwitchDragonStatus(EnumSwitchDragon.LeftDragon, DragonArea.EnumSwitchDragonColor.Gold);

                for (var i = 0; i < GiantSoulAreaWiget.Length; i++)
                {
                    StartCoroutine(WigetToAlphaRator(GiantSoulAreaWiget[i], 0f, 1f, 0.5f));
                }

                for (var i = 0; i < GiantHpAreaWiget.Length; i++)
                {
                    StartCoroutine(WigetToAlphaRator(GiantHpAreaWiget[i], 1f, 1f, 0.5f));
                }

                StartCoroutine(WigetToAlphaRator(GiantTimerBgWiget, 1f, 1f, 0.5f));
                StartCoroutine(WigetToAlphaRator(GiantButtonBgWiget, 0f, 1f, 0.5f));

                break;

            default:
                Debug.Log("SwitchGiantSoulAndHp - ERROR ENABLE ENUM VALUE!!");
                break;
        }
    }

    private void SwitchGiantButtonMode(EnumSwitchGiant info)
    {
        switch (info)
        {
            case EnumSwitchGiant.ButtonView:
                SwitchDragonStatus(EnumSwitchDragon.RightDragon, DragonArea.EnumSwitchDragonColor.Gray);
                break;

            case EnumSwitchGiant.TimerView:
                SwitchDragonStatus(EnumSwitchDragon.RightDragon, DragonArea.EnumSwitchDragonColor.Gold);
                break;

            default:
                Debug.Log("SwitchGiantButtonMode - ERROR ENABLE ENUM VALUE!!");
                break;
        }
    }

    /// <summary>
    /// Waits delay seconds of unscaled time, then fades alpha linearly from its value at that
    /// moment to toValue over duration seconds. A delay of 0 lets the fade begin in the same frame.
    /// </summary>
    private IEnumerator WigetToAlphaRator(UIWidget targetWiget, float toValue, float delay, float duration)
    {
        float delayTimer = 0f;
        while (true)
        {
            delayTimer += Time.unscaledDeltaTime;
            if (delayTimer >= delay)
            {
                break;
            }

            yield return null;
        }

        var lerpTime = duration;
        var currentLerpTime = 0f;

        // Read after the delay, so the fade takes over from whatever alpha the widget has by then.
        var startValue = targetWiget.alpha;
        var endValue = toValue;

        while (true)
        {
            var isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            var t = currentLerpTime / lerpTime;

            var value = Mathf.Lerp(startValue, endValue, t);
            targetWiget.alpha = value;

            if (isFinish)
            {
                targetWiget.alpha = endValue;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Moves target's local position to toPos with the same smoothstep easing, over duration
    /// seconds of unscaled time.
    /// </summary>
    private IEnumerator TransformMoveTo(Transform target, float duration, Vector3 toPos)
    {
        var lerpTime = duration;
        var currentLerpTime = 0f;

        var startValue = target.localPosition;
        var endValue = toPos;

        while (true)
        {
            var isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            var t = currentLerpTime / lerpTime;
            t = t * t * (3f - 2f * t);

            var value = Vector3.Lerp(startValue, endValue, t);
            target.localPosition = value;
            if (isFinish)
            {
                target.localPosition = endValue;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Replays only the first minimi power particle effect, since the loop covers index 0, and
    /// shows minimiPowerSprite at full alpha before handing it to minimiPowerAction's alpha
    /// animation.
    /// </summary>
    public void SetGiantMinimiPowerEffect()
    {
        #region MakeEffect

        for (var i = 0; i < 1; i++)
        {
            ParticleControl pControl = minimiPowerParticleControlArr[i];
            pControl.cachedGameObject.SetActive(false);
            pControl.cachedGameObject.SetActive(true);
            pControl.SetSortingOrder(10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            pControl.ignoreTimeScale = true;
        }

        #endregion

        minimiPowerSprite.alpha = 1f;

        minimiPowerAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, minimiPowerSprite,
            0f, 0f, 2f, null, true);
    }

    /// <summary>
    /// Stops all three guide loops by name before any restart, so repeated calls never stack them.
    /// Turning off hides only the two rings; the hand keeps whatever scale it last had.
    /// </summary>
    public void SetTouchGuideEffect(bool isOn)
    {
        StopCoroutine("TouchEffectRatorCheck");
        StopCoroutine("TouchEffectRator1");
        StopCoroutine("TouchEffectRator2");

        if (isOn)
        {
            // Set before TouchEffectRatorCheck starts, because that coroutine captures the hand's
            // scale on its first run and restores it later.
            TouchHandObj.cachedTransform.localScale = new Vector3(1.6f, 1.6f, 1f);
            touchGuideSprite1.alpha = 1;
            touchGuideSprite2.alpha = 1;
            StartCoroutine("TouchEffectRatorCheck");
            StartCoroutine("TouchEffectRator1");
            StartCoroutine("TouchEffectRator2");
        }
        else
        {
            touchGuideSprite1.alpha = 0;
            touchGuideSprite2.alpha = 0;
        }
    }

    IEnumerator TouchEffectRatorCheck()
    {
        Vector3 originScale = TouchHandObj.cachedTransform.localScale;
        Transform targetTransform = TouchHandObj.cachedTransform;
        while (true)
        {
            // While the skill-ready stop is set or the battle is not running, the hand collapses
            // to zero scale; otherwise the captured scale comes back.
            if (BattleDataManager.Instance.isSkillReadyStopIng || BattleDataManager.Instance.isBattleStatus == false)
            {
                targetTransform.localScale = new Vector3(0f, 0f, 0f);
            }
            else
            {
                targetTransform.localScale = originScale;
            }

            yield return null;
        }
    }

    /// <summary>
    /// First ring, looping on scaled time, so it halts when time scale is 0. It grows from 0 to 1.5
    /// over 0.8 s and, after 0.4 s, fades from 1 to 0 over the remaining 0.4 s; alpha resets to 1
    /// at the start of each cycle.
    /// </summary>
    IEnumerator TouchEffectRator1()
    {
        Vector3 startScale = new Vector3(0, 0, 0);
        float startAlpha = 1;

        Vector3 endScale = new Vector3(1.5f, 1.5f, 1.5f);
        float endAlpha = 0f;

        float lerpTime = 0.8f;
        float lerpTimeAlpha = lerpTime * 0.5f;

        float timer = 0f;
        float timerAlpha = 0f;

        Transform targetTransform = touchGuideSprite1.cachedTransform;

        bool isFinish = false;
        bool isFinishAlpha = false;

        while (true)
        {
            timer = 0f;
            timerAlpha = 0f;

            touchGuideSprite1.alpha = 1;
            isFinishAlpha = false;
            isFinish = false;

            while (true)
            {
                timer += Time.deltaTime;
                if (timer > lerpTime)
                {
                    timer = lerpTime;
                    isFinish = true;
                }

                float t = timer / lerpTime;
                targetTransform.localScale = Vector3.Lerp(startScale, endScale, t);

                // The alpha timer only advances from the frame the scale timer reaches 0.4 s, so
                // both finish near 0.8 s.
                if (isFinishAlpha == false && timer >= lerpTimeAlpha)
                {
                    timerAlpha += Time.deltaTime;
                    if (timerAlpha > lerpTimeAlpha)
                    {
                        timerAlpha = lerpTimeAlpha;
                        isFinishAlpha = true;
                    }

                    float tAlpha = (timerAlpha / lerpTimeAlpha);

                    touchGuideSprite1.alpha = Mathf.Lerp(startAlpha, endAlpha, tAlpha);

                    if (isFinishAlpha)
                    {
                        touchGuideSprite1.alpha = endAlpha;
                    }
                }

                if (isFinish)
                {
                    targetTransform.localScale = endScale;
                    break;
                }

                yield return null;
            }

            // One extra frame separates the cycles.
            yield return null;
        }
    }

    /// <summary>
    /// Second ring pulses on scaled time between (-0.8, 0.8) and (-1.3, 1.3), taking 0.3 s out and
    /// 0.3 s back; the negative x keeps it mirrored throughout.
    /// </summary>
    IEnumerator TouchEffectRator2()
    {
        Vector3 startScale = new Vector3(-0.8f, 0.8f, 0f);
        Vector3 endScale = new Vector3(-1.3f, 1.3f, 2f);

        float timer = 0f;
        float lerpTime = 0.3f;

        Transform targetTransform = touchGuideSprite2.cachedTransform;
        bool isFinish = false;

        while (true)
        {
            timer = 0f;
            isFinish = false;

            while (true)
            {
                timer += Time.deltaTime;
                if (timer > lerpTime)
                {
                    timer = lerpTime;
                    isFinish = true;
                }

                float t = timer / lerpTime;
                targetTransform.localScale = Vector3.Lerp(startScale, endScale, t);

                if (isFinish)
                {
                    targetTransform.localScale = endScale;
                    break;
                }

                yield return null;
            }

            timer = 0f;
            isFinish = false;

            while (true)
            {
                timer += Time.deltaTime;
                if (timer > lerpTime)
                {
                    timer = lerpTime;
                    isFinish = true;
                }

                float t = timer / lerpTime;
                targetTransform.localScale = Vector3.Lerp(endScale, startScale, t);

                if (isFinish)
                {
                    targetTransform.localScale = startScale;
                    break;
                }

                yield return null;
            }

            yield return null;
        }
    }
}
