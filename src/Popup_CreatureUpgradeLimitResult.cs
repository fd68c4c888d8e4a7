/*
 * Plays the result animation for a creature after an upgrade-limit. It shows the creature's spine
 * view, background and burst particles, falling arrows and a rising level label, then fades in a
 * close button. onInit builds the effect objects once, and UIUpdate resets them each time the
 * popup is shown. StartAni starts several iTween value tweens whose callbacks are looked up by
 * name on this GameObject. The fade from white to normal chains to an empty 0.6 s tween, then a
 * 0.3 s fade of the close button, and only after that is the button enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CommonNew;

public class Popup_CreatureUpgradeLimitResult : PopupInstance<Popup_CreatureUpgradeLimitResult> {

    // 몹 vfx
    public GameObject                       ArrowsContainer;                // 몹 vfx arrows
    /// <summary>
    /// Filled in onInit from the CreatureUpgradeLimitArrow components under ArrowsContainer.
    /// StartAni gives each arrow its own random delay, position and scale.
    /// </summary>
    private List<CreatureUpgradeLimitArrow> EffectArrows;
    
    public UILabel LvLabel;                 // 몼 vfx - 몹 레벨 라벨

    private UILabel UpgradeAttLabel;        // 몼 vfx - 몹 공격력 증가량 라벨
    private UILabel UpgradeAddAttLabel;     // 몼 vfx - 몹 공격력 증가량 보너스 라벨
    
    private UILabel UpgradeDefLabel;        // 몼 vfx - 몹 방어력 증가량 라벨
    private UILabel UpgradeAddDefLabel;     // 몼 vfx - 몹 방어력 증가량 보너스 라벨

    private UILabel UpgradeHpLabel;         // 몼 vfx - 몹 체력 증가량 라벨
    private UILabel UpgradeAddHpLabel;      // 몼 vfx - 몹 체력 증가량 보너스 라벨
    
    private UILabel UpgradeBattlePointLabel;        // 몼 vfx - 몹 전투력 증가량 라벨
    private UILabel UpgradeAddBattlePointLabel;     // 몼 vfx - 몹 전투력 증가량 보너스 라벨


    /// <summary>
    /// UIUpdate hides and disables the button each time the popup is shown, and onFinishStatus
    /// enables it again at the very end of the tween chain.
    /// </summary>
    public UIButton ExitBtn;                // 닫기버튼 ( 아이템, 션페 등 미적용 -> 현상유지 )
    private UISprite ExitBtnSprite;

    public UIPanel InterfacePanel;          // 몹 panel, DrawCall 최적화
    public UIPanel EffectPanel;             // 배경 vfx panel
    public UIPanel FrontEffectPanel;        // 폭발 vfx panel

    private CreatureSpineInfo Info;         // 몹 vfx  
    private Ability _UserCreature;
    private Transform CreatureSpineTrans;

    private ParticleControl BackParticle1;  // 배경 vfx 
    private ParticleControl CircleParticle; // 원형 vfx 
    private ParticleControl EffectParticleSpread; // 폭발 vfx
    private ParticleControl BoomParticle;   // 폭발 vfx

    private float AlphaAniTime;

    /// <summary>
    /// The setter forwards a non-null creature to Info, which onInit creates, so setting it earlier
    /// would fail on a null Info.
    /// </summary>
    public Ability UserCreature
    {
        set
        {
            _UserCreature = value;
            if (UserCreature != null)
            {
                Info.UserCreature = UserCreature;
            }
        }
        get
        {
            return _UserCreature;
        }
    }

    public Ability BeforeUserCreature { get; set; }

    /// <summary>
    /// No background is drawn behind this popup, touches are blocked, and tapping outside does not
    /// close it.
    /// </summary>
    static Popup_CreatureUpgradeLimitResult()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureUpgradeLimitResult";
    }

    protected override void onInit()
    {
        base.onInit();

        // Arrows are collected once, and their order in the list follows GetComponentsInChildren.
        EffectArrows = new List<CreatureUpgradeLimitArrow>();
        CreatureUpgradeLimitArrow[] ArrowArray = ArrowsContainer.GetComponentsInChildren<CreatureUpgradeLimitArrow>();

        for(int i =0; i < ArrowArray.Length; ++i)
        {
            EffectArrows.Add(ArrowArray[i]);
        }

        // The level label stays invisible until the level tween in StartAni fades it in.
        LvLabel.alpha = 0.0f;

        // 몹 출력
        GameObject creatureObj = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
        Info = NGUITools.AddChild(InterfacePanel.cachedGameObject, creatureObj).GetComponent<CreatureSpineInfo>();
        CreatureSpineTrans = Info.cachedTransform;

        // 전투력 약간숨어서 ㅋㅋㅋ 짤리게 하려고
        CreatureSpineTrans.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        // 배경 vfx
        GameObject obj = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
        BackParticle1 = NGUITools.AddChild(EffectPanel.cachedGameObject, obj).GetComponent<ParticleControl>();

        // 퍼지는 vfx
        GameObject CirclePObj = Resources.Load("Prefabs/Particle/CreatureUpgradeParticle") as GameObject;
        CircleParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, CirclePObj).GetComponent<ParticleControl>();
        // This starting position is replaced in StartAni by the point at 225 degrees on a 300-unit
        // circle.
        CircleParticle.cachedTransform.localPosition = new Vector3(-300.0f, -300.0f, 0.0f);

        // 폭발 vfx
        GameObject EffectObj = Resources.Load("Prefabs/Particle/CardEffect4") as GameObject;
        EffectParticleSpread = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, EffectObj).GetComponent<ParticleControl>();
        EffectParticleSpread.cachedTransform.localPosition = new Vector3(0.0f, 30f, 0.0f);


        // 폭발 vfx
        GameObject GmObj = Resources.Load("Prefabs/Particle/UpgradeBoomEffect") as GameObject;
        BoomParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, GmObj).GetComponent<ParticleControl>();

        ExitBtnSprite = ExitBtn.GetComponent<UISprite>();

        // 닫기 버튼
        EventDelegate ClickDele = new EventDelegate(this, "onClickExit");
        ExitBtn.onClick.Add(ClickDele);


        // Evaluates to 1 / 0.7, about 1.43.
        AlphaAniTime = 1.0f / 0.7f;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // The close button cannot be seen or pressed until the animation chain finishes.
        ExitBtnSprite.alpha = 0.0f;
        ExitBtn.enabled = false;

        // The creature sits at y -70, so the burst effect is placed 50 above it, at y -20.
        CreatureSpineTrans.localPosition = new Vector3(0.0f, -70.0f, 0.0f);

        // 폭발 vfx위치 조정.
        EffectParticleSpread.cachedTransform.localPosition = CreatureSpineTrans.localPosition + new Vector3(0.0f, 50.0f, 0.0f);

        // 들어올떄 하얀색으로 했다가 서서히 원래 보여줌.
        Info.CreatureSpine.WhiteValue = 1.0f;

        // Stopping before Play restarts the background effect each time the popup is shown.
        BackParticle1.Stop();
        // UI depth와 sorting order 를 동기화
        BackParticle1.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        BackParticle1.Play();
    }

    /// <summary>
    /// Scans every child label by GameObject name. "UpgradeValue" goes to the first ref and
    /// "UpgradeAdd" to the second. A ref with no match is left unchanged, and if a name appears
    /// more than once, the last match wins.
    /// </summary>
    private void InitUpgradeLabel(GameObject obj, ref UILabel UpgradeLabel, ref UILabel UpgradeAddLabel)
    {
        UILabel[] Labels = obj.GetComponentsInChildren<UILabel>();
        for(int i = 0; i < Labels.Length; ++i)
        {
            switch(Labels[i].name)
            {
                case "UpgradeValue":
                    UpgradeLabel = Labels[i];
                    break;

                case "UpgradeAdd":
                    UpgradeAddLabel = Labels[i];
                    break;
            }
        }
    }
    
    public void setResultLevel(int level)
    {
        // Builds the label through the shared CommonNew.StrBuilder as "Lv " followed by the level.
        LvLabel.text = CommonNew.StrBuilder.Append("Lv ").Append(level).ToString();
    }

    /// <summary>
    /// Lets outside callers run the base class's HideUI.
    /// </summary>
    public void setHideUI()
    {
        HideUI();
    }

    // 강화한도 몹 전시 연출 이펙트
    public void StartAni()
    {
        // Sets all three front effects to the front panel's sorting order and stops them, so the
        // sequence below starts them from scratch.
        CircleParticle.Stop();
        CircleParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        EffectParticleSpread.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        BoomParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        BoomParticle.Stop();
        EffectParticleSpread.Stop();

        // sin and cos of 225 degrees are both about -0.707, so the circle effect starts near
        // (-212, -212), 300 units from the centre.
        float x_factor = Mathf.Sin(225.0f * Mathf.Deg2Rad);
        float y_factor = Mathf.Cos(225.0f * Mathf.Deg2Rad);
        float z_factor = 0.0f;

        CircleParticle.cachedTransform.localPosition = new Vector3(300.0f * x_factor,  300.0f * y_factor, 0.0f);
        CircleParticle.Play();

        // The angle goes from 225 to 495 degrees (a three-quarter turn) over 1 s after a 0.3 s
        // delay. onUpdateEffect turns each value into a position.
        Hashtable ht = new Hashtable();
        ht.Add("looptype", iTween.LoopType.none);
        ht.Add("easetype",iTween.EaseType.linear );
        ht.Add("time", 1.0f);
        ht.Add("delay",0.3f);
        ht.Add("onupdatetarget", cachedGameObject);
        ht.Add("onupdate", "onUpdateEffect");
        ht.Add("from", 225.0f);
        ht.Add("to",  225 + 270);
        iTween.ValueTo(cachedGameObject, ht);

        // Runs on the same timing as the circle tween. The white overlay goes from 1 to 0, and
        // when it finishes, onCompleteWhiteEffect continues the chain.
        Hashtable ht2 = new Hashtable();
        ht2.Add("looptype", iTween.LoopType.none);
        ht2.Add("easetype", iTween.EaseType.linear);
        ht2.Add("time", 1.0f);
        ht2.Add("delay", 0.3f);
        ht2.Add("onupdatetarget", cachedGameObject);
        ht2.Add("onupdate", "onUpdateWhiteEffect");
        ht2.Add("oncompletetarget", cachedGameObject);
        ht2.Add("oncomplete", "onCompleteWhiteEffect");
        ht2.Add("from",1.0f);
        ht2.Add("to", 0.0f);
        iTween.ValueTo(cachedGameObject, ht2);

        // 낙하 딜레이.
        List<float> FallSpeed = new List<float>{0.0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f};

        for(int i =0; i < EffectArrows.Count; ++i)
        {
            float FallDelay = FallSpeed[Random.Range(0, FallSpeed.Count)] + 0.2f;
            float XPos = Random.Range(560.0f, 720.0f);

            float Scale = Random.Range(0.8f, 1.20f);
            EffectArrows[i].startAni(Scale, FallDelay, XPos);
        }

        // The label is reset to hidden at y 150. After a 1.2 s delay it rises and fades in over
        // 0.7 s through onUpdateLevelLabelTween.
        LvLabel.alpha = 0.0f;
        LvLabel.cachedTransform.localPosition = new Vector3(0f , 150f, 0f);

        Hashtable ht4 = new Hashtable();
        ht4.Add("looptype", iTween.LoopType.none);
        ht4.Add("easetype",  iTween.EaseType.easeInQuad);
        ht4.Add("time", 0.7f);
        ht4.Add("delay", 1.2f);
        ht4.Add("onupdatetarget", cachedGameObject);
        ht4.Add("onupdate", "onUpdateLevelLabelTween");
        ht4.Add("oncompletetarget", cachedGameObject);
        ht4.Add("from", 0.0f);
        ht4.Add("to", 1.0f);
        iTween.ValueTo(cachedGameObject, ht4);
    }

    /// <summary>
    /// Alpha is value times 4, so the label is fully opaque by value 0.25 and no longer updated
    /// after that. The height is 150 plus 147 times value, for example 164.7 at 0.1 and 297 at the
    /// end.
    /// </summary>
    private void onUpdateLevelLabelTween(float value)
    {
        if (LvLabel.alpha < 1.0f)
        {
            LvLabel.alpha = value * 4.0f;
        }
        LvLabel.cachedTransform.localPosition = new Vector3(0f, 150f + (147f * (value)), 0f);
    }

    /// <summary>
    /// The angle is measured with sin for x and cos for y. At 225 degrees the effect is near (-212,
    /// -212), at 360 at (0, 300), and at 495 near (212, -212).
    /// </summary>
    private void onUpdateEffect(float value)
    {
        float x_factor = Mathf.Sin(value * Mathf.Deg2Rad);
        float y_factor = Mathf.Cos(value * Mathf.Deg2Rad);
        float z_factor = 0.0f;

        CircleParticle.cachedTransform.localPosition = new Vector3(x_factor * 300.0f, y_factor * 300.0f, z_factor);
    }

    /// <summary>
    /// The activeSelf checks start the sound, the burst and the boom only while their objects are
    /// inactive, not on every update. The creature's white overlay follows the tween value from 1
    /// to 0.
    /// </summary>
    private void onUpdateWhiteEffect(float value)
    {
        if (EffectParticleSpread.cachedGameObject.activeSelf == false)
        {
            // 조각적용 vfx.
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "success", true);
            EffectParticleSpread.Play();
        }

        if (BoomParticle.cachedGameObject.activeSelf == false)
        {
            BoomParticle.Play();
        }
        Info.CreatureSpine.WhiteValue = value;
    }

    /// <summary>
    /// The next tween's update does nothing, so its 0.6 s acts only as a pause before onFinishAni.
    /// </summary>
    private void onCompleteWhiteEffect()
    {
        Hashtable ht5 = new Hashtable();
        ht5.Add("looptype", iTween.LoopType.none);
        ht5.Add("easetype", iTween.EaseType.easeInOutQuart);
        ht5.Add("time", 0.6f);
        ht5.Add("delay", 0.0f);
        ht5.Add("onupdatetarget", cachedGameObject);
        ht5.Add("onupdate", "onUpdateAni");
        ht5.Add("from", 0.0f);
        ht5.Add("to", 1.0f);
        ht5.Add("oncompletetarget", cachedGameObject);
        ht5.Add("oncomplete", "onFinishAni");
        iTween.ValueTo(cachedGameObject, ht5);
    }

    private void onUpdateAni(float value)
    {
    
    }

    /// <summary>
    /// Fades the close button sprite from 0 to 1 over 0.3 s, and then onFinishStatus makes it
    /// clickable.
    /// </summary>
    private void onFinishAni()
    {
        Hashtable ht6 = new Hashtable();
        ht6.Add("looptype", iTween.LoopType.none);
        ht6.Add("easetype", iTween.EaseType.easeInOutQuart);
        ht6.Add("time", 0.3f);
        ht6.Add("onupdatetarget", cachedGameObject);
        ht6.Add("onupdate", "onUpdateExitBtn");
        ht6.Add("from", 0.0f);
        ht6.Add("to", 1.0f);
        ht6.Add("oncompletetarget", cachedGameObject);
        ht6.Add("oncomplete", "onFinishStatus");
        iTween.ValueTo(cachedGameObject, ht6);
    }

    private void onUpdateExitBtn(float value)
    {
        ExitBtnSprite.alpha = value;
    }

    private void onFinishStatus()
    {
        // The last step of the chain. Before this point, the exit click registered in onInit
        // cannot fire.
        ExitBtn.enabled = true;
    }

}
