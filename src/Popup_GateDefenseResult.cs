/*
 * Shows the gate-defense result popup: it picks the win or lose result art, lists the merged
 * rewards of the gates in the played range, and plays an entrance sequence before the buttons can
 * be pressed. onInit reads the battle outcome once into WinResult, binds the button handlers and
 * spawns two particle objects. UIUpdate builds the reward cells, hides every animated element and
 * starts WaitForEffect. After five frames that coroutine scales in the result sprite, preceded on
 * a win by the orbiting particle; the scale's finish callback fades in the rewards, pops each cell
 * and slides the button bar up, and FinishButtomMove re-enables the buttons at the very end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GateDefenseResult : PopupInstance<Popup_GateDefenseResult>
{
    public UIButton GateExitButton;
    public UIButton GateRetryButton;

    /// <summary>
    /// Shows the retry cost, set in onInit to a fixed 3 stamina.
    /// </summary>
    public CommonPrice retryPrice;

    public UISprite GateResultSprite;

    public Common_Action GateResultAction;
    public Common_Cached GateResultCached;

    public UILabel RewardLabel;
    
    public UIGrid RewardGrid;

    public UIPanel ParticlePanel;

    public UISprite[] DecoSprite;

    public ActionLine ActionLineEffect;

    public Transform GateButtonTrans;

    /// <summary>
    /// Orbits the result sprite on a win only; created in onInit under ParticlePanel.
    /// </summary>
    private ParticleControl CircleParticle;
    /// <summary>
    /// Played once the result sprite's scale-in tween finishes.
    /// </summary>
    private ParticleControl ResultParticle;

    /// <summary>
    /// Collected in UIUpdate after the reward cells exist; they start at alpha 0 and are faded in
    /// by ResultShowEffectRator.
    /// </summary>
    private UIWidget[] rewardItemWigets;
    
    /// <summary>
    /// Cached once in onInit; it decides the atlas, whether the retry button shows, whether the
    /// orbit effect runs and how far the reward range reaches.
    /// </summary>
    private bool WinResult;

    private List<Cell_CreatureThum> CreatureThumList;

    /// <summary>
    /// Popup flags are set once for the type: a background is shown, but tapping it does not close
    /// the popup.
    /// </summary>
    static Popup_GateDefenseResult()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_GateDefenseResult/Popup_GateDefenseResult";
    }

    protected override void onInit()
    {
        base.onInit();

        IsEnableExit = false;

        WinResult = SingleInstance<BattleDataManager>.Instance.IsBattleWin;
        RewardLabel.alpha = 0;
        // A win leaves only the exit button, so it is centred by zeroing its x while keeping y and
        // z.
        if (WinResult)
        {
            GateRetryButton.cachedGameObject.SetActive(false);
            Vector3 temp = GateExitButton.cachedTransform.localPosition;
            temp.x = 0;
            GateExitButton.cachedTransform.localPosition = temp;
        }
        retryPrice.setPrice(3, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

        string atlasName = "UI_BattleResultPopup_Win_Atlas";
        string spriteName = "win";

        // The atlas defaults to the win one; a loss swaps in the lose atlas and sets the sprite to
        // "lose".
        if (!WinResult)
        {
            atlasName = "UI_BattleResultPopup_Lose_Atlas";

            GateResultSprite.spriteName = "lose";
        }


        // The atlas is fetched from an asset bundle whose bundle name and object name are the same
        // string.
        UIAtlas targetAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName, true);
        GateResultSprite.atlas = targetAtlas;

        CreatureThumList = new List<Cell_CreatureThum>();

        // The button bar starts 300 units below its layout position; ResultShowEffectRator moves
        // it back up by the same 300, so the two offsets must change together.
        GateButtonTrans.localPosition += new Vector3(0, -300, 0);
        
        // NGUI resolves these handlers by method name, so renaming ClickExitButton or
        // ClickNextButton silently breaks the buttons.
        EventDelegate exitDelegate = new EventDelegate();
        exitDelegate.Set(this, "ClickExitButton");
        GateExitButton.onClick.Add(exitDelegate);

        EventDelegate nextDelegate = new EventDelegate();
        nextDelegate.Set(this, "ClickNextButton");
        GateRetryButton.onClick.Add(nextDelegate);

        GameObject particle = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;
        CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, particle).GetComponent<ParticleControl>();
        // The y of 144 matches the orbit centre used in StartEffect and onUpdateEffect.
        CircleParticle.cachedTransform.localPosition = new Vector3(0, 144, 0);

        GameObject resultParticle = Resources.Load("Prefabs/Particle/BattleFinishTextParticle") as GameObject;
        ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, resultParticle).GetComponent<ParticleControl>();
        ResultParticle.cachedTransform.localPosition = new Vector3(0, 110, 0);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // Both buttons stay disabled until FinishButtomMove runs at the end of the sequence.
        GateExitButton.isEnabled = false;
        GateRetryButton.isEnabled = false;

        List<Item> rewardList = new List<Item>();
        // Rewards cover gates startNo through lastNo; on a loss lastNo is lowered by one. Example:
        // start 4, GateNo 7 after a loss gives gates 4 to 6.
        int startNo = SingleInstance<PlayGameManager>.Instance.gateDefenseBattleStartNo;
        int lastNo = MonoSingleInstance<AccountManager>.Instance.Player.GateNo;
        if (!WinResult)
        {
            --lastNo;
        }

        // Example of the empty case: start 4 and a loss at GateNo 4 gives lastNo 3, which is below
        // 4, so the no-reward text is shown instead.
        if (lastNo > 0
            && lastNo >= startNo)
        {
            // The range is clamped to the total gate count so getGateDefenceData is never asked
            // past the last gate; with 30 gates, lastNo 31 becomes 30.
            int checkCount = lastNo;
            if (checkCount >= SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount())
            {
                checkCount = SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount();
            }

            for (int i = startNo; i <= checkCount; ++i)
            {
                GateDefence gateDefence = new GateDefence(SingleInstance<ClientDataManager>.Instance.getGateDefenceData(i));
                // Each gate's rewards are folded into rewardList by MergeItemList, so the cell
                // count below follows the merged list, not the gate count.
                SingleInstance<GameManager>.Instance.MergeItemList(rewardList, gateDefence.RewardList);
            }

            for (int i = 0; i < rewardList.Count; ++i)
            {
                GameObject rewardItemObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
                Cell_ItemDefaultInfo rewardItem = NGUITools.AddChild(RewardGrid.cachedGameObject, rewardItemObj).GetComponent<Cell_ItemDefaultInfo>();
                rewardItem.UserObj = rewardList[i];
            }

            // The label sits at y 150 for up to five rewards and at y 200 for six or more.
            if (rewardList.Count <= 5)
            {
                RewardLabel.cachedTransform.localPosition = new Vector3(0, 150, 0);
            }
            else
            {
                RewardLabel.cachedTransform.localPosition = new Vector3(0, 200, 0);
            }


            // Reposition lays out the children just added to the grid.
            RewardGrid.Reposition();
        }
        else
        {
            RewardLabel.cachedTransform.localPosition = new Vector3(0, 50, 0);
            RewardLabel.text = SingleInstance<StringManager>.Instance.getString("RewardItemNotExist");
        }
        // Gathered after the cells are added so every cell's widgets are hidden here and faded in
        // later together.
        rewardItemWigets = RewardGrid.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < rewardItemWigets.Length; ++i)
        {
            rewardItemWigets[i].alpha = 0;
        }

        // Both particles are stopped and given the panel's sorting order with FRONT depth so they
        // draw in front of the panel's widgets when played.
        CircleParticle.Stop();
        CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        ResultParticle.Stop();
        ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        // The result sprite starts invisible and at zero scale; arenaResultEffect tweens it to
        // alpha 1 and scale 1.2.
        GateResultSprite.alpha = 0;
        GateResultSprite.cachedTransform.localScale = new Vector3(0, 0, 0);

        // Decorations start empty; only the win orbit in onUpdateEffect fills them, so on a loss
        // they stay at 0.
        for (int i = 0; i < DecoSprite.Length; ++i)
        {
            DecoSprite[i].fillAmount = 0;
        }

        StartCoroutine(WaitForEffect());
    }

    IEnumerator WaitForEffect()
    {
        int Count = 0;
        // Waits five frames before any animation starts.
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }

        // Both outcomes scale in the result sprite; only a win adds the sound, orbit and
        // decoration fill.
        if (WinResult)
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
    /// The orbit is a circle of radius 220 around (0, 144); at angle 0, sin is 0 and cos is 1, so
    /// the particle starts at the top, (0, 364). The iTween value runs 0 to 360 over one second and
    /// calls onUpdateEffect each frame, while the action line follows the particle.
    /// </summary>
    private void StartEffect()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_light", true);

        float radian = Mathf.Sin(0 * Mathf.Deg2Rad);
        float radian2 = Mathf.Cos(0 * Mathf.Deg2Rad);
        float z = 0;

        CircleParticle.cachedTransform.localPosition = new Vector3(radian * 220, radian2 * 220 + 144, z);

        CircleParticle.Play();

        Hashtable hash = new Hashtable();
        hash.Add("looptype", iTween.LoopType.none);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("time", 1f);
        hash.Add("delay", 0f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "onUpdateEffect");
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("from", 0f);
        hash.Add("to", 360f);
        iTween.ValueTo(cachedGameObject, hash);

        ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);

    }

    /// <summary>
    /// Example: value 90 gives sin 1 and cos 0, so the particle is at (220, 144), the right side;
    /// it moves clockwise from the top.
    /// </summary>
    private void onUpdateEffect(float value)
    {
        float radian = Mathf.Sin(value * Mathf.Deg2Rad);
        float radian2 = Mathf.Cos(value * Mathf.Deg2Rad);
        float z = 0;

        CircleParticle.cachedTransform.localPosition = new Vector3(radian * 220, radian2 * 220 + 144, z);

        // Only the first two DecoSprite entries are driven, so the array needs at least two.
        for (int i = 0; i < 2; ++i)
        {
            switch (i)
            {
                case 0:
                    // Sprite 0 fills from 0 at 30 degrees to 1 at 150 degrees; at 90 degrees it is
                    // 0.5.
                    DecoSprite[i].fillAmount = (value - 30) / 120;
                    break;

                case 1:
                    // Sprite 1 fills over the opposite arc, from 210 to 330 degrees.
                    DecoSprite[i].fillAmount = (value - 210) / 120;
                    break;
            }
        }
    }

    /// <summary>
    /// After a 0.3 s delay the sprite scales to 1.2 and fades to alpha 1 over 0.5 s; only the scale
    /// tween carries the finish callback, so onFinishResultEffect runs once.
    /// </summary>
    private void arenaResultEffect()
    {
        float duration = 0.5f;
        float delayDuration = 0.3f;

        ActionFinishDelegate actionFinish = new ActionFinishDelegate(onFinishResultEffect);
        GateResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut,
            GateResultCached, new Vector3(1.2f, 1.2f, 1f), duration, delayDuration, actionFinish, false);

        GateResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GateResultSprite, 1, duration, delayDuration, null, false);

    }

    /// <summary>
    /// Plays the text particle, settles the scale from 1.2 back to 1 with zero duration after 0.2
    /// s, and starts the reward reveal.
    /// </summary>
    private void onFinishResultEffect(GameObject targetObj)
    {
        ResultParticle.Play();
        GateResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn,
            GateResultCached, new Vector3(1f, 1f, 1f), 0f, 0.2f, null, false);

        ResultShowEffect();
    }

    private void onUpdateEffect()
    {

    }

    private void ClickExitButton()
    {
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }

    private void ClickNextButton()
    {
        Popup_GateDefence.Show();
    }

    public void setResultData(JSONNode data)
    {
        List<Ability> rankingTeam = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
        bool AliveRanking = false;
        for (int i = 0; i < rankingTeam.Count; ++i)
        {
            if (rankingTeam[i].NowHpPercent > 0)
            {
                AliveRanking = true;
                break;
            }
        }

        // Repeats onInit's win layout: hides retry and centres the exit button.
        if (WinResult)
        {
            GateRetryButton.cachedGameObject.SetActive(false);

            Vector3 temp = GateExitButton.cachedTransform.localPosition;
            temp.x = 0;
            GateExitButton.cachedTransform.localPosition = temp;
        }
    }

    private void ResultShowEffect()
    {
        // Uses the widgets gathered in UIUpdate, so UIUpdate must run before the sequence reaches
        // this point.
        StartCoroutine(ResultShowEffectRator(rewardItemWigets));
    }

    /// <summary>
    /// The label and reward widgets fade in together over 0.5 s while the cells pop in one at a
    /// time, 0.15 s apart; after a further 0.5 s the bar slides up. Example: four rewards give 0.6
    /// s of stagger plus 0.5 s, so the bar starts 1.1 s after this coroutine begins.
    /// </summary>
    IEnumerator ResultShowEffectRator(UIWidget[] creatureInfoWigets)
    {
        float delayDuration = 0.5f;

        UIWidget[] labelWiget = new UIWidget[1];
        labelWiget[0] = RewardLabel;
        StartCoroutine(TargetWigetsFadeInRator(labelWiget, delayDuration));

        StartCoroutine(TargetWigetsFadeInRator(creatureInfoWigets, delayDuration));

        List<Transform> creatureChildList = RewardGrid.GetChildList();
        for (int i = 0; i < creatureChildList.Count; ++i)
        {
            // Cells are zeroed before the staggered loop so none shows until its own PingPong
            // starts.
            creatureChildList[i].localScale = new Vector3(0f, 0f, 0f);
        }

        for (int i = 0; i < creatureChildList.Count; ++i)
        {
            StaticCoroutine.Instance.PingPong(creatureChildList[i].gameObject, 0f, false, false, null, 0);
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(delayDuration);
        // Adds back the 300 units taken off in onInit; FinishButtomMove is called when the move
        // completes.
        Vector3 toPos = GateButtonTrans.localPosition + new Vector3(0, 300, 0);

        Hashtable moveHash = new Hashtable();
        moveHash.Add("looptype", iTween.LoopType.none);
        moveHash.Add("islocal", true);
        moveHash.Add("easetype", iTween.EaseType.easeOutQuart);
        moveHash.Add("time", 1f);
        moveHash.Add("delay", 0);
        moveHash.Add("position", toPos);
        moveHash.Add("oncompletetarget", cachedGameObject);
        moveHash.Add("oncomplete", "FinishButtomMove");
        iTween.MoveTo(GateButtonTrans.gameObject, moveHash);
    }

    /// <summary>
    /// The tutorial check runs only here, once the popup has become interactive.
    /// </summary>
    private void FinishButtomMove()
    {
        GateExitButton.isEnabled = true;
        GateRetryButton.isEnabled = true;

        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    private void ArenaResultEffect()
    {
        Hashtable moveHash = new Hashtable();
        moveHash.Add("looptype", iTween.LoopType.none);
        moveHash.Add("islocal", true);
        moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
        moveHash.Add("time", 0.5f);
        moveHash.Add("delay", 0.5f);
        moveHash.Add("ignoretimescale", true);
        moveHash.Add("position", new Vector3(0f, 314, 0));
        iTween.MoveTo(GateResultSprite.cachedGameObject, moveHash);

        Hashtable scaleHash = new Hashtable();
        scaleHash.Add("looptype", iTween.LoopType.none);
        scaleHash.Add("islocal", true);
        scaleHash.Add("easetype", iTween.EaseType.easeOutBack);
        scaleHash.Add("delay", 0);
        scaleHash.Add("time", 0.5f);
        scaleHash.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(GateResultSprite.cachedGameObject, scaleHash);
    }

    /// <summary>
    /// Sine ease-out: t = sin(t·π/2), so halfway through the duration alpha is about 0.707. On the
    /// final step time is clamped to the duration, so alpha ends at exactly 1 before the loop
    /// exits.
    /// </summary>
    IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
    {
        float lerpTime = duration;
        float currentLerpTime = 0f;

        while (true)
        {
            bool isFinish = false;
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin(t * Mathf.PI * 0.5f);
            
            float toAlpha = Mathf.Lerp(0f, 1f, t);
            for (int i = 0; i < targetWigets.Length; ++i)
            {
                targetWigets[i].alpha = toAlpha;
            }

            if (isFinish)
            {
                break;
            }

            yield return null;
        }
    }
}
