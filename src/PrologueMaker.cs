/*
 * Plays a looping, five-scene narrated prologue inside a popup while resources load, and ends it
 * through a skip button or automatically once loading completes. StoryNext is the scene script:
 * each case takes sprites and caption labels from a reuse pool (GetAblePrologueObj), starts
 * VoiceTalkRator for the matching voice group, and waits on the shared isTalkStatus flag or a
 * fixed delay. It then fades the labels out, and each label rejoins the pool through
 * ClearPrologueObj. Scenes chain through outer-cover fade callbacks into NextCallBack, which bumps
 * storyStatus, and scene 5 resets voiceCount and restarts scene 1. Awake must fill the voice and
 * caption tables, and Start must create the pool, before any scene runs. OnClickPassButton stops
 * the sequence, and after two cover tweens PrologueFinish fires ExitCallback and removes the
 * popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs from Unity's Awake and Start plus coroutines. StoryNext and VoiceTalkRator are started by
/// name, so StopCoroutine("StoryNext") can halt a running scene. The lightning loop is started from
/// an IEnumerator held in a field, so it has to be stopped through that field. Scene sprites and
/// captions all come from one pool shared by every scene; the two covers and the status label are
/// separate fixed widgets.
/// </summary>
public class PrologueMaker : Common_Cached
{
    /// <summary>
    /// Start raises its sortingOrder one above the popup depth current at that moment, so the
    /// prologue draws over popups that are already open.
    /// </summary>
    [HideInInspector()]
    public UIPanel prologueCoverPanel;

    /// <summary>
    /// Outer full-screen cover. SetCoverColor sizes it. Scenes fade it out when they open and fade
    /// it to black when they end, with NextCallBack as the completion callback; the skip path uses
    /// PassButtonDelegate instead.
    /// </summary>
    [HideInInspector()]
    public PrologueObj prologueCoverSprite;

    /// <summary>
    /// Shows the loading progress text written by SetProgressStatus. It is hidden by zeroing its
    /// alpha when the prologue is skipped.
    /// </summary>
    [HideInInspector()]
    public PrologueObj ResourceStatusLabel;

    /// <summary>
    /// Second cover used for fades inside a scene. Its depth is switched between 100, -1 and 1: at
    /// 100 it sits above default-depth captions (10) and sprites, but below captions given depth
    /// 101. EffectGiantRator tints it white for lightning flashes.
    /// </summary>
    public PrologueObj prologueInnerCoverSprite;

    /// <summary>
    /// Hidden in Awake. CheckPassButtonOn shows it only after loading has completed.
    /// </summary>
    [HideInInspector()]
    public GameObject PassButton;

    /// <summary>
    /// Parent for newly instantiated caption objects; GetAblePrologueObj attaches label prefabs
    /// here.
    /// </summary>
    [HideInInspector()]
    public GameObject LabelArea;

    /// <summary>
    /// Parent for newly instantiated scene sprites; GetAblePrologueObj attaches sprite prefabs
    /// here.
    /// </summary>
    [HideInInspector()]
    public GameObject SpriteArea;

    /// <summary>
    /// PrologueFinish invokes it, when set, just before the enclosing popup is removed.
    /// </summary>
    public Action ExitCallback;

    /// <summary>
    /// Holds the current EffectGiantRator instance. Scene 5 and OnClickPassButton use it to stop
    /// the self-restarting lightning loop, which the name-based StopCoroutine("StoryNext") does not
    /// reach.
    /// </summary>
    IEnumerator lightRator;

    /// <summary>
    /// Shake component added to the scene 4 background by setShakeWithLightning. It is destroyed
    /// when the loop replaces it, when scene 5 begins, or when the prologue is skipped.
    /// </summary>
    ShakeScript lightShakeScript;

    /// <summary>
    /// Pool of every sprite and label created so far. An entry is reused when its IsAble is true,
    /// and entries are never removed. The list is created in Start, so GetAblePrologueObj and
    /// ClearPrologueObjs depend on Start having run.
    /// </summary>
    List<PrologueObj> prologueObjList;
    /// <summary>
    /// Caption texts in key order: index i holds the string for key comment(i+1). SetMoveOnLebel
    /// reads it with a 1-based caption number.
    /// </summary>
    List<string> commentList;
    /// <summary>
    /// Read by CheckPassButtonOn: a value above 1 makes loading completion skip the prologue
    /// without showing the button.
    /// </summary>
    int prologueReplayCount = 0;
    /// <summary>
    /// Read by CheckPassButtonOn: a non-empty value makes the prologue skip as soon as loading
    /// completes.
    /// </summary>
    string userNo = "";

    /// <summary>
    /// Current scene number, 1 to 5. NextCallBack increments it, and SetNextStory stores whichever
    /// scene it starts.
    /// </summary>
    int storyStatus;

    /// <summary>
    /// Shake component on this object, added lazily on the first SetShake and reused by every later
    /// call.
    /// </summary>
    ShakeScript shake;

    /// <summary>
    /// True while VoiceTalkRator is working through a voice group. StoryNext polls it to keep
    /// captions on screen until the narration ends, and takes a fixed delay instead when it is
    /// false.
    /// </summary>
    bool isTalkStatus = false;

    /// <summary>
    /// Each entry is a comma-separated list of clip numbers that one VoiceTalkRator call plays back
    /// to back. The 34 entries match, in order, the 34 StartCoroutine("VoiceTalkRator") calls in
    /// one pass through scenes 1 to 5, and each group's numbers equal the caption numbers shown
    /// with it.
    /// </summary>
    List<string> voiceDataList;

    /// <summary>
    /// Source dedicated to narration. VoiceTalkRator polls its isPlaying to chain clips, and
    /// OnClickPassButton stops it.
    /// </summary>
    public AudioSource voiceAudioSource;

    int delayTimerCount = 0;

    /// <summary>
    /// Index into voiceDataList of the next group to play. It advances only after a whole group has
    /// finished, and scene 5 resets it to 0 before looping to scene 1.
    /// </summary>
    int voiceCount = 0;

    /// <summary>
    /// Narration clips keyed comment1 to comment61, loaded once in Awake and looked up by
    /// VoiceTalkRator.
    /// </summary>
    Dictionary<string, AudioClip> voiceDic;

    // Use this for initialization
    void Awake()
    {
        // The voice and caption tables are built here, before Start launches scene 1, because
        // StoryNext and VoiceTalkRator read them from the first scene step onward.
        voiceDataList = new List<string>();

        voiceDic = new Dictionary<string, AudioClip>();

        // Loads the 61 narration clips from Resources. Resources.Load returns null for an asset it
        // cannot find, so a key can map to a null clip.
        for (int i = 1; i <= 61; i++)
        {
            string audioFilePath = CommonNew.StrBuilder2.AppendFormat("Sound/Prologue/comment{0}", i).ToString();
            AudioClip audioTarget = Resources.Load(audioFilePath, typeof(AudioClip)) as AudioClip;
            voiceDic.Add(CommonNew.StrBuilder2.AppendFormat("comment{0}", i).ToString(), audioTarget);
        }




        // The group table is filled only when the dictionary has entries. With an empty table
        // VoiceTalkRator plays nothing, and StoryNext falls back to its fixed delays.
        if (voiceDic.Count > 0)
        {
            // Group 0 pairs clips 1 to 4 with captions 1 to 4 of scene 1; the groups that follow
            // continue the same numbering through clip 61.
            voiceDataList.Add("1,2,3,4");
            voiceDataList.Add("5,6,7");
            voiceDataList.Add("8,9,10");
            voiceDataList.Add("11");
            voiceDataList.Add("12,13");
            voiceDataList.Add("14,15,16,17");
            voiceDataList.Add("18,19");
            voiceDataList.Add("20");
            voiceDataList.Add("21,22");
            voiceDataList.Add("23,24");
            voiceDataList.Add("25,26");
            voiceDataList.Add("27,28");
            voiceDataList.Add("29");
            voiceDataList.Add("30");
            voiceDataList.Add("31,32");
            voiceDataList.Add("33");
            voiceDataList.Add("34,35");
            voiceDataList.Add("36");
            voiceDataList.Add("37,38,39");
            voiceDataList.Add("40,41,42");
            voiceDataList.Add("43,44");
            voiceDataList.Add("45,46");
            voiceDataList.Add("47,48");
            voiceDataList.Add("49");
            voiceDataList.Add("50");
            voiceDataList.Add("51");
            voiceDataList.Add("52");
            voiceDataList.Add("53");
            voiceDataList.Add("54");
            voiceDataList.Add("55");
            voiceDataList.Add("56,57");
            voiceDataList.Add("58,59");
            voiceDataList.Add("60");
            voiceDataList.Add("61");
        }

        // Captions use the same comment{i} keys as the clips, so caption 1 sits at index 0 and
        // lines up with clip 1.
        commentList = new List<string>();



        for (int i = 1; i <= 61; i++)
        {
            // Text is read from the prologue string table, so what is shown depends on the strings
            // loaded into StringManager.
            commentList.Add(SingleInstance<StringManager>.Instance.getPrologueString(CommonNew.StrBuilder1.AppendFormat("comment{0}", i).ToString()));
        }

        // The skip button stays hidden until SetProgressStatus reports that loading is complete.
        PassButton.SetActive(false);
    }



    // Use this for initialization
    void Start()
    {
        // A bottom-right pivot pins the label's bottom-right corner at (641, -370), so longer
        // progress text extends left and up from that corner.
        this.ResourceStatusLabel.ThisLabel.pivot = UIWidget.Pivot.BottomRight;
        this.ResourceStatusLabel.cachedTransform.localPosition = new Vector3(641.0f, -370.0f, 0.0f);

        // Places the skip button at (621, 290) in the upper right.
        this.PassButton.transform.localPosition = new Vector3(621.0f, 290.0f, 0.0f);

        // Sets the panel one above the popup manager's current depth, so the prologue sorts over
        // the popups already on screen.
        this.prologueCoverPanel.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 1;
        // The pool must exist before SetNextStory starts StoryNext, because scene 1 begins by
        // clearing it.
        this.prologueObjList = new List<PrologueObj>();
        storyStatus = 1;

        // Prologue music is started once here and keeps playing across all scenes and loops; only
        // OnClickPassButton switches it to the intro track.
        AudioClip Bg_Prologue = Resources.Load("Sound/Prologue/Bg_prologue", typeof(AudioClip)) as AudioClip;
        SingleInstance<SoundManager>.Instance.playBackGround(Bg_Prologue,true, true, "Sound/Prologue/Bg_prologue");
        // Starts scene 1. Scenes 2 to 5 then follow through NextCallBack.
        SetNextStory(this.storyStatus);

    }

    /// <summary>
    /// Plays one voice group and keeps isTalkStatus true meanwhile. StartCoroutine runs this
    /// synchronously up to its first yield. If the first clip starts playing, the flag is already
    /// true when StoryNext reaches its check on the following lines. If no clip reports isPlaying,
    /// the loop never yields, the flag is already false again, and StoryNext takes its fixed-delay
    /// branch.
    /// </summary>
    IEnumerator VoiceTalkRator()
    {
        isTalkStatus = true;

        string voiceFilePath = string.Empty;

        if (voiceDataList.Count > 0)
        {
            // Example: with voiceCount 4 the entry "12,13" splits into {"12", "13"}, which gives
            // keys comment12 and then comment13.
            string[] strVoice = voiceDataList[voiceCount].Split(',');

            int Count = 0;

            // Count advances only after a clip has been started. While the source is busy, the
            // loop waits in 0.2 s steps and continue retries the same index, so clips play one
            // after another with up to 0.2 s of gap between them.
            while (Count < strVoice.Length)
            {
                if (voiceAudioSource.isPlaying == false)
                {
                    voiceFilePath = CommonNew.StrBuilder2.AppendFormat("comment{0}", strVoice[Count]).ToString();
                    // The Dictionary indexer throws for an unknown key, so group entries must stay
                    // within clip numbers 1 to 61.
                    SingleInstance<SoundManager>.Instance.playEffect(voiceDic[voiceFilePath], false, 1.0f, voiceAudioSource);
                }
                else
                {
                    while (voiceAudioSource.isPlaying == true)
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                    continue;
                }

                Count++;
            }

            // 연출 대사 끝남..
            while (voiceAudioSource.isPlaying)
            {

                yield return null;
            }
            // Advanced only once the last clip has stopped, so the flag clearing and the index
            // moving on happen together for the next step of StoryNext.
            voiceCount++;
        }

        // With an empty group table control reaches this line at once, voiceCount is not advanced,
        // and StoryNext uses its timed waits.
        isTalkStatus = false;
    }

    /// <summary>
    /// Starts scene status by name, so the string-based StopCoroutine here and in OnClickPassButton
    /// can find it. Stopping first keeps at most one scene script running. storyStatus is then set
    /// so NextCallBack counts on from this scene; for example, SetNextStory(1) from scene 5 makes
    /// the next NextCallBack go to scene 2.
    /// </summary>
    void SetNextStory(int status)
    {
        StopCoroutine("StoryNext");
        StartCoroutine("StoryNext", status);
        storyStatus = status;
    }

    /// <summary>
    /// Receives loading progress from outside this class. Completion needs both fileNow &gt;=
    /// fileTotal and progressRate &gt;= 1.0; any other combination updates the progress text. Every
    /// call that reports completion runs CheckPassButtonOn again.
    /// </summary>
    public void SetProgressStatus(int fileNow, int fileTotal, float progressRate)
    {
        if (fileNow >= fileTotal && progressRate >= 1.0f)
        {
            CheckPassButtonOn();

            this.ResourceStatusLabel.ThisLabel.text = SingleInstance<StringManager>.Instance.getString("PrologueProgress2");
        }
        else
        {
            // The PrologueProgress1 format gets fileNow, fileTotal and a truncated percent.
            // Example: 3, 10 and 0.456 give 3, 10 and (int)45.6 = 45.
            this.ResourceStatusLabel.ThisLabel.text = CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("PrologueProgress1"), fileNow, fileTotal, (int)(progressRate * 100.0f)).ToString();
        }
    }

    /// <summary>
    /// Decides what happens when loading completes. A non-empty userNo, or prologueReplayCount
    /// above 1, ends the prologue at once through OnClickPassButton. Otherwise the skip button
    /// appears and the story keeps playing until the player presses it.
    /// </summary>
    void CheckPassButtonOn()
    {
        if (!string.IsNullOrEmpty(userNo))
        {
            OnClickPassButton();
        }
        else
        {
            // 2회 이상 플레이 했을시 스킵버튼 강제 발동
            if (prologueReplayCount > 1)
            {
                OnClickPassButton();
            }
            else
            {
                PassButton.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Claims a pooled sprite and points it at atlas Prologue_{bundleNo}_Atlas; for example,
    /// bundleNo 3 loads UI/Prologue/Atlas/Prologue_3_Atlas. MakePixelPerfect then sizes it to the
    /// sprite's own pixel size. Unlike captions, the sprite is visible immediately at alpha 1, so
    /// callers must zero its alpha themselves when they want it hidden.
    /// </summary>
    PrologueObj GetAbleSprite(int bundleNo, string imageName, bool isBgSize = false)
    {
        PrologueObj ableObj = GetAblePrologueObj(PrologueObj.PrologueObjType.SpriteObj);
        ableObj.ThisSprite.atlas = Resources.Load(CommonNew.StrBuilder1.AppendFormat("UI/Prologue/Atlas/Prologue_{0}_Atlas", bundleNo).ToString(), typeof(UIAtlas)) as UIAtlas;
        ableObj.ThisSprite.spriteName = imageName;
        ableObj.ThisSprite.MakePixelPerfect();
        ableObj.ThisSprite.alpha = 1.0f;
        // Free aspect lets width and height change independently. The smog and dust sprites later
        // switch to BasedOnWidth before setting their width, so their height follows.
        ableObj.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;

        ableObj.cachedTransform.localPosition = new Vector3(0, 0, 0);
        ableObj.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Background sprites are forced to 1396 x 775 whatever the source size. The covers at 1782
        // x 1168 still exceed that when scenes 2, 3 and 4 scale a background by 1.1 (about 1536 x
        // 853).
        if (isBgSize)
        {
            ableObj.ThisSprite.width = 1396;
            ableObj.ThisSprite.height = 775;
        }


        return ableObj;
    }

    /// <summary>
    /// Captions start fully transparent, and SetMoveOnLebel fades them in; alignment defaults to
    /// centre.
    /// </summary>
    PrologueObj GetAbleLabel(string strText, NGUIText.Alignment alignment = NGUIText.Alignment.Center)
    {
        PrologueObj ableObj = GetAblePrologueObj(PrologueObj.PrologueObjType.LabelObj);
        ableObj.ThisLabel.text = strText;

        ableObj.ThisLabel.alignment = alignment;
        ableObj.ThisWiget.alpha = 0.0f;

        return ableObj;
    }

    /// <summary>
    /// Returns an object of the requested type, either from the pool or newly created. The first
    /// idle match, in creation order, is claimed by setting IsAble false. An object becomes idle
    /// again only through ClearPrologueObj, so until it is released it cannot be handed out twice.
    /// </summary>
    PrologueObj GetAblePrologueObj(PrologueObj.PrologueObjType type)
    {

        PrologueObj ableObj = null;

        for (int i = 0; i < prologueObjList.Count; i++)
        {
            PrologueObj checkObj = prologueObjList[i];
            if (checkObj.Type == type && checkObj.IsAble == true)
            {
                checkObj.IsAble = false;
                ableObj = checkObj;
                break;
            }
        }

        // No idle object of this type exists, so one is instantiated. The label prefab path
        // includes GameManager's GameLanguage, for example LabelObj_{GameLanguage}, while sprites
        // share one prefab.
        if (ableObj == null)
        {
            string prefabPath = string.Empty;
            GameObject targetParent = null;

            switch (type)
            {
                case PrologueObj.PrologueObjType.LabelObj:
                    prefabPath = CommonNew.StrBuilder1.AppendFormat("Prefabs/Prologue/LabelObj_{0}", SingleInstance<GameManager>.Instance.GameLanguage).ToString();
                    targetParent = this.LabelArea;
                    break;
                case PrologueObj.PrologueObjType.SpriteObj:
                    prefabPath = "Prefabs/Prologue/SpriteObj";
                    targetParent = this.SpriteArea;
                    break;
            }

            GameObject objTemp = Instantiate(Resources.Load(prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            Transform tempTransform = objTemp.transform;
            // Assigning transform.parent keeps the world position, which is why local position and
            // scale are reset below.
            tempTransform.parent = targetParent.transform;

            ableObj = objTemp.GetComponent<PrologueObj>();
            ableObj.IsAble = false;
            ableObj.ThisWiget.depth = 0;
            // New objects join the pool already claimed.
            prologueObjList.Add(ableObj);
        }
        // Depth, pivot, position and scale are reset for reused and new objects alike, because
        // scenes change them: pivot Bottom, depths up to 101, scales up to 6. Colour and alpha are
        // restored when an object is released, not here.
        ableObj.ThisWiget.depth = 0;
        ableObj.ThisWiget.pivot = UIWidget.Pivot.Center;
        ableObj.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        ableObj.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        return ableObj;
    }

    /// <summary>
    /// Recolours the outer cover and sizes it to 1782 x 1168, larger than the backgrounds.
    /// Color.black carries alpha 1, so callers set ThisWiget.alpha right afterwards to pick the
    /// fade's starting point. The cover is returned so callers can chain its tween.
    /// </summary>
    PrologueObj SetCoverColor(Color toColor)
    {
        this.prologueCoverSprite.ThisWiget.color = toColor;
        this.prologueCoverSprite.ThisSprite.width = 1782;
        this.prologueCoverSprite.ThisSprite.height = 1168;

        return this.prologueCoverSprite;
    }

    /// <summary>
    /// Does the same for the inner cover and also sets its depth. The default 100 sits above
    /// sprites and default-depth captions but below depth-101 captions, which is how scenes 2 and 5
    /// keep text readable over a black screen.
    /// </summary>
    PrologueObj SetInnerCoverColor(Color toColor, int depth = 100)
    {
        this.prologueInnerCoverSprite.ThisWiget.color = toColor;
        this.prologueInnerCoverSprite.ThisWiget.depth = depth;
        this.prologueInnerCoverSprite.ThisSprite.width = 1782;
        this.prologueInnerCoverSprite.ThisSprite.height = 1168;

        return this.prologueInnerCoverSprite;
    }

    /// <summary>
    /// Scene script, one case per scene. Caption steps follow one pattern: start the next voice
    /// group, place captions with SetMoveOnLebel, wait for isTalkStatus to clear or for a fixed
    /// time, then fade the captions out 0.1 s apart. Scenes 1, 3 and 4 end with an outer-cover fade
    /// whose callback is NextCallBack. Scene 2 calls NextCallBack directly, and scene 5 loops back
    /// to scene 1.
    /// </summary>
    IEnumerator StoryNext(int status)
    {
        // Fallback waits when no narration is running: delayTextTime * 4 = 3.6 s for multi-line
        // steps, * 3 = 2.7 s for single large lines, and delayTextTime + tumLongTextTime = 2.9 s
        // in scene 5.
        float delayTextTime = 0.9f;
        float tumLongTextTime = 2.0f;
        float textOutTime = 0.1f;
        // Captions rise over 2 s. Most steps move every line up by 100 units, so a stack keeps its
        // 100-unit spacing while rising.
        float textMoveDuration = 2.0f;
        float alphaOutLabelDuration = 0.5f;

        switch (status)
        {
            // Scene 1 opens with both covers at full black and fading out. This also resets the
            // inner cover that scene 5 left black when the story loops.
            case 1:
                // Releases every pooled object, including the previous pass's scene 5 captions and
                // background.
                ClearPrologueObjs();
                {
                    PrologueObj coverObj = SetInnerCoverColor(Color.black, 100);
                    coverObj.ThisWiget.alpha = 1.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 0.0f, 0.5f, 2.0f);
                }
                {
                    PrologueObj coverObj = SetCoverColor(Color.black);
                    coverObj.ThisWiget.alpha = 1.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 0.0f, 0.5f, 2.0f);
                }
                // The background starts at (-620, 100) and scale 2, then eases to the centre at
                // scale 1 over 30 s, giving a slow pan and zoom behind the captions.
                float duration = 30.0f;
                {
                    PrologueObj uiBgList = GetAbleSprite(1, "int1", true);
                    uiBgList.cachedTransform.localPosition = new Vector3(-620.0f, 100.0f, 0.0f);
                    uiBgList.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, uiBgList, new Vector3(0.0f, 0.0f, 0.0f), 0.0f, duration, null, false);
                    uiBgList.cachedTransform.localScale = new Vector3(2.0f, 2.0f, 1.0f);

                    uiBgList.ThisCommonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, uiBgList, new Vector3(1.0f, 1.0f, 1.0f), 0.0f, duration);
                }

                yield return new WaitForSeconds(1.0f);

                // Voice group 0 (clips 1 to 4) goes with captions 1 to 4. The lines start at y
                // 100, 0, -100 and -200, and each rises 100 units.
                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj1 = SetMoveOnLebel(1, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 200.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj2 = SetMoveOnLebel(2, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj3 = SetMoveOnLebel(3, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj4 = SetMoveOnLebel(4, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                // Because VoiceTalkRator ran up to its first yield inside StartCoroutine,
                // isTalkStatus already shows whether narration started. If it did, the scene waits
                // for it to end; otherwise it waits a fixed 3.6 s. Every later caption step
                // repeats this check.
                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                // Lines fade out top to bottom, 0.1 s apart. Each one returns to the pool when its
                // own fade completes.
                SetOutLabel(talkObj1, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj2, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj3, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj4, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                // One-second pause between caption steps.
                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj5 = SetMoveOnLebel(5, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj6 = SetMoveOnLebel(6, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj7 = SetMoveOnLebel(7, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj5, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj6, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj7, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);
                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj8 = SetMoveOnLebel(8, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj9 = SetMoveOnLebel(9, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj10 = SetMoveOnLebel(10, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj8, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj9, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj10, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                // A single line held at y 100 (start equals end, so it does not move), at font
                // size 70 and the default depth 10.
                PrologueObj talkObj11 = SetMoveOnLebel(11, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 10, 70);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);

                }
                SetOutLabel(talkObj11, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj12 = SetMoveOnLebel(12, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj13 = SetMoveOnLebel(13, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                // Both lines fade out together here, not 0.1 s apart.
                SetOutLabel(talkObj12, alphaOutLabelDuration);
                SetOutLabel(talkObj13, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj14 = SetMoveOnLebel(14, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 200.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj15 = SetMoveOnLebel(15, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj16 = SetMoveOnLebel(16, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj17 = SetMoveOnLebel(17, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj14, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj15, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj16, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj17, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj18 = SetMoveOnLebel(18, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj19 = SetMoveOnLebel(19, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj18, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj19, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);
                {
                    // Fades the outer cover to black. Its completion callback NextCallBack starts
                    // scene 2, so this pass of the coroutine ends at the break while the fade
                    // runs.
                    PrologueObj coverObj = SetCoverColor(Color.black);
                    coverObj.ThisWiget.alpha = 0.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 1.0f, NextCallBack);
                }

                break;
            // Scene 2 layers seven sprites from atlas 3 along the bottom edge over a 1.1x
            // background, with a smog sprite from atlas 4 on top at depth 9.
            case 2:

                ClearPrologueObjs();

                {
                    PrologueObj progressBgList = GetAbleSprite(2, "int4_1", true);
                    progressBgList.cachedTransform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
                }
                // The variable names follow horizontal position, not creation order: progressObj7
                // is leftmost at x -500 and progressObj6 rightmost at x 550.
                PrologueObj progressObj7 = GetAbleSprite(3, "int4_8");
                PrologueObj progressObj3 = GetAbleSprite(3, "int4_4");
                PrologueObj progressObj4 = GetAbleSprite(3, "int4_5");
                PrologueObj progressObj1 = GetAbleSprite(3, "int4_2");
                PrologueObj progressObj2 = GetAbleSprite(3, "int4_3");
                PrologueObj progressObj5 = GetAbleSprite(3, "int4_6");
                PrologueObj progressObj6 = GetAbleSprite(3, "int4_7");

                PrologueObj progressObjSmog = GetAbleSprite(4, "int4_9");
                // The seven layer sprites start hidden and fade in by pairs during the captions,
                // while the smog stays visible.
                progressObj7.ThisWiget.alpha = 0.0f;
                progressObj3.ThisWiget.alpha = 0.0f;
                progressObj4.ThisWiget.alpha = 0.0f;
                progressObj1.ThisWiget.alpha = 0.0f;
                progressObj2.ThisWiget.alpha = 0.0f;
                progressObj5.ThisWiget.alpha = 0.0f;
                progressObj6.ThisWiget.alpha = 0.0f;
                progressObj7.ThisWiget.depth = 7;
                progressObj3.ThisWiget.depth = 6;
                progressObj4.ThisWiget.depth = 7;
                progressObj1.ThisWiget.depth = 2;
                progressObj2.ThisWiget.depth = 3;
                progressObj5.ThisWiget.depth = 4;
                progressObj6.ThisWiget.depth = 8;
                progressObjSmog.ThisWiget.depth = 9;
                // A Bottom pivot with every y set to -389 lines up the sprites' bottom edges.
                progressObj7.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj3.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj4.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj1.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj2.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj5.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObj6.ThisWiget.pivot = UIWidget.Pivot.Bottom;
                progressObjSmog.ThisWiget.pivot = UIWidget.Pivot.Bottom;

                {
                    int bottomPos = -389;
                    progressObj7.cachedTransform.localPosition = new Vector3(-500.0f, bottomPos, 0);
                    progressObj3.cachedTransform.localPosition = new Vector3(-240.0f, bottomPos, 0);
                    progressObj4.cachedTransform.localPosition = new Vector3(-180.0f, bottomPos, 0);
                    progressObj1.cachedTransform.localPosition = new Vector3(0, bottomPos, 0);
                    progressObj2.cachedTransform.localPosition = new Vector3(121.0f, bottomPos, 0);
                    progressObj5.cachedTransform.localPosition = new Vector3(240.0f, bottomPos, 0);
                    progressObj6.cachedTransform.localPosition = new Vector3(550.0f, bottomPos, 0);

                    progressObjSmog.cachedTransform.localPosition = new Vector3(0.0f, bottomPos, 0);
                }

                // BasedOnWidth makes the height follow when the width is set to 1500.
                progressObjSmog.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                progressObjSmog.ThisWiget.width = 1500;

                // The values passed to PrologueAction mirror about the centre: 1.0 for the outer
                // pair at -500 and 550, 0.7 for -240 and 240, 0.5 for -180 and 121, and 0.2 for
                // the centre sprite. The smog gets action 1 with 0.0.
                progressObj7.PrologueAction(2, 1.0f);
                progressObj3.PrologueAction(2, 0.7f);
                progressObj4.PrologueAction(2, 0.5f);
                progressObj1.PrologueAction(2, 0.2f);
                progressObj2.PrologueAction(2, 0.5f);
                progressObj5.PrologueAction(2, 0.7f);
                progressObj6.PrologueAction(2, 1.0f);
                progressObjSmog.PrologueAction(1, 0.0f);

                // Fades out the outer cover that scene 1 left black.
                prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, this.prologueCoverSprite.ThisWiget, 0.0f, 0.5f, 2.0f);



                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj20 = SetMoveOnLebel(20, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 10, 70);


                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);

                }
                SetOutLabel(talkObj20, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);

                // The layers appear from the outside in: the outer pair now, the 3 and 5 pair
                // after captions 21 and 22, then 4, 2 and 1 with captions 23 and 24.
                progressObj7.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj7.ThisWiget, 1.0f, 0.0f, 1.0f);
                progressObj6.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj6.ThisWiget, 1.0f, 0.0f, 1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj21 = SetMoveOnLebel(21, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj22 = SetMoveOnLebel(22, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);
                }


                progressObj3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj3.ThisWiget, 1.0f, 0.0f, 1.0f);
                progressObj5.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj5.ThisWiget, 1.0f, 0.0f, 1.0f);
                SetOutLabel(talkObj21, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj22, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);

                progressObj4.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj4.ThisWiget, 1.0f, 0.0f, 1.0f);
                progressObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj2.ThisWiget, 1.0f, 0.0f, 1.0f);
                progressObj1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj1.ThisWiget, 1.0f, 0.0f, 1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj23 = SetMoveOnLebel(23, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj24 = SetMoveOnLebel(24, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj23, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj24, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);


                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj25 = SetMoveOnLebel(25, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                // All seven fade out in a chain 0.2 s apart, from 4 at 0.0 to 6 at 1.2, while
                // captions 25 and 26 play.
                progressObj4.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj4.ThisWiget, 0.0f, 0.0f, 1.0f);
                progressObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj2.ThisWiget, 0.0f, 0.2f, 1.0f);
                progressObj1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj1.ThisWiget, 0.0f, 0.4f, 1.0f);
                progressObj3.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj3.ThisWiget, 0.0f, 0.6f, 1.0f);
                progressObj5.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj5.ThisWiget, 0.0f, 0.8f, 1.0f);
                progressObj7.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj7.ThisWiget, 0.0f, 1.0f, 1.0f);
                progressObj6.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, progressObj6.ThisWiget, 0.0f, 1.2f, 1.0f);

                PrologueObj talkObj26 = SetMoveOnLebel(26, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj25, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj26, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                // Shakes this object for 2.2 s with amount 15. The scene then waits for the
                // narration to end, or 1 s, before the inner cover goes black.
                SetShake(2.2f, 15);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(1.0f);

                }

                {
                    // The inner cover fades to black at depth 100. The layer sprites behind it are
                    // zeroed 1.5 s later, so they are already hidden when scene 3 reveals the
                    // screen.
                    PrologueObj coverObj = SetInnerCoverColor(Color.black, 100);
                    coverObj.ThisWiget.alpha = 0.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 1.0f);
                }

                yield return new WaitForSeconds(1.5f);
                progressObj7.ThisWiget.alpha = 0.0f;
                progressObj3.ThisWiget.alpha = 0.0f;
                progressObj4.ThisWiget.alpha = 0.0f;
                progressObj1.ThisWiget.alpha = 0.0f;
                progressObj2.ThisWiget.alpha = 0.0f;
                progressObj5.ThisWiget.alpha = 0.0f;
                progressObj6.ThisWiget.alpha = 0.0f;
                StartCoroutine("VoiceTalkRator");
                // Depth 101 keeps captions 27 and 28 above the black inner cover at depth 100.
                PrologueObj talkObj27 = SetMoveOnLebel(27, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj28 = SetMoveOnLebel(28, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj27, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj28, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                while (isTalkStatus == true)
                {
                    yield return null;
                }

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj29 = SetMoveOnLebel(29, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);


                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);

                }
                SetOutLabel(talkObj29, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                // The screen is already black from the inner cover, so scene 3 starts directly
                // without an outer-cover fade.
                NextCallBack(null);

                break;

            // Scene 3 reuses scene 2's background (atlas 2, int4_1) as bgGirl_Open. It reveals the
            // screen by fading out the inner cover that scene 2 left black.
            case 3:

                ClearPrologueObjs();
                PrologueObj bgGirl_Open = GetAbleSprite(2, "int4_1", true);
                PrologueObj bgGirl_Close = GetAbleSprite(4, "int5_1", true);
                PrologueObj groundDust = GetAbleSprite(4, "int5_3");
                PrologueObj stainBlood = GetAbleSprite(3, "int5_2");
                PrologueObj swordGirl = GetAbleSprite(3, "int5_4");
                PrologueObj progressObjSmog2 = GetAbleSprite(4, "int4_9");
                {
                    int bottomPos = -389;
                    // The smog is placed with its bottom at -389 as in scene 2, but runs
                    // PrologueAction with 3 instead of 1.
                    progressObjSmog2.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                    progressObjSmog2.cachedTransform.localPosition = new Vector3(0, bottomPos, 0);
                }
                progressObjSmog2.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                progressObjSmog2.ThisWiget.width = 1500;
                progressObjSmog2.PrologueAction(3, 0.0f);

                // The closed background, blood stain and sword girl start hidden; they fade in
                // later in the scene.
                bgGirl_Close.ThisWiget.alpha = 0.0f;
                stainBlood.ThisWiget.alpha = 0.0f;
                swordGirl.ThisWiget.alpha = 0.0f;
                // Depth order: both backgrounds 0, blood 1, dust 2, sword girl 3, smog 4.
                groundDust.ThisSprite.depth = 2;
                stainBlood.ThisWiget.depth = 1;
                swordGirl.ThisWiget.depth = 3;
                progressObjSmog2.ThisWiget.depth = 4;

                groundDust.cachedTransform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
                stainBlood.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                stainBlood.cachedTransform.localPosition = new Vector3(-30.0f, -290.0f, 0);
                swordGirl.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                swordGirl.cachedTransform.localPosition = new Vector3(30.0f, -340.0f, 0);
                groundDust.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

                groundDust.ThisSprite.pivot = UIWidget.Pivot.Bottom;

                // The dust is stretched to 1382 wide with its height following, and its bottom
                // edge sits at y -400.
                groundDust.ThisSprite.width = 1382;

                groundDust.cachedTransform.localPosition = new Vector3(0.0f, -400.0f, 0.0f);

                // Reveals scene 3 by fading out the inner cover.
                prologueInnerCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, prologueInnerCoverSprite.ThisWiget, 0.0f, 0.5f, 1.0f);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj30 = SetMoveOnLebel(30, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 10, 70);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);

                }
                SetOutLabel(talkObj30, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);
                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj31 = SetMoveOnLebel(31, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj32 = SetMoveOnLebel(32, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj31, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj32, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(1.0f);

                }

                // The smog fades out as the sword girl fades in, timed with caption 33.
                progressObjSmog2.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, progressObjSmog2.ThisWiget, 0.0f, 1.0f, 1.0f);
                swordGirl.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, swordGirl.ThisWiget, 1.0f, 1.0f, 1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj33 = SetMoveOnLebel(33, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);


                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);
                }
                SetOutLabel(talkObj33, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                // Drops the inner cover to depth -1, below every scene sprite.
                SetInnerCoverColor(Color.black, -1);

                // Cross-fades from the open to the closed background while the blood stain fades
                // in.
                bgGirl_Open.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, bgGirl_Open.ThisWiget, 0.0f, 1.0f, 1.0f);
                stainBlood.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, stainBlood.ThisWiget, 1.0f, 1.0f, 1.0f);
                bgGirl_Close.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, bgGirl_Close.ThisWiget, 1.0f, 1.0f, 1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj34 = SetMoveOnLebel(34, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj35 = SetMoveOnLebel(35, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj34, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj35, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                // From here on, the one-second pause runs only when no narration is active.
                if (isTalkStatus == false)
                {
                    yield return new WaitForSeconds(1.0f);
                }
                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj36 = SetMoveOnLebel(36, new Vector3(0.0f, 100.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 10, 70);


                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 3.0f);

                }
                SetOutLabel(talkObj36, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                if (isTalkStatus == false)
                {
                    yield return new WaitForSeconds(1.0f);
                }

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj37 = SetMoveOnLebel(37, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj38 = SetMoveOnLebel(38, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj39 = SetMoveOnLebel(39, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj37, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj38, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj39, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                if (isTalkStatus == false)
                {
                    yield return new WaitForSeconds(1.0f);
                }
                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj40 = SetMoveOnLebel(40, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj41 = SetMoveOnLebel(41, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                PrologueObj talkObj42 = SetMoveOnLebel(42, new Vector3(0.0f, -200.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj40, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj41, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj42, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                if (isTalkStatus == false)
                {
                    yield return new WaitForSeconds(1.0f);
                }
                {
                    // The outer cover fading to black hands off to scene 4 through NextCallBack.
                    PrologueObj coverObj = SetCoverColor(Color.black);
                    coverObj.ThisWiget.alpha = 0.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 1.0f, NextCallBack);
                }

                break;
            case 4:

                ClearPrologueObjs();

                {
                    // A 1.1x background that the lightning loop below shakes and flashes over.
                    PrologueObj threeManBlur = GetAbleSprite(1, "int2", true);
                    threeManBlur.cachedTransform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
                    prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, this.prologueCoverSprite.ThisWiget, 0.0f, 0.5f, 2.0f);
                    yield return new WaitForSeconds(1.0f);

                    // Starts the self-renewing lightning and shake loop on this background; scene
                    // 5 or OnClickPassButton stops it.
                    setShakeWithLightning(threeManBlur);
                }

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj43 = SetMoveOnLebel(43, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj44 = SetMoveOnLebel(44, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }

                SetOutLabel(talkObj43, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj44, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj45 = SetMoveOnLebel(45, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj46 = SetMoveOnLebel(46, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj45, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj46, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj47 = SetMoveOnLebel(47, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 100.0f, 0.0f), textMoveDuration, 101);
                PrologueObj talkObj48 = SetMoveOnLebel(48, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime * 4.0f);

                }
                SetOutLabel(talkObj47, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj48, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                {
                    PrologueObj coverObj = SetCoverColor(Color.black);
                    coverObj.ThisWiget.alpha = 0.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 1.0f, NextCallBack);
                }

                break;

            case 5:

                // Caption tint with alpha 0. Assigning it after SetMoveOnLebel keeps the label at
                // the transparent start of its fade-in instead of making it visible at once.
                Color GinatTalkColor = new Color(0.0f, 216.0f / 255.0f, 1.0f, 0.0f);

                // Stops scene 4's lightning loop and removes its shake component before the pool
                // is cleared, so no further flash claims a sprite in this scene.
                if (lightRator != null)
                {
                    StopCoroutine(lightRator);
                    lightRator = null;
                }
                if (lightShakeScript != null)
                {
                    Destroy(lightShakeScript);
                    lightShakeScript = null;
                }

                ClearPrologueObjs();

                {
                    PrologueObj ginatBg = GetAbleSprite(2, "int3", true);
                    ginatBg.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                }
                prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, this.prologueCoverSprite.ThisWiget, 0.0f, 0.5f, 2.0f);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                // Scene 5 captions are single lines fixed at the centre (start equals end).
                // Alternating lines get GinatTalkColor.
                PrologueObj talkObj49 = SetMoveOnLebel(49, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    // 2.9 s fallback for these single lines.
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj49, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj50 = SetMoveOnLebel(50, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                talkObj50.ThisWiget.color = GinatTalkColor;

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj50, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj51 = SetMoveOnLebel(51, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj51, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj52 = SetMoveOnLebel(52, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                talkObj52.ThisWiget.color = GinatTalkColor;

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj52, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj53 = SetMoveOnLebel(53, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj53, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj54 = SetMoveOnLebel(54, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                talkObj54.ThisWiget.color = GinatTalkColor;

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj54, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);


                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj55 = SetMoveOnLebel(55, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }
                SetOutLabel(talkObj55, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj56 = SetMoveOnLebel(56, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);
                talkObj56.ThisWiget.color = GinatTalkColor;

                // The second line appears 0.9 s after the first, while the same voice group (clips
                // 56 and 57) keeps playing.
                yield return new WaitForSeconds(delayTextTime);

                PrologueObj talkObj57 = SetMoveOnLebel(57, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration, 101);
                talkObj57.ThisWiget.color = GinatTalkColor;

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj56, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj57, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj58 = SetMoveOnLebel(58, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration, 101);

                yield return new WaitForSeconds(delayTextTime);
                PrologueObj talkObj59 = SetMoveOnLebel(59, new Vector3(0.0f, -100.0f, 0.0f), new Vector3(0.0f, -100.0f, 0.0f), textMoveDuration, 101);

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj58, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);
                SetOutLabel(talkObj59, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                StartCoroutine("VoiceTalkRator");
                PrologueObj talkObj60 = SetMoveOnLebel(60, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), textMoveDuration);
                talkObj60.ThisWiget.color = GinatTalkColor;

                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }
                SetOutLabel(talkObj60, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                {
                    // A quick 0.3 s fade of the inner cover to black at depth 100; caption 61 at
                    // depth 101 shows above it.
                    PrologueObj coverObj = SetInnerCoverColor(Color.black, 100);
                    coverObj.ThisWiget.alpha = 0.0f;
                    coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 0.3f);
                }
                yield return new WaitForSeconds(0.5f);

                StartCoroutine("VoiceTalkRator");
                // The last caption uses font size 100 and depth 101. Its tint (255, 0, 43)/255 has
                // alpha 0 for the same reason as GinatTalkColor.
                PrologueObj talkObj61 = SetMoveOnLebel(61, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.5f, 101, 100);
                talkObj61.ThisWiget.color = new Color(255.0f / 255.0f, 0.0f, 43.0f / 255.0f, 0.0f);


                // Shakes the screen for 3 s with amount 7 under the last caption.
                SetShake(3.0f, 7);
                if (isTalkStatus == true)
                {
                    while (isTalkStatus == true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(delayTextTime + tumLongTextTime);
                }

                SetOutLabel(talkObj61, alphaOutLabelDuration);
                yield return new WaitForSeconds(textOutTime);

                yield return new WaitForSeconds(1.0f);

                // Resets the voice index so the next pass through scenes 1 to 5 plays groups 0 to
                // 33 again with their captions, then restarts scene 1.
                voiceCount = 0;
                SetNextStory(1);

                break;

        }

        yield return null;
    }

    /// <summary>
    /// Adds a ShakeScript to this object on first use and reuses it afterwards; each call restarts
    /// the shake with the new duration and amount.
    /// </summary>
    void SetShake(float duration, float amount)
    {
        if (this.shake == null)
        {
            this.shake = this.cachedGameObject.AddMissingComponent<ShakeScript>();
        }

        this.shake.setShake(duration, amount, true);
    }

    /// <summary>
    /// Shows caption textCount, 1-based, so 1 reads commentList[0]. The label is placed at startPos
    /// at alpha 0, then tweened visible and moved to endPos over duration. Depth 10 keeps captions
    /// above scene sprites, and 101 lifts them over an inner cover at 100. The label is returned so
    /// the caller can pass it to SetOutLabel later.
    /// </summary>
    PrologueObj SetMoveOnLebel(int textCount, Vector3 startPos, Vector3 endPos, float duration, int depth = 10, int fontSize = 60)
    {
        PrologueObj talkObj = GetAbleLabel(commentList[textCount - 1]);
        talkObj.cachedTransform.localPosition = startPos;
        talkObj.ThisWiget.alpha = 0.0f;
        talkObj.ThisWiget.depth = depth;
        talkObj.ThisLabel.fontSize = fontSize;
        talkObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, talkObj.ThisWiget, 1.0f, 0.0f, 1.0f);
        talkObj.ThisCommonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, talkObj, endPos, 0.0f, duration);

        return talkObj;
    }

    /// <summary>
    /// Fades the object out and passes ClearPrologueObj as the completion callback. The object
    /// therefore rejoins the pool only after the fade finishes, and IsAble stays false until then,
    /// so no other step can claim it mid-fade.
    /// </summary>
    void SetOutLabel(PrologueObj targetObj, float duration)
    {
        targetObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, targetObj.ThisWiget, 0.0f, 0.0f, duration, ClearPrologueObj);
    }

    /// <summary>
    /// Callback for the outer-cover fades at the end of scenes 1, 3 and 4, and called directly at
    /// the end of scene 2. It moves storyStatus on by one scene.
    /// </summary>
    void NextCallBack(GameObject targetOgj)
    {
        storyStatus++;
        SetNextStory(storyStatus);
    }

    /// <summary>
    /// Releases every pooled object, busy or not. It runs at the start of each scene and before
    /// finishing, and it needs the list that Start creates.
    /// </summary>
    public void ClearPrologueObjs()
    {
        for (int i = 0; i < prologueObjList.Count; i++)
        {
            ClearPrologueObj(prologueObjList[i].cachedGameObject);
        }
    }

    /// <summary>
    /// Returns one object to the pool. Labels lose their text, and ClearAllRutine is called on the
    /// object. Colour goes back to white, which drops tints such as GinatTalkColor, and alpha goes
    /// to 0. IsAble then marks the object free for GetAblePrologueObj. It takes a GameObject so it
    /// fits the fade-callback signature.
    /// </summary>
    void ClearPrologueObj(GameObject _targetObj)
    {
        PrologueObj _targetPrologueObj = _targetObj.GetComponent<PrologueObj>();

        switch (_targetPrologueObj.Type)
        {
            case PrologueObj.PrologueObjType.SpriteObj:
                break;
            case PrologueObj.PrologueObjType.LabelObj:
                _targetPrologueObj.ThisLabel.text = string.Empty;
                break;
        }

        _targetPrologueObj.ClearAllRutine();


        _targetPrologueObj.ThisWiget.color = Color.white;
        _targetPrologueObj.ThisWiget.alpha = 0.0f;
        _targetPrologueObj.IsAble = true;
    }

    /// <summary>
    /// Skips the rest of the prologue, either from the button or from CheckPassButtonOn. It hides
    /// the progress label, switches to the intro music and stops the lightning loop. It then starts
    /// the outer cover fading to black with PassButtonDelegate as the callback, stops the narration
    /// and the scene coroutine, and hides the button.
    /// </summary>
    public void OnClickPassButton()
    {
        ResourceStatusLabel.ThisLabel.alpha = 0.0f;
        AudioClip Bg_Intro = Resources.Load("Sound/Intro/Bgm_Intro", typeof(AudioClip)) as AudioClip;
        SingleInstance<SoundManager>.Instance.playBackGround(Bg_Intro, true, true, "Sound/Intro/Bgm_Intro");
        // The lightning coroutine is started from an IEnumerator, so StopCoroutine("StoryNext")
        // below does not stop it; it is stopped here together with its shake.
        if (lightRator != null)
        {
            StopCoroutine(lightRator);
            lightRator = null;
        }
        if (lightShakeScript != null)
        {
            Destroy(lightShakeScript);
            lightShakeScript = null;
        }
        PrologueObj coverObj = SetCoverColor(Color.black);
        coverObj.ThisWiget.alpha = 0.0f;
        coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1.0f, 0.0f, 1.0f, PassButtonDelegate);

        voiceAudioSource.Stop();

        // Stopping by name halts the current scene, so it cannot start new captions or another
        // cover fade that would call NextCallBack.
        this.StopCoroutine("StoryNext");

        PassButton.SetActive(false);
    }

    /// <summary>
    /// Runs once the cover is black. It releases all pooled objects, then starts a one-second tween
    /// on the cover whose completion calls PrologueFinish.
    /// </summary>
    void PassButtonDelegate(GameObject targetObj)
    {
        ClearPrologueObjs();

        PrologueObj coverObj = SetCoverColor(Color.black);
        coverObj.ThisWiget.alpha = 0.0f;
        coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 0.0f, 0.0f, 1.0f, PrologueFinish);
    }

    /// <summary>
    /// Final step. ExitCallback runs first, then the PopupScript found up this object's hierarchy
    /// is removed through PopupManager.
    /// </summary>
    void PrologueFinish(GameObject targetObj)
    {
        if (ExitCallback != null)
        {
            ExitCallback();
        }

        PopupScript popupScript = NGUITools.FindInParents<PopupScript>(this.transform);
        SingleInstance<PopupManager>.Instance.removePopup(popupScript, false);
    }

    /// <summary>
    /// Begins one lightning cycle. lightDelay is 2 or 3, because Random.Range with int arguments
    /// excludes the upper bound. The background's shake is replaced by a new one with that duration
    /// and an amount from 5 to 9, and lightRator is swapped for a fresh EffectGiantRator. Since
    /// EffectGiantRator calls back here at its end, the cycle repeats until scene 5 or
    /// OnClickPassButton stops it.
    /// </summary>
    void setShakeWithLightning(PrologueObj shakeBg)
    {
        int lightDelay = UnityEngine.Random.Range(2, 4);
        if (lightShakeScript != null)
        {
            Destroy(lightShakeScript);
        }
        lightShakeScript = shakeBg.cachedGameObject.AddMissingComponent<ShakeScript>();
        lightShakeScript.setShake(lightDelay, UnityEngine.Random.Range(5, 10), true, true);
        if (lightRator != null)
        {
            StopCoroutine(lightRator);
        }
        lightRator = EffectGiantRator(lightDelay, shakeBg);
        StartCoroutine(lightRator);
    }

    /// <summary>
    /// One flash. A pooled lightning sprite (lightning1 to lightning3, scale 5 or 6) fades out over
    /// 0.8 s. Meanwhile the inner cover, turned white at depth 1, ramps its alpha up by 0.10 to
    /// 0.19 and then back down to 0.
    /// </summary>
    IEnumerator EffectGiantRator(float delay, PrologueObj shakeBg)
    {
        PrologueObj spriteLighting = GetAbleSprite(3, CommonNew.StrBuilder1.AppendFormat("lightning{0}", UnityEngine.Random.Range(1, 4)).ToString());
        spriteLighting.ThisSprite.depth = 1;
        spriteLighting.ThisSprite.alpha = 1.0f;
        int sizeToLight = UnityEngine.Random.Range(5, 7);
        spriteLighting.cachedTransform.localScale = new Vector3(sizeToLight, sizeToLight, 1.0f);
        spriteLighting.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, spriteLighting.ThisWiget, 0.0f, 0.0f, 0.8f);

        prologueInnerCoverSprite.ThisSprite.depth = 1;
        prologueInnerCoverSprite.cachedGameObject.SetActive(true);
        prologueInnerCoverSprite.ThisSprite.color = Color.white;
        // With speed 20 to 24 per second, timer reaches 1 and Lerp reaches EndVal after about 1/20
        // to 1/24 s. The drop runs 1.5 times faster; at speed 20 it takes about 0.033 s. Lerp
        // clamps t at 1, so the >= and <= checks end both loops.
        float timer = 0;
        float startValue = this.prologueInnerCoverSprite.ThisSprite.alpha;
        float EndVal = this.prologueInnerCoverSprite.ThisSprite.alpha + UnityEngine.Random.Range(10, 20) * 0.01f;
        int toSpeed = UnityEngine.Random.Range(20, 25);
        while (true)
        {
            // RealTime.deltaTime is NGUI's real-time delta, so the flash speed ignores
            // Time.timeScale, unlike the WaitForSeconds pauses.
            timer += RealTime.deltaTime * toSpeed;
            float toAmount = Mathf.Lerp(startValue, EndVal, timer);
            this.prologueInnerCoverSprite.ThisSprite.alpha = toAmount;
            if (toAmount >= EndVal)
            {
                break;
            }
            yield return null;
        }

        startValue = this.prologueInnerCoverSprite.ThisSprite.alpha;
        EndVal = 0.0f;
        timer = 0.0f;
        while (true)
        {
            timer += RealTime.deltaTime * toSpeed * 1.5f;
            float toAmount = Mathf.Lerp(startValue, EndVal, timer);
            this.prologueInnerCoverSprite.ThisSprite.alpha = toAmount;
            if (toAmount <= EndVal)
            {
                // After the flash, the coroutine waits 2 or 3 s plus delay, the shake's duration
                // (for example 3 + 2 = 5 s), then starts the next cycle. setShakeWithLightning
                // stops this coroutine as it replaces lightRator, and break ends it in any case.
                yield return new WaitForSeconds(UnityEngine.Random.Range(2, 4) + delay);
                setShakeWithLightning(shakeBg);
                break;
            }
            yield return null;
        }


    }





}
