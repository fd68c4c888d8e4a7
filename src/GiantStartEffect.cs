/*
 * Plays the full-screen title card that announces a giant: it fills in the giant's name, skill
 * name and skill comment, slides two light bars and the labels in from off-screen, then slides and
 * fades them out again. SetGiantInfo stores the allied and enemy giants first. StartGiantEffect
 * then pauses the battle, dims the scene and activates the object. GiantTestEventOn runs the
 * intro, and the end of the skill-comment slide chains into GiantTestEventOff. setGiantTouchStop
 * clears the busy flag and restores the scene; the isGiantEffectIng flag blocks a second start
 * until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiantStartEffect : Common_Cached
{
    public UISprite colorBlackSprite;

    public Common_Cached textArea;

    public UISprite ligh1Sprite;
    public UISprite ligh2Sprite;

    public UILabel nameLabel;
    public UILabel commentLabel;
    public UILabel skillCommentLabel;

    public ParticleControl[] particleCritical;
    public ParticleControl particleForce;

    public UISprite giantSprite;
    public UISprite giantBgSprite;

    public ParticleControl particle1;
    public ParticleControl particle2;

    Vector3 basicPosLight1;
    Vector3 basicPosLight2;
    Vector3 basicPosNameLabel;
    Vector3 basicPosCommentLabel;
    Vector3 basicPosSkillCommentLabel;

    int touchCount;
    int particleEffectOrder;

    /// <summary>
    /// Keyed transform lookup; nothing in this class reads or writes it.
    /// </summary>
    private Dictionary<string, Transform> anchorInfoDic = new Dictionary<string, Transform>();

    private float amountTouchGage;
    private float amountAddGage;

    private int amountBonusStatus;

    private Giant alianceGiant;
    private Giant enemyGiant;

    private int executeParticle;

    /// <summary>
    /// Set by StartGiantEffect and cleared only by setGiantTouchStop, so at most one giant effect
    /// can be started until it is stopped.
    /// </summary>
    public bool isGiantEffectIng;

    /// <summary>
    /// The side for the current effect, set through GiantEffectSetting; GiantTestEventOn reads it
    /// to choose the giant data and which way the layout is mirrored.
    /// </summary>
    bool isAliance;

    float resultAddDamageRate;

    /// <summary>
    /// Tween drivers for the five animated widgets, created once in initData; GiantTestEventOn and
    /// GiantTestEventOff both need them already assigned.
    /// </summary>
    private Common_Action ligh1SpriteAction;
    private Common_Action ligh2SpriteAction;
    private Common_Action nameLabelAction;
    private Common_Action commentLabelAction;
    private Common_Action skillCommentLabelAction;

    /// <summary>
    /// Unity calls Start once, before the first frame the object is active, so the first
    /// StartGiantEffect call that activates it triggers initData.
    /// </summary>
    void Start()
    {
        initData();
    }

    /// <summary>
    /// Ensures each animated widget has a Common_Action, records the widgets' editor positions, and
    /// hides every piece of the card so nothing shows before GiantTestEventOn runs.
    /// </summary>
    void initData()
    {
        ligh1SpriteAction = ligh1Sprite.cachedGameObject.AddMissingComponent<Common_Action>();
        ligh2SpriteAction = ligh2Sprite.cachedGameObject.AddMissingComponent<Common_Action>();
        nameLabelAction = nameLabel.cachedGameObject.AddMissingComponent<Common_Action>();
        commentLabelAction = commentLabel.cachedGameObject.AddMissingComponent<Common_Action>();
        skillCommentLabelAction = skillCommentLabel.cachedGameObject.AddMissingComponent<Common_Action>();

        // These rest positions are overwritten in GiantTestEventOn after the per-side layout, so
        // these values serve only until then.
        basicPosLight1 = ligh1Sprite.cachedTransform.localPosition;
        basicPosLight2 = ligh2Sprite.cachedTransform.localPosition;
        basicPosNameLabel = nameLabel.cachedTransform.localPosition;
        basicPosCommentLabel = commentLabel.cachedTransform.localPosition;
        basicPosSkillCommentLabel = skillCommentLabel.cachedTransform.localPosition;


        ligh1Sprite.alpha = 0f;
        ligh2Sprite.alpha = 0f;
        nameLabel.alpha = 0f;
        commentLabel.alpha = 0f;

        // The skill comment label is restyled in code, so its editor settings for text, size,
        // colour and font size do not apply.
        skillCommentLabel.text = string.Empty;
        skillCommentLabel.width = 500;
        skillCommentLabel.height = 50;
        skillCommentLabel.color = Color.yellow;
        skillCommentLabel.fontSize = 40;

        skillCommentLabel.alpha = 0f;

        giantSprite.alpha = 0f;
        giantSprite.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        StopCoroutine("giantIlustEffect");

        giantBgSprite.alpha = 0f;

        particle1.cachedGameObject.SetActive(false);
        particle2.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// A zero number leaves that side's giant unchanged, so a side that was never set stays null
    /// and GiantTestEventOn cannot read its name for that side.
    /// </summary>
    public void SetGiantInfo(int alianceNo, int enemyNo)
    {
        if (alianceNo != 0)
        {
            alianceGiant = new Giant(alianceNo);
        }

        if (enemyNo != 0)
        {
            enemyGiant = new Giant(enemyNo);
        }
    }

    /// <summary>
    /// Shared by start and stop. With isOn true it clears the black overlay, starts the
    /// behind-giant backdrop and hides the battle UI (SetUiShowControl gets !isOn). With isOn false
    /// it makes the overlay opaque, calls the backdrop with isActiveOn forced to true and shows the
    /// UI again.
    /// </summary>
    void GiantEffectSetting(bool checkAliance, bool isOn, bool isActiveOn = true, float addCameraY = 0)
    {
        isAliance = checkAliance;

        if (isOn == true)
        {
            colorBlackSprite.alpha = 0f;

            SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartGiantBehind(isAliance, isOn, isActiveOn, true, 700.0f);
            SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(!isOn, true);
        }
        else
        {
            colorBlackSprite.alpha = 1f;

            SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartGiantBehind(isAliance, isOn, true, true, 700.0f);
            SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(!isOn, true);
        }
    }

    /// <summary>
    /// The parameter isAliance shadows the field of the same name and reaches the field through
    /// GiantEffectSetting. A call made while an effect is running returns at once and changes
    /// nothing.
    /// </summary>
    public void StartGiantEffect(bool isAliance, bool isActiveOn = true, float cameraAddY = 600f)
    {
        if (isGiantEffectIng == true)
        {
            return;
        }
        isGiantEffectIng = true;

        // Only an active effect stops camera following and freezes the battle; with isActiveOn
        // false the card plays over a battle that keeps running.
        if (isActiveOn == true)
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.clearFollowInfo();
            SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
        }

        GiantEffectSetting(isAliance, true, isActiveOn, cameraAddY);
        // Activation comes last, so on the first run Start and initData reset the widgets after
        // the side and overlay have already been set.
        cachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the intro. It fills the texts from the chosen giant, makes the widgets opaque, lays
    /// them out mirrored for the side, records that layout as the rest positions, jumps the widgets
    /// 2000 units off-screen and tweens them back. It relies on initData having run and on the
    /// giant for the chosen side being set.
    /// </summary>
    public void GiantTestEventOn()
    {
        if (isAliance == true)
        {
            nameLabel.text = alianceGiant.GiantName;
            commentLabel.text = alianceGiant.UserCreature.mSkill1.Name;

            // The skill description comes from the string table under a key built from the
            // character number; for example, number 12 gives the key GiantSkillComment_12.
            skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", alianceGiant.UserCreature.mInfo.CharNo).ToString());
        }
        else
        {
            BattleStageMode stageMode  = SingleInstance<BattleStageManager>.Instance.stageMode;

            // In giant-battle mode the enemy giant is not taken from SetGiantInfo. The first
            // monster in list 0 flagged isGiantCreature is used instead. If none is flagged, all
            // three labels keep whatever text they had before.
            if (stageMode == BattleStageMode.GIANT_BATTLE)
            {
                CreatureBasic elientGiant = null;
                List<CreatureBasic> tempList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);

                for (int index = 0; index < tempList.Count; index ++)
                {
                    if (tempList[index].isGiantCreature == true)
                    {
                        elientGiant = tempList[index];
                        break;
                    }
                }

                if (elientGiant != null)
                {
                    nameLabel.text = elientGiant.ability.mInfo.CharName;
                    commentLabel.text = elientGiant.ability.mSkill1.Name;
                    skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", elientGiant.ability.mInfo.CharNo).ToString());

                }
            }
            else
            {
                nameLabel.text = enemyGiant.GiantName;
                commentLabel.text = enemyGiant.UserCreature.mSkill1.Name;

                skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", enemyGiant.UserCreature.mInfo.CharNo).ToString());


            }
        }

        ligh1Sprite.alpha = 1f;
        ligh2Sprite.alpha = 1f;
        nameLabel.alpha = 1f;
        commentLabel.alpha = 1f;
        skillCommentLabel.alpha = 1f;



        float directionValue = 1f;//1 : 오른쪽, -1 : 왼쪽

        ligh1Sprite.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        ligh2Sprite.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        // The second light is turned 90 degrees, which is why its off-screen offset further down
        // is along y rather than x.
        ligh2Sprite.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 90f);


        if (isAliance == true)
        {
            textArea.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            textArea.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 30);
            textArea.cachedTransform.localPosition = new Vector3(460f, 700f, 0f);

            nameLabel.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            commentLabel.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            skillCommentLabel.cachedTransform.localScale = new Vector3(1f, 1f, 1f);

            nameLabel.pivot = UIWidget.Pivot.BottomRight;
            commentLabel.pivot = UIWidget.Pivot.TopRight;
            skillCommentLabel.pivot = UIWidget.Pivot.TopRight;

            nameLabel.cachedTransform.localPosition = new Vector3(-40f, 0f, 0f);
            commentLabel.cachedTransform.localPosition = new Vector3(-40f, -20f, 0f);
            skillCommentLabel.cachedTransform.localPosition = new Vector3(-40f, -180f, 0f);
        }
        else
        {
            directionValue = -1f;

            // For the enemy the text area gets x scale -1 and each label gets x scale -1 as well.
            // The two flips cancel on the glyphs, so text still reads left to right while the
            // whole block is mirrored to the left side. The pivots switch from Right to Left so
            // the mirrored anchor sits on the same edge.
            textArea.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
            textArea.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, -30);
            textArea.cachedTransform.localPosition = new Vector3(-460f, 700f, 0f);

            nameLabel.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
            commentLabel.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
            skillCommentLabel.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);

            nameLabel.pivot = UIWidget.Pivot.BottomLeft;
            commentLabel.pivot = UIWidget.Pivot.TopLeft;
            skillCommentLabel.pivot = UIWidget.Pivot.TopLeft;

            nameLabel.cachedTransform.localPosition = new Vector3(-40f, 0f, 0f);
            commentLabel.cachedTransform.localPosition = new Vector3(-40f, -20f, 0f);
            skillCommentLabel.cachedTransform.localPosition = new Vector3(-40f, -180f, 0f);
        }

        // The rest positions are captured after the per-side layout, so the slide-in below lands
        // each widget on this layout and not on its editor position.
        basicPosLight1 = ligh1Sprite.cachedTransform.localPosition;
        basicPosLight2 = ligh2Sprite.cachedTransform.localPosition;
        basicPosNameLabel = nameLabel.cachedTransform.localPosition;
        basicPosCommentLabel = commentLabel.cachedTransform.localPosition;
        basicPosSkillCommentLabel = skillCommentLabel.cachedTransform.localPosition;
        
        // For example, with the ally directionValue of 1, the name starts at x = -2000 and the
        // comments at x = +2000, so they enter from opposite edges; the enemy's -1 swaps both
        // edges.
        ligh1Sprite.cachedTransform.localPosition = new Vector3(-2000f * directionValue, 0f, 0f);
        ligh2Sprite.cachedTransform.localPosition = new Vector3(0f, -2000f * directionValue, 0f);
        nameLabel.cachedTransform.localPosition = new Vector3(-2000f * directionValue, 0f, 0f);
        commentLabel.cachedTransform.localPosition = new Vector3(2000f * directionValue, 0f, 0f);
        skillCommentLabel.cachedTransform.localPosition = new Vector3(2000f * directionValue, 0f, 0f);

        // The lights are passed 0.4 and the labels 0.8 in the same argument slot.
        ligh1SpriteAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh1Sprite, basicPosLight1, 0f, 0.4f, null, true, true);
        ligh2SpriteAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh2Sprite, basicPosLight2, 0f, 0.4f, null, true, true);

        nameLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, nameLabel, basicPosNameLabel, 0f, 0.8f, null, true, true);
        commentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, commentLabel, basicPosCommentLabel, 0f, 0.8f, null, true, true);
        // Only this tween carries a completion callback, so the exit sequence starts from the
        // skill comment's slide-in alone.
        skillCommentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, skillCommentLabel, basicPosSkillCommentLabel, 0f, 0.8f, GiantTestEventOff, true, true);
    }

    /// <summary>
    /// Exit sequence, called back by the skill-comment tween with that label's object, which is not
    /// used. The move targets are fixed offsets that are not multiplied by a side direction. The
    /// labels get later arguments (1.2, 0.9) than the lights (1, 1).
    /// </summary>
    void GiantTestEventOff(GameObject targetObj)
    {
        ligh1SpriteAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh1Sprite,
            new Vector3(2000f, 0f, 0f), 1f, 1f, null, true, true);
        ligh2SpriteAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh2Sprite,
            new Vector3(0f, 2000f, 0f), 1f, 1f, null, true, true);


        nameLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, nameLabel,
            new Vector3(2000f, 0f, 0f), 1.2f, 0.9f, null, true, true);
        commentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, commentLabel,
            new Vector3(-2000f, 0f, 0f), 1.2f, 0.9f, null, true, true);
        skillCommentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, skillCommentLabel,
            new Vector3(-2000f, 0f, 0f), 1.2f, 0.9f, null, true, true);


        // Each widget also gets an alpha tween to 0, so the card ends invisible.
        ligh1SpriteAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, ligh1Sprite, 0f, 2f, 1f);
        ligh2SpriteAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, ligh2Sprite, 0f, 2f, 1f);
        nameLabelAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, nameLabel, 0f, 2f, 1f);
        commentLabelAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, commentLabel, 0f, 2f, 1f);
        skillCommentLabelAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, skillCommentLabel, 0f, 2f, 1f);
    }

    /// <summary>
    /// The only place that clears the busy flag, so StartGiantEffect stays blocked until this runs.
    /// It re-covers the scene with the black overlay and restores the battle UI, but leaves this
    /// object active.
    /// </summary>
    public void setGiantTouchStop()
    {
        isGiantEffectIng = false;
        GiantEffectSetting(isAliance, false);

    }
}
