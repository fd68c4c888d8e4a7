/*
 * Plays the result sequence after a stage battle, then sends the player on to a retry, an exit,
 * the next stage or a guidance popup. UIUpdate resets the widgets and builds the character and
 * reward cells. A chain of coroutines and iTween completion callbacks then runs the steps in a
 * fixed order: title badge, experience and gold counters, bonus badges, stars, reward items,
 * per-character experience, battle statistics and finally the buttons. Each step starts the next
 * one when it ends, so removing or reordering a call stops everything after it. Popup_Prevent is
 * shown at the start and hidden only once the buttons have slid into place.
 */
using System;
using System.Globalization;
using UnityEngine;
using static CommonNew;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The overrides of onInit, onStart, UIUpdate and onClickExit hook into the PopupInstance base;
/// each result sequence begins in UIUpdate.
/// </summary>
public class Popup_StageResult : PopupInstance<Popup_StageResult>
{
    // Battle Finish Decorate
    public UISprite ArenaResultSprite;
    public Common_Action ArenaResultAction;
    public Common_Cached ArenaResultCached;

    public UIPanel ParticlePanel;

    /// <summary>
    /// Fill sprites swept in by onUpdateEffect during the win orbit, which drives indices 0 and 1.
    /// setStartEvent fades DecoSprite[i] through DecoAction[i], so the two arrays are paired by
    /// index and DecoAction must not be longer than DecoSprite.
    /// </summary>
    public UISprite[] DecoSprite;
    public Common_Action[] DecoAction;

    /// <summary>
    /// Given the orbiting particle's transform in StartEffect so that it follows the particle.
    /// </summary>
    public ActionLine ActionLineEffect;

    /// <summary>
    /// Shown only when the computed bonus percentage is non-zero. It is widened to its label plus
    /// 40 units.
    /// </summary>
    public UISprite StageBonusBg;
    public UILabel StageBonusLabel;

    /// <summary>
    /// Both particles are created once in onInit as children of ParticlePanel. CircleParticle
    /// orbits the badge on a win, ResultParticle plays once the badge has landed, and both are
    /// stopped when the info area slides left.
    /// </summary>
    private ParticleControl CircleParticle;
    private ParticleControl ResultParticle;

    /// <summary>
    /// Each tooltip receives one type from TitleEffectStartIE. The type list there always has three
    /// entries, so more than three tooltips would index past it.
    /// </summary>
    public StageClearStarTooltip[] starToolTip;

    /// <summary>
    /// Filled in UIUpdate from the stage history and kept transparent until StartClearCountEvent
    /// fades it in.
    /// </summary>
    public UILabel ClearCountLabel;

    public ParticleControl particleControl1;

    /// <summary>
    /// Slides 360 units left near the end of TitleEffectStartIE, after which infoAreaBg fades from
    /// 0 to 1.
    /// </summary>
    public Common_Cached infoArea;
    public UISprite infoAreaBg;
    //상단 정보
    public Common_Cached expArea;
    public Common_Cached goldArea;
    public Common_Cached starArea;

    public Common_Cached itemArea;  
    public Common_Cached timeArea;

    /// <summary>
    /// Parked at y -1000 by initData and raised to y -80 by moveInBattleDataArea once every
    /// character has reported back.
    /// </summary>
    public BattleData BattleDataArea;

    /// <summary>
    /// Indexed 1 to 3 by CreatureAreaExpStart, one entry per character slot, so it needs at least
    /// four entries when the third slot is filled. Entry 0 is not positioned here.
    /// </summary>
    public Common_Cached[] BattleDataInfos;

    public Common_Cached CreatureArea;
    public UIGrid CreatureAreaGrid;

    /// <summary>
    /// Parked at y -500 and set inactive by initData until recoverButton activates it and slides it
    /// up.
    /// </summary>
    public Common_Cached ButtonArea;
    public UIButton RetryButton;
    public UIButton ExitButton;
    public UIButton NextButton;
    public UIButton LobbyButton;

    /// <summary>
    /// Faded to full alpha by BackGroundAction during UIUpdate.
    /// </summary>
    public UISprite BackGroundSprite;
    public Common_Action BackGroundAction;

    /// <summary>
    /// All four badges are hidden in UIUpdate and turned on one at a time in TitleEffectStartIE.
    /// When the day or repeat badge stays hidden, the matching stage badge is moved into its
    /// position.
    /// </summary>
    public UISprite GoldStageBonusObj;
    public UISprite GoldRepeatBonusObj;
    public UISprite ExpStageBonusObj;
    public UISprite ExpDayBonusObj;

    /// <summary>
    /// Set to the remaining battle time in UIUpdate and faded in after the stars.
    /// </summary>
    public UILabel TimeLabel;

    /// <summary>
    /// Filled only for slots 1 to 3 that had a creature. CreatureAreaExpStart uses the non-null
    /// ones to place BattleDataInfos.
    /// </summary>
    private ExpCharacter expCharacter1;
    private ExpCharacter expCharacter2;
    private ExpCharacter expCharacter3;

    private ExpCharacter.ExpCharacterDelegate expDelegate1;
    private ExpCharacter.ExpCharacterDelegate expDelegate2;
    private ExpCharacter.ExpCharacterDelegate expDelegate3;

    /// <summary>
    /// Holds only the characters actually created, in slot order. Its Count is the number of
    /// completion calls expCharacterDelegate waits for.
    /// </summary>
    private List<ExpCharacter> expCharacterList = new List<ExpCharacter>();
    private Ability chaAbility1;
    private Ability chaAbility2;
    private Ability chaAbility3;

    /// <summary>
    /// Duration in seconds shared by the info area, creature area, battle data and button slides.
    /// </summary>
    float moveTime = 0.7f;
    /// <summary>
    /// Raised once per character callback and compared with expCharacterList.Count to start the
    /// battle data step.
    /// </summary>
    private int characterFinishCount;

    /// <summary>
    /// Cached by initData and read by setStartInitData to zero the alphas. TitleEffectStartIE
    /// gathers its own local arrays instead.
    /// </summary>
    UIWidget[] expAreaWidgets;
    UIWidget[] goldAreaWidgets;
    UIWidget[] starAreaWidgets;
    UIWidget[] itemAreaWidgets;

    UIWidget[] buttonAreaWigets;

    /// <summary>
    /// Filled by setRewardItemInfo with cells scaled to zero, which TitleEffectStartIE pops in one
    /// by one.
    /// </summary>
    List<Cell_ItemDefaultInfo> reqardItemList = new List<Cell_ItemDefaultInfo>();

    static Dictionary<string, int> bah;

    /// <summary>
    /// Sets the static popup options shared by every instance, including the prefab resource path.
    /// </summary>
    static Popup_StageResult()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_StageResult/Popup_StageResult";
    }
    
    /// <summary>
    /// Creates both effect particles as children of ParticlePanel. initDecoEffect, StartEffect and
    /// the later stop calls assume these fields are set.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        IsPreventHide = true;

        // CircleParticle starts at (0, 144), the centre of the circle of radius 220 that
        // onUpdateEffect later traces.
        GameObject ResultObj = (GameObject) Resources.Load("Prefabs/Particle/BattleResultParticle");
        CircleParticle
            = NGUITools.AddChild(ParticlePanel.cachedGameObject, ResultObj).GetComponent<ParticleControl>();
        CircleParticle.cachedTransform.localPosition
            = new Vector3(0.0f, 144.0f, 0.0f);

        GameObject TextObj = (GameObject) Resources.Load("Prefabs/Particle/BattleFinishTextParticle");
        ResultParticle
            = NGUITools.AddChild(ParticlePanel.cachedGameObject, TextObj).GetComponent<ParticleControl>();
        ResultParticle.cachedTransform.localPosition
            = new Vector3(0.0f,110.0f, 0.0f);
    }

    protected override void onStart()
    {
        base.onStart();

        // The same stage-entry sound is set on the Retry, Next and Exit buttons.
        RetryButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
        NextButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
        ExitButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
    }

    /// <summary>
    /// Order matters here. setExpCharacterSpine calls initData, which caches the area widget
    /// arrays, and setStartInitData zeroes those arrays, so it must come after. initDecoEffect
    /// starts a coroutine that first waits five frames, so all of the setup below is finished
    /// before any animation reads it.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        // Blocks input for the whole sequence; buttonMoveFinish hides it again.
        PopupInstance<Popup_Prevent>.Show();
    
        initDecoEffect();

        Ability ability1 = null;
        Ability ability2 = null;
        Ability ability3 = null;

        // Slots 1 to 3 are queried with a second argument of 0. A missing creature leaves its
        // ability null, and setExpCharacterSpine skips null slots.
        if (SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0) != null)
        {
            ability1 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0).ability;
        }

        if (SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2, 0) != null)
        {
            ability2 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2, 0).ability;
        }

        if (SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(3, 0) != null)
        {
            ability3 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(3, 0).ability;
        }

        setExpCharacterSpine(ability1, ability2, ability3);
        
        setStartInitData();
        
        setRewardItemInfo();

        //0.5초 뒤에 최종 이펙트 시작
        BackGroundAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, BackGroundSprite, 1.0f, 0.5f, 1f);
        
        // SelectedLastStage drives the bonus and clear-count labels here. TitleEffectStartIE uses
        // PlayGameManager.TargetStage for the bonus badges and stars.
        Stage stage = MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage;
        if (stage != null)
        {
            // The history key is StageLevel-MainNo-StageNo, for example "0-3-5". With no matching
            // entry, neither label is set here and the bonus background keeps its prefab state.
            StageHistory history = MonoSingleInstance<AccountManager>.Instance.Player.getStageHistory(StrBuilder.AppendFormat("{0}-{1}-{2}",
                stage.StageLevel, stage.MainNo, stage.StageNo).ToString());

            if (history != null)
            {

                // Both rates are parsed with the invariant culture, so a decimal point reads the
                // same on any device locale.
                float maxDecreaseRate = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("StageBonusDropPerRate"), CultureInfo.InvariantCulture);
                float maxDecreaseRateMax = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("StageBonusDropPerRateMax"), CultureInfo.InvariantCulture);

                int bonusRate = 0;
                // The rate grows with the clear count, is capped, then truncated to a whole
                // percentage. For example, a rate of 0.125, a count of 2 and a cap of 0.5 give
                // min(0.25, 0.5) = 0.25, so bonusRate is 25. A count of 0 gives 0, which hides the
                // badge.
                bonusRate = (int)(Mathf.Min(maxDecreaseRate * history.StageClearCount,maxDecreaseRateMax) * 100);

                if (bonusRate == 0)
                {
                    StageBonusBg.cachedGameObject.SetActive(false);
                }
                else
                {
                    StageBonusBg.cachedGameObject.SetActive(true);
                    // The localized format receives bonusRate for both placeholders. The
                    // background is then stretched to the label width plus 40 so the text fits
                    // inside it.
                    StageBonusLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageResultBonusMessage"), bonusRate, bonusRate).ToString();
                    StageBonusBg.width = StageBonusLabel.width + 40;
                }

                string mString = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageResultClearCount"), history.StageClearCount).ToString();

                // NGUI colour tags give the stage number and the clear-count text separate
                // colours; each [-] closes the preceding tag.
                ClearCountLabel.text = StrBuilder.AppendFormat("[FFFFFF]{0}-{1}[-] [FFD441FF]{2}[-]",
                    stage.MainNo,stage.StageNo
                    ,
                    mString
                    ).ToString();

            }

        }

        // The badges start hidden and TitleEffectStartIE turns each one on at its step.
        // ClearCountLabel and TimeLabel start transparent and are faded in later by
        // StartClearCountEvent and the time action.
        GoldStageBonusObj.cachedGameObject.SetActive(false);
        GoldRepeatBonusObj.cachedGameObject.SetActive(false);
        ExpStageBonusObj.cachedGameObject.SetActive(false);
        ExpDayBonusObj.cachedGameObject.SetActive(false);

        ClearCountLabel.alpha = 0.0f;
        TimeLabel.alpha = 0.0f;

        // Splits the seconds left into minutes and seconds, each padded to two digits. 125 seconds
        // gives sec 5 and nowTimeLeft 2, so the label reads TIME 02:05, and 600 seconds gives TIME
        // 10:00. Minutes are not capped, so 6000 seconds gives TIME 100:00.
        int nowTimeLeft = SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.NowTimeLeft;
        int sec = nowTimeLeft % 60;
        nowTimeLeft /= 60;

        string minViewString = string.Empty;
        string secViewString = string.Empty;

        if (nowTimeLeft < 10)
        {
            minViewString = StrBuilder.AppendFormat("0{0}", nowTimeLeft).ToString();
        }
        else
        {
            minViewString = StrBuilder.AppendFormat("{0}", nowTimeLeft).ToString();
        }

        if (sec < 10)
        {
            secViewString = StrBuilder.AppendFormat("0{0}", sec).ToString();
        }
        else
        {
            secViewString = StrBuilder.AppendFormat("{0}", sec).ToString();
        }

        TimeLabel.text = StrBuilder.AppendFormat("TIME {0}:{1}", minViewString, secViewString).ToString();
    }

    /// <summary>
    /// Resets the title badge and both particles to their hidden start state, then launches the
    /// effect coroutine. It runs on every UIUpdate.
    /// </summary>
    private void initDecoEffect()
    {
        if (!SingleInstance<BattleDataManager>.Instance.IsBattleWin)
        {
            ArenaResultSprite.spriteName = "failed";
        }

        // Sizes the sprite to its atlas entry, which matters after the switch to the failed
        // sprite.
        ArenaResultSprite.width = ArenaResultSprite.GetAtlasSprite().width;
        ArenaResultSprite.height = ArenaResultSprite.GetAtlasSprite().height;

        CircleParticle.Stop();
        // Sorting for both particles is derived from ParticlePanel.sortingOrder with FRONT
        // placement, so they render relative to that panel.
        CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder,0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        
        ResultParticle.Stop();
        ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        // The badge starts invisible at zero scale; arenaResultEffect grows it to 1.2 and fades it
        // in.
        ArenaResultSprite.alpha = 0.0f;
        ArenaResultSprite.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // The fills start empty for onUpdateEffect to sweep in. On a loss no orbit runs, so they
        // stay empty.
        foreach (var decoSprite in DecoSprite)
        {
            decoSprite.fillAmount = 0.0f;
        }

        StartCoroutine(WaitForEffect());
    }

    /// <summary>
    /// Waits five frames. On a win it then starts the orbit effect together with the title badge;
    /// on a loss only the badge animates.
    /// </summary>
    private IEnumerator WaitForEffect()
    {
        int Count = 0;

        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }

        if (SingleInstance<BattleDataManager>.Instance.IsBattleWin)
        {
            StartEffect();
            arenaResultEffect();
        }
        else
        {
            arenaResultEffect();
        }
    }

    /// <summary>
    /// Starts the win effect. It plays a sound, places the particle at angle 0 on the orbit and
    /// tweens a value from 0 to 360 over one second, which iTween passes to onUpdateEffect each
    /// frame.
    /// </summary>
    private void StartEffect()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_light",true);

        // At angle 0, sin is 0 and cos is 1, so the particle starts at (0, 364), the top of the
        // 220-unit orbit around (0, 144). This matches the first onUpdateEffect frame.
        float Rad = Mathf.Sin(0.0f);
        float Theta = Mathf.Cos(0.0f);

        float Z = 0.0f;

        CircleParticle.cachedTransform.localPosition = new Vector3(Rad * 220.0f, Theta * 220.0f + 144.0f, Z);
        CircleParticle.Play();

        var HashTable = new Hashtable();
        HashTable.Add("looptype", iTween.LoopType.none);
        HashTable.Add("easetype", iTween.EaseType.linear);
        HashTable.Add("time", 1.0f);
        HashTable.Add("delay", 0.0f);
        HashTable.Add("onupdatetarget", cachedGameObject);
        HashTable.Add("onupdate", "onUpdateEffect");
        HashTable.Add("oncompletetarget", cachedGameObject);
        HashTable.Add("from", 0.0f);
        HashTable.Add("to", 360.0f);
        iTween.ValueTo(cachedGameObject, HashTable);

        ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);
    }

    /// <summary>
    /// Puts the particle on a circle of radius 220 around (0, 144), measured clockwise from the
    /// top: 90 degrees gives (220, 144) and 180 gives (0, -76). Each deco sprite fills over its own
    /// 120-degree window, the first from 30 to 150 and the second from 210 to 330. At 90 degrees
    /// the first is (90 - 30) / 120 = 0.5 and the second gets a negative value.
    /// </summary>
    private void onUpdateEffect(float value)
    {
        float Rad = Mathf.Sin(value * Mathf.Deg2Rad);
        float Theta = Mathf.Cos(value * Mathf.Deg2Rad);
        
        float Z = 0f;

        CircleParticle.cachedTransform.localPosition = new Vector3(Rad * 220.0f, Theta * 220.0f + 144.0f, Z);
        
        for (int index = 0; index < 2; ++index)
        {
            switch (index)
            {
                case 0:
                    DecoSprite[index].fillAmount = (value - 30.0f) / 120.0f;
                    break;
                case 1:
                    DecoSprite[index].fillAmount = (value - 210.0f) / 120.0f;
                    break;
            }
        }
    }
    
    /// <summary>
    /// Scales the badge to 1.2 while fading it in, both over 0.5 seconds after a 0.3-second delay.
    /// The scale action's finish delegate continues the chain in onFinishResultEffect, so without
    /// it nothing after the badge would run.
    /// </summary>
    private void arenaResultEffect()
    {
        float duration = 0.5f;
        float delay = 0.3f;

        ActionFinishDelegate Delegate = new ActionFinishDelegate(onFinishResultEffect);

        ArenaResultAction.ActionScale(ActionKind.scale
            , ActionType.actionTo
            , ActionEaseType.easeInOut
            , ArenaResultCached
            , new Vector3(1.2f, 1.2f, 1.0f)
            , duration
            , delay
            , Delegate);

        ArenaResultAction.ActionAlpha(ActionType.actionTo
            , ActionEaseType.easeOut
            , ArenaResultSprite
            , 1.0f
            , duration
            , delay);       
    }

    /// <summary>
    /// Runs once the badge reaches 1.2. It plays the text particle, settles the badge back to scale
    /// 1 with zero duration after 0.2 seconds, and then hands on to setStartEvent.
    /// </summary>
    private void onFinishResultEffect(GameObject targetObj)
    {
        ResultParticle.Play();
        ArenaResultAction.ActionScale(ActionKind.scale
            , ActionType.actionTo
            , ActionEaseType.easeIn
            , ArenaResultCached
            , new Vector3(1.0f, 1.0f, 1.0f)
            , 0.0f
            , 0.2f);        

        setStartEvent();
    }
    
    /// <summary>
    /// Called first by setExpCharacterSpine. It caches the widget lists of the top areas and the
    /// buttons, parks the creature and battle-data areas at y -1000 and the button area at y -500,
    /// and turns off the Retry, Exit and Next colliders until buttonMoveFinish.
    /// </summary>
    private void initData()
    {
        expAreaWidgets = expArea.GetComponentsInChildren<UIWidget>();
        goldAreaWidgets = goldArea.GetComponentsInChildren<UIWidget>();
        starAreaWidgets = starArea.GetComponentsInChildren<UIWidget>();
        itemAreaWidgets = itemArea.GetComponentsInChildren<UIWidget>();
        buttonAreaWigets = ButtonArea.cachedGameObject.GetComponentsInChildren<UIWidget>();

        CreatureArea.cachedTransform.localPosition = new Vector3(220.0f, -1000.0f, 0.0f);
        BattleDataArea.cachedTransform.localPosition = new Vector3(220.0f, -1000.0f, 0.0f);

        RetryButton.GetComponent<BoxCollider>().enabled = false;
        ExitButton.GetComponent<BoxCollider>().enabled = false;
        NextButton.GetComponent<BoxCollider>().enabled = false;

        ButtonArea.cachedTransform.localPosition = new Vector3(25.0f, -500.0f, 0.0f);
        ButtonArea.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Animates the account experience bar from its old fill to its new one. Without a level-up it
    /// fills from Exp.BeforeValue / BeforeNeedExp to Exp.Value / NeedExp. With one it fills to 1,
    /// empties, switches the level display to the new level and fills again from 0. For example, 30
    /// of 100 before and 20 of 200 after a level-up fills 0.3 to 1, then 0 to 0.1.
    /// </summary>
    private IEnumerator expGageRator(UISprite expGage, UISprite simbolSprite, UILabel lvLabel)
    {
        float timer = 0.0f;

        float toExpGageAmount = 0.0f;

        float startExpGage = 0.0f;
        startExpGage = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue / (float)MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp;
       

        float endExpGage = 0.0f;
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value > MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue)
        {
            endExpGage = 1.0f;
        }
        else
        {
            endExpGage = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp;
        }

        while (true)
        {
            // timer grows by 1.5 per second and Mathf.Lerp clamps it at 1, so a fill takes about
            // 0.67 seconds whatever its length. The loop stops on the frame the fill reaches its
            // target, and stops immediately when start and end are already equal.
            timer += Time.deltaTime * 1.5f;
            toExpGageAmount = Mathf.Lerp(startExpGage, endExpGage, timer);
            
            expGage.fillAmount = toExpGageAmount;
            if (toExpGageAmount >= endExpGage)
            {            
                break;
            }
            yield return null;
        }

        // A full bar is emptied so the second pass visibly starts from 0.
        if (expGage.fillAmount >= 1.0f)
        {
            expGage.fillAmount = 0.0f;
        }

        // In the level-up case the first end value is 1, so this second pass runs. Gaining several
        // levels still shows a single wrap to the final level.
        if (toExpGageAmount >= 1.0f)
        {
            ChangeLevelSpriteInfo(expGage, simbolSprite, lvLabel, MonoSingleInstance<AccountManager>.Instance.Player.Level.Value);

            startExpGage = 0.0f;
            timer = 0.0f;
            endExpGage = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp;

            while (true)
            {
                timer += Time.deltaTime * 1.5f;

                toExpGageAmount = Mathf.Lerp(startExpGage, endExpGage, timer);
                expGage.fillAmount = toExpGageAmount;

                if (toExpGageAmount >= endExpGage)
                {
                    break;
                }
                yield return null;
            }          
        }
    }

    /// <summary>
    /// Counts the label up to targetAddGold, updating it and playing a sound every 0.02 seconds.
    /// Each step uses the largest power of ten from 10,000,000 down to 1 that keeps the total
    /// strictly below the target. For 23456 that gives 10000 and 20000, then 21000 to 23000, 23100
    /// to 23400, 23410 to 23450 and 23451 to 23456, twenty ticks in all. Zero or negative amounts
    /// are written once without counting.
    /// </summary>
    private IEnumerator goldAddRator(UILabel goldLabel, int targetAddGold)
    {     
        if (targetAddGold > 0)
        {
            int checkGold = 0;
            while (true)
            {
                if (checkGold == targetAddGold)
                {
                    break;
                }

                if (checkGold + 10000000 < targetAddGold)
                {
                    checkGold += 10000000;
                }
                else if (checkGold + 1000000 < targetAddGold)
                {
                    checkGold += 1000000;
                }
                else if (checkGold + 100000 < targetAddGold)
                {
                    checkGold += 100000;
                }
                else if (checkGold + 10000 < targetAddGold)
                {
                    checkGold += 10000;
                }
                else if (checkGold + 1000 < targetAddGold)
                {
                    checkGold += 1000;
                }
                else if (checkGold + 100 < targetAddGold)
                {
                    checkGold += 100;
                }
                else if (checkGold + 10 < targetAddGold)
                {
                    checkGold += 10;
                }
                else
                {
                    checkGold += 1;
                }
                
                goldLabel.text = StrBuilder.AppendFormat("+{0}", checkGold).ToString();
                SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "goldSound", true);
                yield return new WaitForSeconds(0.02f);
            }
        }
        else
        {
            goldLabel.text = StrBuilder.AppendFormat("+{0}", targetAddGold).ToString();
        }
    }
    /// <summary>
    /// Switches the level display between two looks. When User.IsBeyondLevel accepts the level, it
    /// uses the larger bar sprite, a different label gradient and StaticCoroutine's PingPong on the
    /// symbol, and shows only the levels past User.MaxLevel, so MaxLevel + 3 displays as 3.
    /// Otherwise it uses the thin bar, hides the symbol by scaling it to zero and shows "Lv" with
    /// the level.
    /// </summary>
    private void ChangeLevelSpriteInfo(UISprite targetGageSprite, UISprite targetSimbolSprite, UILabel targetLevelLabel, int toLevel)
    {
        if (User.IsBeyondLevel(toLevel))
        {
            targetGageSprite.spriteName = "gnb_userexp_bar_02";
            targetGageSprite.width = 386;
            targetGageSprite.height = 56;

            targetLevelLabel.gradientBottom = new Color(103f / 255f, 153f / 255f, 1.0f);

            StaticCoroutine.Instance.PingPong(targetSimbolSprite.cachedGameObject);
            
            toLevel -= User.MaxLevel;
            targetLevelLabel.text = StrBuilder.AppendFormat("{0}", toLevel).ToString();
            targetLevelLabel.cachedTransform.localPosition = new Vector3(-118f, 210f, 0f);
        }
        else
        {
            targetGageSprite.spriteName = "gnb_userexp_bar";
            targetGageSprite.width = 346;
            targetGageSprite.height = 20;

            targetLevelLabel.gradientBottom = new Color(230f / 255f, 230f / 255f, 230f / 255f);
            targetSimbolSprite.cachedTransform.localScale = Vector3.zero;

            targetLevelLabel.text = StrBuilder.AppendFormat("Lv {0}", toLevel).ToString();
            targetLevelLabel.cachedTransform.localPosition = new Vector3(-170f, 210f, 0f);
        }
    }
    
    /// <summary>
    /// Main reveal, started by name from setStartEvent with a one-second delay. It fades in the
    /// experience area and counts its value, then does the same for gold. It shows the bonus
    /// badges, lights the stars, pops in the reward items with their particles, slides the info
    /// area left and fades its background. It finally starts ExpCharacterStartRator. Children are
    /// found by fixed path names, so renaming them in the prefab breaks this step.
    /// </summary>
    IEnumerator TitleEffectStartIE(float delay)
    {
        UISprite expGage = expArea.cachedTransform.Find("ExpBg/ExpGage").GetComponent<UISprite>();
       
        UILabel lvLabel = expArea.cachedTransform.Find("LvLabel").GetComponent<UILabel>();
        UISprite lvSimbolSprite = expArea.cachedTransform.Find("LvSimbolSprite").GetComponent<UISprite>();
        UILabel nickLabel = expArea.cachedTransform.Find("NickLabel").GetComponent<UILabel>();
        UILabel expLabel = expArea.cachedTransform.Find("ExpValueLabel").GetComponent<UILabel>();
        UILabel goldLabel = goldArea.cachedTransform.Find("GoldValueLabel").GetComponent<UILabel>();

        UILabel expTitleLabel = expArea.cachedTransform.Find("ExpLabel").GetComponent<UILabel>();
        UISprite goldSprite = goldArea.cachedTransform.Find("GoldSprite").GetComponent<UISprite>();

        // The level display first shows the level from before the battle; expGageRator switches it
        // when the bar wraps.
        ChangeLevelSpriteInfo(expGage, lvSimbolSprite, lvLabel, MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue);
        
        yield return new WaitForSeconds(delay);
        
        // These local arrays are gathered after the delay and are used for the fades in this
        // coroutine.
        UIWidget[] expAreaWidgets = expArea.GetComponentsInChildren<UIWidget>();
        UIWidget[] goldAreaWidgets = goldArea.GetComponentsInChildren<UIWidget>();
        UIWidget[] starAreaWidgets = starArea.GetComponentsInChildren<UIWidget>();
        UIWidget[] itemAreaWidgets = itemArea.GetComponentsInChildren<UIWidget>();
       
        float timer = 0.0f;
        float StartVal = 0.0f;
        float EndVal = 1.0f;
       
        float speedTime = 10.0f;
       
        float waitTum = 0.0f;
       

        string targetNick = MonoSingleInstance<AccountManager>.Instance.Player.NickName;

        // Experience gained across a level-up is the rest of the old level plus the new progress:
        // 80 of 100 before and 30 after gives 100 - 80 + 30 = 50. Without a level-up it is the
        // plain difference.
        int targetAddExp = 0;
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value > MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue)
        {
            targetAddExp = MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp - MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
            targetAddExp += MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value;
        }
        else
        {
            targetAddExp = MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value - MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
        }      
        
        // The gold count targets the account's recorded gold ChangeValue.
        int targetAddGold = MonoSingleInstance<AccountManager>.Instance.Player.Gold.ChangeValue;
       
        float beforeExp = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
        float beforeMaxExp = (float)MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp;
       
        float startExpAmountValue = beforeExp / beforeMaxExp;
        expGage.fillAmount = startExpAmountValue;
        
        // The title label and gold icon start at zero scale and pop to full size with easeOutBack
        // after their area fades in.
        expTitleLabel.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        goldSprite.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        
        nickLabel.text = targetNick;
        expLabel.text = string.Empty;
        goldLabel.text = string.Empty;
        
        timer = 0.0f;

        //여기부터 시작!
        
        float lerpTime = 0.5f;
        float currentLerpTime = 0f;
        float perc = 0.0f;        
        
        bool isFinish = false;
       
        // Fades the experience area in over 0.5 seconds. Because currentLerpTime is clamped to
        // lerpTime, the final frame uses exactly 1 and the alpha ends fully opaque however long
        // that frame lasted. The gold, star and background fades below use the same pattern.
        while (true)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }
            
            perc = currentLerpTime / lerpTime;          
            float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
           
            for (int i = 0; i < expAreaWidgets.Length; i++)
            {
                expAreaWidgets[i].alpha = toAmount;
            }
            
            if (isFinish)
            {
                break;
            }
           
            yield return null;
        }        
       
        int checkExp = 0;
      
        Hashtable scaleIconHash = new Hashtable();
        scaleIconHash.Add("looptype", iTween.LoopType.none);
        scaleIconHash.Add("islocal", true);
        scaleIconHash.Add("easetype", iTween.EaseType.easeOutBack);
        scaleIconHash.Add("delay", 0);
        scaleIconHash.Add("time", 0.3f);
        scaleIconHash.Add("scale", new Vector3(1f, 1f, 1f));        
       
        iTween.ScaleTo(expTitleLabel.cachedGameObject,scaleIconHash);
        
        Stage targetStage = SingleInstance<PlayGameManager>.Instance.TargetStage;        
        
        // The bar animates in its own coroutine, so it runs while the number below counts up.
        StartCoroutine(expGageRator(expGage, lvSimbolSprite, lvLabel));

        // Counts the experience label with the same stepping rule as goldAddRator, but starting
        // from 10,000. It runs inside this coroutine, so the steps below wait for it to finish.
        // Zero or negative gain shows +0.
        if (targetAddExp > 0)
        {
            while (true)
            {
                if (checkExp == targetAddExp)
                {
                    break;
                }
                if (checkExp + 10000 < targetAddExp)
                {
                    checkExp += 10000;
                }
                else if (checkExp + 1000 < targetAddExp)
                {
                    checkExp += 1000;
                }
                else if (checkExp + 100 < targetAddExp)
                {
                    checkExp += 100;
                }
                else if (checkExp + 10 < targetAddExp)
                {
                    checkExp += 10;
                }
                else
                {
                    checkExp += 1;
                }
                expLabel.text = StrBuilder.AppendFormat("+{0}", checkExp).ToString();
                yield return new WaitForSeconds(0.02f);
            }
        }
        else
        {
            expLabel.text = StrBuilder.AppendFormat("+{0}", checkExp).ToString();

        }

        // The day bonus badge shows when the battle result JSON has an exp_day entry. In that case
        // the stage badge follows 0.3 seconds later in its own slot. Otherwise the stage badge
        // takes the day badge's position and appears at once.
        ExpDayBonusObj.cachedGameObject.SetActive(SingleInstance<PlayGameManager>.Instance.jsonNode["exp_day"] != null);

        float WaitTime = 0.0f;
        if (ExpDayBonusObj.cachedGameObject.activeSelf)
        {
            WaitTime = 0.3f;
        }
        else
        {
            ExpStageBonusObj.cachedTransform.localPosition = ExpDayBonusObj.cachedTransform.localPosition;
        }

        yield return new WaitForSeconds(WaitTime);

        // The stage badge appears only when the target stage's bonus type is EXP; the gold badge
        // below follows the same rule for GOLD.
        ExpStageBonusObj.cachedGameObject.SetActive(targetStage.BonusType == Stage.ENUM_STAGE_BONUS_TYPE.EXP);

        lerpTime = 0.5f;
        currentLerpTime = 0f;
        perc = 0.0f;       
        isFinish = false;  
       
        while (true)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            perc = currentLerpTime / lerpTime;
            float toAmount = Mathf.Lerp(StartVal, EndVal, perc);           

            for (int i = 0; i < goldAreaWidgets.Length; i++)
            {
                goldAreaWidgets[i].alpha = toAmount;
            }

            if (isFinish)
            {
                break;
            }

            yield return null;
        }
        
        iTween.ScaleTo(goldSprite.cachedGameObject, scaleIconHash);
        
        // Gold counts in a separate coroutine, so the bonus badges and stars proceed while the
        // number is still rising.
        StartCoroutine(goldAddRator(goldLabel, targetAddGold));

        yield return new WaitForSeconds(waitTum);

        StageHistory history = MonoSingleInstance<AccountManager>.Instance.Player.getStageHistory(StrBuilder.AppendFormat("{0}-{1}-{2}",
            targetStage.StageLevel, targetStage.MainNo, targetStage.StageNo).ToString());

        if (history != null)
        {
            // The repeat badge shows once the stage has been cleared more than once. Without a
            // history entry it keeps the hidden state set in UIUpdate.
            GoldRepeatBonusObj.cachedGameObject.SetActive(history.StageClearCount > 1);
        }

        WaitTime = 0.0f;
        if (GoldRepeatBonusObj.cachedGameObject.activeSelf)
        {
            WaitTime = 0.3f;
        }
        else
        {
            GoldStageBonusObj.cachedTransform.localPosition = GoldRepeatBonusObj.cachedTransform.localPosition;
        }

        yield return new WaitForSeconds(WaitTime);

        GoldStageBonusObj.cachedGameObject.SetActive(targetStage.BonusType == Stage.ENUM_STAGE_BONUS_TYPE.GOLD);

        int starCount = 0;
        bool isOnStar1 = false;
        bool isOnStar2 = false;
        bool isOnStar3 = false;

        // Builds the tooltip order: earned stars first in STAR1, STAR2, STAR3 order, then the
        // unearned ones in the same order, so the list always has three entries. STAR2 follows
        // GetStageStarInfo(2) and STAR3 follows GetStageStarInfo(1). A win with only
        // GetStageStarInfo(1) true gives STAR1, STAR3, STAR2 and a starCount of 2.
        List<StageClearStarTooltip.ENUM_TOOLTIP_TYPE> resultToolList = new List<StageClearStarTooltip.ENUM_TOOLTIP_TYPE>();

        if (SingleInstance<BattleDataManager>.Instance.IsBattleWin)
        {
            starCount++;
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR1);
            isOnStar1 = true;
        }

        if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(2))
        {
            starCount++;
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR2);
            isOnStar2 = true;
        }

        if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(1))
        {
            starCount++;
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR3);
            isOnStar3 = true;
        }

        if(!isOnStar1)
        {
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR1);
        }

        if (!isOnStar2)
        {
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR2);
        }

        if (!isOnStar3)
        {
            resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR3);
        }

        // Slot i gets the i-th type, so the lit slots line up with the earned types at the front
        // of the list.
        for (int i = 0; i < starToolTip.Length; ++i)
        {
            starToolTip[i].Type = resultToolList[i];
        }

        UISprite targetStarSprite1 = starArea.cachedTransform.Find("StarBg1Sprite/StarSprite").GetComponent<UISprite>();
        UISprite targetStarSprite2 = starArea.cachedTransform.Find("StarBg2Sprite/StarSprite").GetComponent<UISprite>();
        UISprite targetStarSprite3 = starArea.cachedTransform.Find("StarBg3Sprite/StarSprite").GetComponent<UISprite>();

        // Star sprites start at zero scale and are grown by setStarEffect; slots beyond starCount
        // stay at zero.
        targetStarSprite1.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        targetStarSprite2.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        targetStarSprite3.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

        timer = 0.0f;
        isFinish = false;

        lerpTime = 0.3f;
        currentLerpTime = 0f;
        perc = 0.0f;

        while (true)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            perc = currentLerpTime / lerpTime;
            float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
           
            for (int i = 0; i < starAreaWidgets.Length; i++)
            {
                if (starAreaWidgets[i].cachedGameObject != targetStarSprite1.cachedGameObject)
                {
                    starAreaWidgets[i].alpha = toAmount;
                }
            }

            if (isFinish)
            {
                break;
            }

            yield return null;
        }

        // Lights the first starCount slots in order, one every 0.2 seconds. Each setStarEffect
        // runs on its own, so their animations overlap.
        if (starCount > 0)
        {           
            StartCoroutine(setStarEffect(1, targetStarSprite1, true));
            yield return new WaitForSeconds(0.2f);
        }
        
        if (starCount > 1)
        {
           
            StartCoroutine(setStarEffect(2, targetStarSprite2, true));
            yield return new WaitForSeconds(0.2f);
        }
        
        if (starCount > 2)
        {
           
            StartCoroutine(setStarEffect(3, targetStarSprite3, true));
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // AddMissingComponent reuses an existing Common_Action on the label or adds one before
        // fading TimeLabel in.
        Common_Action timeAction = NGUITools.AddMissingComponent<Common_Action>(TimeLabel.cachedGameObject);
        timeAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, TimeLabel, 1.0f, 0.0f, 0.5f, null, true);

        float itemTime = 0.2f;

        // The item tweens set ignoretimescale, so they run at normal speed regardless of
        // Time.timeScale.
        Hashtable scaleItemHash = new Hashtable();
        scaleItemHash.Add("looptype", iTween.LoopType.none);
        scaleItemHash.Add("islocal", true);
        scaleItemHash.Add("easetype", iTween.EaseType.easeOutBack);
        scaleItemHash.Add("delay", 0);
        scaleItemHash.Add("time", itemTime);
        scaleItemHash.Add("ignoretimescale", true);
        scaleItemHash.Add("scale", new Vector3(1f, 1f, 1f));
        

        Hashtable moveItemHash = new Hashtable();
        moveItemHash.Add("looptype", iTween.LoopType.none);
        moveItemHash.Add("islocal", true);
        moveItemHash.Add("easetype", iTween.EaseType.easeOutBack);
        moveItemHash.Add("time", itemTime);
        moveItemHash.Add("delay", 0);
        moveItemHash.Add("ignoretimescale", true);
       

        // Each reward cell drops 50 units below its grid position, then moves back while scaling
        // up, one every 0.3 seconds with a sound. The move table is cloned per item because
        // Hashtable.Add throws on a key that is already present, and each item needs its own
        // position.
        for (int i = 0; i < reqardItemList.Count; ++i)
        {
            reqardItemList[i].BoxParty();

            GameObject targetObj = reqardItemList[i].gameObject;
          
            iTween.ScaleTo(targetObj, scaleItemHash);            
            Vector3 originPos = targetObj.transform.localPosition;
            targetObj.transform.localPosition = originPos - new Vector3(0.0f, 50.0f, 0.0f);
            
            Hashtable copyMove = (Hashtable)moveItemHash.Clone();
            copyMove.Add("position", originPos);
            
            iTween.MoveTo(targetObj, copyMove);
           
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", true);

            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(waitTum);

        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeOutBack);
        scaleHash1.Add("delay", 0);
        scaleHash1.Add("time", 0.2f);
        scaleHash1.Add("scale", new Vector3(1f, 1f, 1f));
        
        // Second pass over the same cells. Each gets a star particle sorted one above the current
        // popup depth, is shrunk back to zero, and after 0.1 seconds pops to full size and
        // refreshes its display through setItemInfo(true).
        for (int i = 0; i < reqardItemList.Count; ++i)
        {
            Cell_ItemDefaultInfo targetItem = reqardItemList[i];

            GameObject resultEffect = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishStar");
            resultEffect = NGUITools.AddChild(targetItem.cachedGameObject, resultEffect);

            ParticleControl particleControl = resultEffect.GetComponent<ParticleControl>();
            particleControl.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            particleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            particleControl.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            
            targetItem.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);

            iTween.ScaleTo(targetItem.cachedGameObject, scaleHash1);

            targetItem.UserObj = targetItem.UserObj;
            targetItem.setItemInfo(true);

            Item targetMakeItem = targetItem.UserObj as Item;

            // The first cell whose item number matches userFocusItemNo gets an extra particle. The
            // number is then reset to 0, so later cells with the same item do not.
            if (targetMakeItem != null && targetMakeItem.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo)
            {
                SingleInstance<PlayGameManager>.Instance.userFocusItemNo = 0;

                GameObject particleInfo = (GameObject)Resources.Load("Prefabs/Particle/StageResultItemParticle");
                particleInfo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                ParticleControl targetParticle = NGUITools.AddChild(targetItem.cachedGameObject, particleInfo).GetComponent<ParticleControl>();

                targetParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            }            
        }

        yield return new WaitForSeconds(waitTum);

        // Slides the info area 360 units left of where it is now, after 0.2 seconds, and stops
        // both effect particles.
        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0.2f);
        move1.Add("ignoretimescale", true);
        move1.Add("position", (infoArea.cachedTransform.localPosition + new Vector3(-360.0f, 0.0f, 0.0f)));
        iTween.MoveTo(infoArea.cachedGameObject, move1);
        
        CircleParticle.Stop();
        ResultParticle.Stop();
        yield return new WaitForSeconds(waitTum);

        lerpTime = 0.5f;
        currentLerpTime = 0f;
        perc = 0.0f;

        isFinish = false;

        while (true)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            perc = currentLerpTime / lerpTime;
            float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
            
            infoAreaBg.alpha = toAmount;
      
            if (isFinish)
            {
                break;
            }

            yield return null;
        }

        // Started by name with a zero delay, so the creature step begins right after the
        // background fade.
        StartCoroutine("ExpCharacterStartRator", 0);
    }   

    /// <summary>
    /// Fades a star in over about a third of a second, then spins it two full turns while scaling
    /// it to 2. On completion it calls the setStarBigComplete method that matches starPos; a
    /// starPos outside 1 to 3 gets no completion call. With isSuccess false the star is tinted cyan
    /// and no sound plays.
    /// </summary>
    private IEnumerator setStarEffect(int starPos, UISprite targetStarSprite, bool isSuccess)
    {
        if(!isSuccess)
        {
            targetStarSprite.color = Color.cyan;
        }

        float timer = 0.0f;

        while (true)
        {
            timer += Time.deltaTime * 3.0f;
            float toAmount = Mathf.Lerp(0.0f, 1.0f, timer);
            targetStarSprite.alpha = toAmount;
            if (toAmount >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        float toTime = 0.4f;

        Hashtable rotateHash1 = new Hashtable();
        rotateHash1.Add("looptype", iTween.LoopType.none);
        rotateHash1.Add("islocal", true);
        rotateHash1.Add("easetype", iTween.EaseType.easeOutBack);
        rotateHash1.Add("time", toTime * 1.2f);
        rotateHash1.Add("rotation", new Vector3(0f, 0f, 720f));
        iTween.RotateTo(targetStarSprite.cachedGameObject, rotateHash1);

        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeOutQuart);
        scaleHash1.Add("delay", 0);
        scaleHash1.Add("time", toTime);
        scaleHash1.Add("scale", new Vector3(2f, 2f, 1f));
        scaleHash1.Add("oncompletetarget", cachedGameObject);

        switch (starPos)
        {
            case 1:
                scaleHash1.Add("oncomplete", "setStarBigComplete1");
                break;
            case 2:
                scaleHash1.Add("oncomplete", "setStarBigComplete2");
                break;
            case 3:
                scaleHash1.Add("oncomplete", "setStarBigComplete3");
                break;
        }

        if (isSuccess)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_stage_result_star", false);
        }

        iTween.ScaleTo(targetStarSprite.cachedGameObject, scaleHash1);
    }
    /// <summary>
    /// Settles the first star back to scale 1 and restarts its particle by switching the object off
    /// and on, sorted one above the current popup depth.
    /// </summary>
    private void setStarBigComplete1()
    {
        float toTime = 0.3f;
        UISprite targetSprite = starArea.cachedTransform.Find("StarBg1Sprite/StarSprite").GetComponent<UISprite>();
        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
        scaleHash1.Add("time", toTime);
        scaleHash1.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(targetSprite.cachedGameObject, scaleHash1);

        ParticleControl targetParticle = starArea.cachedTransform.Find("StarBg1Sprite/StarParticle").GetComponent<ParticleControl>();
        targetParticle.cachedGameObject.SetActive(false);
        targetParticle.cachedGameObject.SetActive(true);
        targetParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    /// <summary>
    /// Same as setStarBigComplete1, for the second slot's children.
    /// </summary>
    private void setStarBigComplete2()
    {
        float toTime = 0.3f;
        UISprite targetSprite = starArea.cachedTransform.Find("StarBg2Sprite/StarSprite").GetComponent<UISprite>();
        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
        scaleHash1.Add("time", toTime);
        scaleHash1.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(targetSprite.cachedGameObject, scaleHash1);

        ParticleControl targetParticle = starArea.cachedTransform.Find("StarBg2Sprite/StarParticle").GetComponent<ParticleControl>();
        targetParticle.cachedGameObject.SetActive(false);
        targetParticle.cachedGameObject.SetActive(true);
        targetParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    /// <summary>
    /// Same as setStarBigComplete1, for the third slot's children.
    /// </summary>
    private void setStarBigComplete3()
    {
        float toTime = 0.3f;
        UISprite targetSprite = starArea.cachedTransform.Find("StarBg3Sprite/StarSprite").GetComponent<UISprite>();
        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
        scaleHash1.Add("time", toTime);
        scaleHash1.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(targetSprite.cachedGameObject, scaleHash1);

        ParticleControl targetParticle = starArea.cachedTransform.Find("StarBg3Sprite/StarParticle").GetComponent<ParticleControl>();
        targetParticle.cachedGameObject.SetActive(false);
        targetParticle.cachedGameObject.SetActive(true);
        targetParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    /// <summary>
    /// Zeroes the alpha of every widget that initData cached in the experience, gold and star
    /// areas, plus the info background. Reward cells are hidden by zero scale in setRewardItemInfo
    /// instead.
    /// </summary>
    private void setStartInitData()
    {
        for (int i = 0; i < expAreaWidgets.Length; ++i)
        {
            expAreaWidgets[i].alpha = 0.0f;
        }

        for (int i = 0; i < goldAreaWidgets.Length; ++i)
        {
            goldAreaWidgets[i].alpha = 0.0f;
        }

        for (int i = 0; i < starAreaWidgets.Length; ++i)
        {
            starAreaWidgets[i].alpha = 0.0f;
        }

        infoAreaBg.alpha = 0.0f;
    }

    /// <summary>
    /// Called from moveInBattleDataArea. It activates the button area and passes Next to
    /// setDisableButton on the last stage or after a loss. It then slides the area to y -45 after
    /// 0.5 seconds, and buttonMoveFinish runs when the slide ends.
    /// </summary>
    void recoverButton()
    {
        ButtonArea.cachedGameObject.SetActive(true);

        if (SingleInstance<PlayGameManager>.Instance.TargetStage.isLastStage || SingleInstance<BattleDataManager>.Instance.IsBattleWin == false)
        {
            SingleInstance<GameManager>.Instance.setDisableButton(NextButton);
        }

        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0.5f);
        move1.Add("ignoretimescale", true);
        move1.Add("position", new Vector3(25.0f, -45.0f, 0.0f));
        move1.Add("oncompletetarget", gameObject);
        move1.Add("oncomplete", "buttonMoveFinish");
        iTween.MoveTo(ButtonArea.cachedGameObject, move1);
    }

    /// <summary>
    /// Ends the blocking phase by hiding Popup_Prevent and enabling the three button colliders. The
    /// level-up popup opens when the level changed and is still within User.MaxLevel, and the flow
    /// continues through that popup's exitCallback. Otherwise it continues at once.
    /// </summary>
    void buttonMoveFinish()
    {
        PopupInstance<Popup_Prevent>.Hide();
    
        RetryButton.GetComponent<BoxCollider>().enabled = true;
        ExitButton.GetComponent<BoxCollider>().enabled = true;
        NextButton.GetComponent<BoxCollider>().enabled = true;

        //LevelUp 한것이 있으면
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value != MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue
            && User.MaxLevel >= MonoSingleInstance<AccountManager>.Instance.Player.Level.Value)
        {            
            Popup_UserLevelUp popup = PopupInstance<Popup_UserLevelUp>.Show();
            popup.exitCallback = UserLevelEventFinish;
        }
        else
        {
            UserLevelEventFinish();        
        }
    }

    /// <summary>
    /// CallClearQuestList receives StageResultFinishFunc as a callback. When it returns false, this
    /// method calls StageResultFinishFunc itself.
    /// </summary>
    void UserLevelEventFinish()
    {
        if (MonoSingleInstance<AccountManager>.Instance.CallClearQuestList(() => { StageResultFinishFunc(); }) == false)
        {
            StageResultFinishFunc();
        }
    }

    /// <summary>
    /// Final routing step, skipped entirely when CheckScenario(string.Empty) returns true.
    /// Otherwise a stage tutorial may run. If none runs, the result decides between a failure
    /// guidance popup, nothing at all, or the automatic repeat handling.
    /// </summary>
    void StageResultFinishFunc()
    {
        if (MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty) == false)
        {

            bool isExecuteTutorial = false;

            // The tutorial key uses only MainNo and StageNo, for example "3-5", without the stage
            // level that the history key includes.
            string tutorialKey = StrBuilder1.AppendFormat("{0}-{1}",
                SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo,
                SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo).ToString();

            TutorialManager.TutorialInfoData infoData = null;

            // A tutorial entry qualifies when its BattleResultStatus is All, Win after a win, or
            // Lose after a loss. Even then it runs only if CheckTutorial starts it for the
            // StageResultStart trigger.
            if (SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(tutorialKey, out infoData))
            {
                bool isAble = false;
                //전투 결과 튜토리얼 실행여부 확인
                if (infoData.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.All)
                {
                    isAble = true;
                }
                else
                {
                    if (infoData.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.Win && SingleInstance<BattleDataManager>.Instance.IsBattleWin)
                    {
                        isAble = true;
                    }
                    else if (infoData.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.Lose && SingleInstance<BattleDataManager>.Instance.IsBattleWin == false)
                    {
                        isAble = true;
                    }
                }

                if (isAble)
                {
                    isExecuteTutorial = SingleInstance<TutorialManager>.Instance.CheckTutorial(tutorialKey, TutorialManager.TutorialStartTrigger.StageResultStart);
                }
            }

            if (isExecuteTutorial == false)
            {
                //시나리오 없으면 다음스텝 가야함
                if (SingleInstance<PlayGameManager>.Instance.StageRepeatData == null)
                {
                    //내가 승패여부에 따른 팝업 처리
                    if (SingleInstance<BattleDataManager>.Instance.IsBattleWin == false
                        && MonoSingleInstance<AccountManager>.Instance.Player.Level.Value < 30)
                    {
                        // Guidance popups appear only after a loss below level 30 with no stage
                        // repeat active. A player whose last stage is MainNo 1 at StageLevel 0
                        // always gets the beginner popup.
                        if (MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage.MainNo == 1
                            && MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage.StageLevel == 0)
                        {
                            PopupInstance<Popup_StageFailBeginer>.Show();
                        }
                        else
                        {
                            // Random.Range with integer bounds excludes the upper bound, so
                            // rNumber runs from 1 to 98. When IsExecuteGiantSummon is false, 1 to
                            // 20 shows the USER_BATTLE guide, 21 to 40 the BATTLE guide and 41 to
                            // 98 the giant popup. Otherwise the split is chosen below by cash and
                            // by arena or rumble access.
                            int rNumber = UnityEngine.Random.Range(1, 99);

                            if (SingleInstance<BattleDataManager>.Instance.IsExecuteGiantSummon == false)
                            {
                                if (rNumber <= 20)
                                {
                                    Popup_StageFailGuide popup = PopupInstance<Popup_StageFailGuide>.Show();
                                    popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
                                }
                                else if (rNumber <= 40)
                                {
                                    Popup_StageFailGuide popup = PopupInstance<Popup_StageFailGuide>.Show();
                                    popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
                                }
                                else
                                {
                                    PopupInstance<Popup_StageFailGiant>.Show();
                                }
                            }
                            else
                            {



                                // With cash above 100: 1 to 50 shows SUMMON, 51 to 75 USER_BATTLE
                                // and 76 to 98 BATTLE.
                                if (MonoSingleInstance<AccountManager>.Instance.Player.Cash.Value > 100)
                                {
                                    Popup_StageFailGuide popup = PopupInstance<Popup_StageFailGuide>.Show();

                                    if (rNumber <= 50)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.SUMMON;
                                    }
                                    else if (rNumber <= 75)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
                                    }
                                    else
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
                                    }
                                }
                                else if (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.IsEnableArena
                                    || MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.IsEnableRumbleBattle)
                                {
                                    // With arena or rumble enabled: 1 to 25 shows SUMMON, 26 to 75
                                    // USER_BATTLE and 76 to 98 BATTLE.
                                    Popup_StageFailGuide popup = PopupInstance<Popup_StageFailGuide>.Show();

                                    if (rNumber <= 25)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.SUMMON;
                                    }
                                    else if (rNumber <= 75)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
                                    }
                                    else
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
                                    }
                                }
                                else
                                {
                                    // Otherwise: 1 to 25 shows SUMMON, 26 to 50 USER_BATTLE and 51
                                    // to 98 BATTLE.
                                    Popup_StageFailGuide popup = PopupInstance<Popup_StageFailGuide>.Show();

                                    if (rNumber <= 25)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.SUMMON;
                                    }
                                    else if (rNumber <= 50)
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
                                    }
                                    else
                                    {
                                        popup.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
                                    }
                                }
                            }


                        }
                    }
                }
                else
                {
                    // During repeat play, a loss ends the repeat with a vibration only when
                    // STAGE_FAIL is in TypeList and set to true. Every other result retries by
                    // passing the Retry button's object to ClickListener, which dispatches on the
                    // object's name.
                    StageRepeat stageRepeat = SingleInstance<PlayGameManager>.Instance.StageRepeatData;
                    if (!SingleInstance<BattleDataManager>.Instance.IsBattleWin &&
                        SingleInstance<PlayGameManager>.Instance.StageRepeatData.TypeList.ContainsKey(StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_FAIL) &&
                        SingleInstance<PlayGameManager>.Instance.StageRepeatData.TypeList[StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_FAIL])
                    {
                        SingleInstance<SoundManager>.Instance.Vibrate();
                        return;
                    }
                    ClickListener(RetryButton.cachedGameObject);
                }
            }
        }
    }

    /// <summary>
    /// Lifts the creature area 250 units from its current position; it runs together with
    /// moveInBattleDataArea.
    /// </summary>
    void moveOutCreatureArea()
    {
        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0);
        move1.Add("ignoretimescale", true);
        move1.Add("position", CreatureArea.cachedTransform.localPosition + new Vector3(0.0f, 250.0f, 0.0f));
        iTween.MoveTo(CreatureArea.cachedGameObject, move1);
    }

    /// <summary>
    /// Raises the battle data area from y -1000 to -80 and fills it with the win flag and the three
    /// slot abilities, which are null for empty slots. It starts the button slide straight away;
    /// that slide waits 0.5 seconds, so it begins while this 0.7-second slide is still running.
    /// </summary>
    void moveInBattleDataArea()
    {
        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0);
        move1.Add("ignoretimescale", true);
        move1.Add("position", new Vector3(220.0f, -80.0f, 0.0f));
        iTween.MoveTo(BattleDataArea.cachedGameObject, move1);

        BattleDataArea.GetComponent<BattleData>().SetCreatureInfo(SingleInstance<BattleDataManager>.Instance.IsBattleWin, chaAbility1, chaAbility2, chaAbility3);

        recoverButton();
    }

    /// <summary>
    /// Creates one zero-scaled cell per stage reward item under itemArea's Grid, at most three per
    /// row, so five items give rows of 3 and 2. With no rewards the item area is hidden, and the
    /// reveal loops in TitleEffectStartIE have nothing to do.
    /// </summary>
    public void setRewardItemInfo()
    {
        if (SingleInstance<BattleStageManager>.Instance.stageRewardItems.Count > 0)
        {
            UIGrid grid = itemArea.cachedTransform.Find("Grid").GetComponent<UIGrid>();
            grid.cellWidth = 128;
            grid.cellHeight = 110;
            grid.cachedTransform.localPosition = new Vector3(0.0f, -250.0f, 0.0f);

            int maxPerLine = SingleInstance<BattleStageManager>.Instance.stageRewardItems.Count;

            if (maxPerLine > 3)
            {
                maxPerLine = 3;
            }

            for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.stageRewardItems.Count; ++i)
            {
                GameObject cellObj = (GameObject)Resources.Load("Prefabs/UI/Common/Cell_ItemDefault");
                GameObject objItem = NGUITools.AddChild(grid.cachedGameObject, cellObj);
                Cell_ItemDefaultInfo itemCell = objItem.GetComponent<Cell_ItemDefaultInfo>();

                itemCell.UserObj = SingleInstance<BattleStageManager>.Instance.stageRewardItems[i];

                objItem.gameObject.transform.localScale = new Vector3(0, 0, 0);
                reqardItemList.Add(itemCell);
            }

            grid.maxPerLine = maxPerLine;
            grid.Reposition();
        }
        else
        {
            itemArea.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works out the experience a character gained from its level data. Within one level it is
    /// NowExp minus BeforeExp; across a level-up it is the rest of the old level plus the new
    /// progress. Level 5 at 80 of 100 moving to level 6 at 20 gives 20 + 20 = 40. It returns true
    /// only for a positive gain; a lower after-level leaves gainExp at its initial value.
    /// </summary>
    bool setCheckGainExp(JSONNode data, Ability ability)
    {
        JSONNode exp = null;
        bool isGain = false;

        ExpStruct Exp = new ExpStruct();

        Exp.charNo = ability.mInfo.CharNo;
        Exp.CharRarity = ability.CharRarity;

        Exp.before_Level = ability.mLevel.BeforeLevel;
        Exp.before_Exp = ability.mLevel.BeforeExp;
        Exp.before_MaxExp = Ability.getMaxExp(Exp.before_Level, Exp.CharRarity);

        Exp.after_Level = ability.mLevel.NowLevel;
        Exp.after_Exp = ability.mLevel.NowExp;
        Exp.after_MaxExp = Ability.getMaxExp(Exp.after_Level, Exp.CharRarity);

        if (Exp.before_Level == Exp.after_Level)
        {
            Exp.gainExp = Exp.after_Exp - Exp.before_Exp;
        }
        else if (Exp.after_Level > Exp.before_Level)
        {
            Exp.gainExp += Exp.before_MaxExp - Exp.before_Exp;
            Exp.gainExp += Exp.after_Exp;
        }

        if (Exp.gainExp > 0)
        {
            isGain = true;
        }

        return isGain;
    }

    /// <summary>
    /// Completion callback handed to each ExpCharacter. Once as many calls have arrived as there
    /// are characters, the battle data step starts after one second. Everything from here to the
    /// buttons depends on those calls arriving.
    /// </summary>
    void expCharacterDelegate()
    {
        characterFinishCount++;
        if (expCharacterList.Count == characterFinishCount)
        {
            StartCoroutine(delayBattleDataEvent(1.0f));
        }
    }

    IEnumerator delayBattleDataEvent(float delay)
    {
        yield return new WaitForSeconds(delay);

        moveOutCreatureArea();

        moveInBattleDataArea();
    }

    /// <summary>
    /// Slides the creature area to y 0, keeping its x, and starts every character's experience
    /// animation. It then fades the area's widgets in over about an eighth of a second, since timer
    /// grows by 8 per second.
    /// </summary>
    IEnumerator ExpCharacterStartRator(float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 toMove = CreatureArea.cachedTransform.localPosition;
        toMove.y = 0.0f;

        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0);
        move1.Add("ignoretimescale", true);
        move1.Add("position", toMove);
        iTween.MoveTo(CreatureArea.cachedGameObject, move1);

        CreatureAreaExpStart();

        UIWidget[] creatureAreaWidgets = CreatureArea.cachedGameObject.GetComponentsInChildren<UIWidget>();

        float timer = 0f;
        float StartVal = 0.0f;
        float EndVal = 1.0f;

        timer = 0f;
        while (true)
        {
            timer += Time.deltaTime * 8.0f;

            float toAmount = Mathf.Lerp(StartVal, EndVal, timer);           

            for (int i = 0; i < creatureAreaWidgets.Length; ++i)
            {
                creatureAreaWidgets[i].alpha = toAmount;
            }

            if (toAmount >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }

    //캐릭세팅
    public void setExpCharacterSpine(Ability ability1,
        Ability ability2, Ability ability3)
    {
        // initData runs first, so the areas are parked and the widget arrays cached before any
        // character is added to the grid.
        initData();

        // Each non-null ability gets its own ExpCharacter under CreatureAreaGrid, fed the battle
        // result JSON and a completion delegate. Empty slots are skipped, so expCharacterList ends
        // with zero to three entries in slot order.
        if (ability1 != null)
        {
            chaAbility1 = ability1;

            expDelegate1 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);

            GameObject prefabExpCharacter = (GameObject) Resources.Load("Prefabs/Common/ExpCharacter");
            prefabExpCharacter = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject,prefabExpCharacter);

            prefabExpCharacter.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            expCharacter1 = prefabExpCharacter.GetComponent<ExpCharacter>();
            expCharacter1.SetExpSpine(ability1);

            expCharacter1.SetExpCharacter(chaAbility1, SingleInstance<PlayGameManager>.Instance.jsonNode, expDelegate1);

            expCharacterList.Add(expCharacter1);
        }

        if (ability2 != null)
        {
            chaAbility2 = ability2;

            expDelegate2 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);

            GameObject prefabExpCharacter = (GameObject)Resources.Load("Prefabs/Common/ExpCharacter");
            prefabExpCharacter = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject, prefabExpCharacter);

            prefabExpCharacter.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            
            expCharacter2 = prefabExpCharacter.GetComponent<ExpCharacter>();
            expCharacter2.SetExpSpine(ability2);

            expCharacter2.SetExpCharacter(chaAbility2, SingleInstance<PlayGameManager>.Instance.jsonNode,expDelegate2);

            expCharacterList.Add(expCharacter2);
        }

        if (ability3 != null)
        {
            chaAbility3 = ability3;

            expDelegate3 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);

            GameObject prefabExpCharacter = (GameObject)Resources.Load("Prefabs/Common/ExpCharacter");
            prefabExpCharacter = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject, prefabExpCharacter);
            prefabExpCharacter.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
         
            expCharacter3 = prefabExpCharacter.GetComponent<ExpCharacter>();
            expCharacter3.SetExpSpine(ability3);

            expCharacter3.SetExpCharacter(chaAbility3, SingleInstance<PlayGameManager>.Instance.jsonNode, expDelegate3);
            expCharacterList.Add(expCharacter3);
        }
    }

    /// <summary>
    /// Starts each character's experience animation, then lays out the grid: 260 units per cell for
    /// two characters and 200 otherwise. Reposition runs before the positions are read, so each
    /// BattleDataInfos entry lines up horizontally with its character at y 160.
    /// </summary>
    void CreatureAreaExpStart()
    {
        for (int i = 0; i < expCharacterList.Count; ++i)
        {
            expCharacterList[i].StartExpEvent();
            
        }
        CreatureAreaGrid.cachedTransform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);

        if (expCharacterList.Count == 2)
        {
            CreatureAreaGrid.cellWidth = 260.0f;
        }
        else
        {
            CreatureAreaGrid.cellWidth = 200.0f;
        }

        CreatureAreaGrid.Reposition();



        float TargetMoveY = 160.0f;


        if (expCharacter1 != null)
        {
            Vector3 tester = expCharacter1.cachedTransform.localPosition;
            tester.y = TargetMoveY;
            BattleDataInfos[1].cachedTransform.localPosition = tester;

        }
        if (expCharacter2 != null)
        {
            Vector3 tester = expCharacter2.cachedTransform.localPosition;
            tester.y = TargetMoveY;
            BattleDataInfos[2].cachedTransform.localPosition = tester;

        }
        if (expCharacter3 != null)
        {
            Vector3 tester = expCharacter3.cachedTransform.localPosition;
            tester.y = TargetMoveY;
            BattleDataInfos[3].cachedTransform.localPosition = tester;
        }
    }

    /// <summary>
    /// Moves the title badge to (0, 290) over 0.4 seconds after a 0.4-second delay, then calls
    /// StartClearCountEvent, and fades each deco sprite out. TitleEffectStartIE then waits its own
    /// one second, so the main reveal begins about 0.2 seconds after the clear-count fade starts.
    /// </summary>
    void setStartEvent()
    {
        Hashtable moveHash = new Hashtable();
        moveHash.Add("looptype", iTween.LoopType.none);
        moveHash.Add("islocal", true);
        moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
        moveHash.Add("time", 0.4f);
        moveHash.Add("delay", 0.4f);
        moveHash.Add("ignoretimescale", true);
        moveHash.Add("position", new Vector3(0.0f, 290.0f, 0.0f));
        moveHash.Add("oncompletetarget", cachedGameObject);
        moveHash.Add("oncomplete", "StartClearCountEvent");
        iTween.MoveTo(ArenaResultSprite.cachedGameObject, moveHash);

        for (int i = 0; i < DecoAction.Length; i++)
        {
            DecoAction[i].ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,DecoSprite[i]
             , 0.0f
            , 1.0f
            , 1.0f);
        }
                
        StartCoroutine("TitleEffectStartIE", 1.0f);
    }

    /// <summary>
    /// Fades ClearCountLabel from 0 to 1 over 0.2 seconds through onUpdateClearCount.
    /// </summary>
    void StartClearCountEvent()
    {
        Hashtable moveHash = new Hashtable();
        moveHash.Add("time", 0.2f);
        moveHash.Add("ignoretimescale", true);
        moveHash.Add("onupdatetarget", cachedGameObject);
        moveHash.Add("onupdate", "onUpdateClearCount");
        moveHash.Add("from", 0.0f);
        moveHash.Add("to", 1.0f);

        iTween.ValueTo(cachedGameObject, moveHash);
    }
    void onUpdateClearCount(float v)
    {
        ClearCountLabel.alpha = v;
    }

    /// <summary>
    /// Dispatches clicks on the GameObject name, so renaming RetryButton, ExitButton, NextButton or
    /// HomeButton disconnects them. Retry opens stage entry for the same stage. Next opens it for
    /// the following stage only when the current one is not the last and ScenarioManager allows it.
    /// </summary>
    public void ClickListener(GameObject obj)
    {
        switch (obj.name)
        {
            case "RetryButton":
            {

                Popup_StageEnter popup = PopupInstance<Popup_StageEnter>.Show();
                popup.UserStage = SingleInstance<PlayGameManager>.Instance.TargetStage;
                break;
            }
            case "ExitButton":
                onClickExit();
                break;

            case "NextButton":
                Stage curStage = SingleInstance<PlayGameManager>.Instance.TargetStage;
                List<Stage> stageList = curStage.Parent.StageList;
                // The list is indexed with the current StageNo, so stage 3 reads stageList[3], the
                // fourth entry.
                Stage nextStage = (!curStage.isLastStage) ? stageList[curStage.StageNo] : null;
                if (nextStage != null)
                {
                    if (MonoSingleInstance<ScenarioManager>.Instance.IsAbleScenarioStage(nextStage))
                    {
                        Popup_StageEnter popup = PopupInstance<Popup_StageEnter>.Show();
                        popup.UserStage = nextStage;
                    }
                }
                break;

            case "HomeButton":
                onClickHome();
                break;
        }
    }

    /// <summary>
    /// Exits the game through PlayGameManager; the base popup exit is not called here.
    /// </summary>
    protected override void onClickExit()
    {
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit();
    }

    /// <summary>
    /// Calls the base popup exit first, then leaves the game with SetPlayGameExit(true).
    /// </summary>
    void onClickHome()
    {
        base.onClickExit();
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(true);        
    }

    /// <summary>
    /// Squashes and stretches an object through four scale targets, (1.4, 0.6), (0.7, 1.3), (1.25,
    /// 1.15) and finally (1, 1). Each takes 0.15 seconds with a sine ease-out, so the effect lasts
    /// about 0.6 seconds. Each stage starts from the scale the previous one left and snaps to its
    /// exact target at the end, with z held at 1.
    /// </summary>
    protected IEnumerator PingPongEffectRator(GameObject targetObj)
    {
        float lerpTime = 0.15f;
        float currentLerpTime = 0f;

        List<Vector2> effectVectorList = new List<Vector2>();

        Vector2 info = new Vector2();
        info.x = 1.4f;
        info.y = 0.6f;
        effectVectorList.Add(info);

        info = new Vector2();
        info.x = 0.7f;
        info.y = 1.3f;
        effectVectorList.Add(info);

        info = new Vector2();
        info.x = 1.25f;
        info.y = 1.15f;
        effectVectorList.Add(info);

        info = new Vector2();
        info.x = 1.0f;
        info.y = 1.0f;
        effectVectorList.Add(info);

        for (int i = 0; i < effectVectorList.Count; i++)
        {
            info = effectVectorList[i];

            Transform targetTransform = targetObj.transform;
            float startX = targetTransform.localScale.x;
            float startY = targetTransform.localScale.y;
         
            while (true)
            {
                yield return null;
                
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                    break;
                }
               
                float t = currentLerpTime / lerpTime;
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
               
                float scaletoX = Mathf.Lerp(startX, info.x, t);
                float scaletoY = Mathf.Lerp(startY, info.y, t);
                targetTransform.localScale = new Vector3(scaletoX, scaletoY, 1.0f);
            }
            targetTransform.localScale = new Vector3(info.x, info.y, 1.0f);
            currentLerpTime = 0f;
        }
    }
}
