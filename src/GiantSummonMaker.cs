/*
 * Runs the giant-summon cutscene from a layered set of Spine skeletons. SetGiantSummonInfo loads
 * the per-giant skeleton data, sets draw order, hides the layers and preloads two sound clips.
 * SetGiantStartEffect plays the opening layer, and animation events pass control along the chain:
 * the start-effect "event1" reveals the face layers, the pupil "event1" starts the giant face with
 * a shrinking zoom, and the giant face "actFinish" calls the stored start delegate and hides the
 * cutscene. ClickPass reaches the same ending at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantSummonMaker : Common_Cached
{
	public SkeletonAnimation effectSkeleton_start_effect;
	public SkeletonAnimation effectSkeleton_giant_face;
    public SkeletonAnimation effectSkeleton_stein_hair;
    public SkeletonAnimation effectSkeleton_stein_eye;
    public SkeletonAnimation effectSkeleton_stein_eye_simbol;
    public SkeletonAnimation effectSkeleton_stein_pupill;
    public SkeletonAnimation effectSkeleton_stein_face;
    /// <summary>
    /// Event names containing strValue1 are treated as sound cues. strValue2 is a format key that
    /// gets the giant number, strValue3 is the common summon sound key, and strValue6 is the
    /// animation every layer plays.
    /// </summary>
    string strValue1 = "sound/";
    string strValue2 = "Sound_GamePlay_GiantSummonFace_{0}";
    string strValue3 = "Sound_GamePlay_GiantSummon_SummonCommon";
    string strValue4 = "Sound_BackGround_PlayGame_Basic";
    string strValue5 = "summon_giant_bgm";
    string strValue6 = "play";
    /// <summary>
    /// Stored by SetGiantSummonInfo and passed on unchanged when the cutscene ends by its last
    /// animation event or by the pass button.
    /// </summary>
    SceneControl.GiantStartDelegate giantStartDelegate;
    bool isAlianceInfo;
    Vector3 frontMyTeamInfo;
    int giantNo;

    /// <summary>
    /// Keeps the running zoom coroutine so a repeated pupil event can stop it before starting a new
    /// one.
    /// </summary>
    System.Collections.IEnumerator giantRutineRator;

    public UIButton passButton;

    #region AniEventKey
    private static System.Collections.Generic.Dictionary<string, int> bhr;

    private static System.Collections.Generic.Dictionary<string, int> bhs;

    private static System.Collections.Generic.Dictionary<string, int> bht;

    #endregion

    #region AniEventKey

    void Update()
    {
        bool isFingerChecked = false;
        int checkValue = 0;

        if (Input.touchCount < 3)
        {
            for (int n = 0; n < Input.touchCount; n++)
            {
                if (Input.GetTouch(n).phase == TouchPhase.Ended)
                {
                    isFingerChecked = true;
                    checkValue = n;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Must run before SetGiantStartEffect, because it loads the skeleton data and stores what the
    /// ending delegate needs. Three skeletons use data named by the giant number, for example 3
    /// gives GiantSummonEffect_GiantFace_3, and the other four use fixed data.
    /// </summary>
    public void SetGiantSummonInfo(int giantNo, SceneControl.GiantStartDelegate startDelegate, bool isAliance, Vector3 frontMyTeam)
    {
        // The pass button is hidden when the player's ScenarioNo is 0 and shown for any other
        // value.
        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
        {
            passButton.cachedGameObject.SetActive(false);
        }
        else
        {
            passButton.cachedGameObject.SetActive(true);
        }

        giantStartDelegate = startDelegate;
        isAlianceInfo = isAliance;
        frontMyTeamInfo = frontMyTeam;
        this.giantNo = giantNo;

        string bgSkeletonDataName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", giantNo).ToString();
        string steinEyeSkeletonDataName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_SteinEye_{0}", giantNo).ToString();
        string steinEyeSimblSkeletonDataName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantSimbol_{0}", giantNo).ToString();

        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_giant_face, bgSkeletonDataName, "GiantSummonSkeletonData");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_eye, steinEyeSkeletonDataName, "SteinEye");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_eye_simbol, steinEyeSimblSkeletonDataName, "giant_summon_simbolSkeletonData");

        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_face, "GiantSummonEffect_SteinFace", "SteinFace");

        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_start_effect, "GiantSummonEffect_StartEffect", "StartEffect");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_pupill, "GiantSummonEffect_SteinPupill", "SteinPupill");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_hair, "GiantSummonEffect_SteinHair", "SteinHair");
		
        effectSkeleton_giant_face.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        
        // isPreventBattleSpeedValue and IgnoreTimeScale are set on all seven layers, so the
        // cutscene does not follow battle speed. The giant face alone also gets a timeScaleRate of
        // 0.83.
        effectSkeleton_start_effect.isPreventBattleSpeedValue = true;
        effectSkeleton_giant_face.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_face.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_eye.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_pupill.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_hair.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_eye_simbol.isPreventBattleSpeedValue = true;

        // Higher sortingOrder draws on top: the start effect sits at the back (1), then the giant
        // face (2), and the five face and eye layers sit above it from 7 to 11 with the eye symbol
        // frontmost.
        effectSkeleton_start_effect.cachedRenderer.sortingOrder = 1;
        effectSkeleton_giant_face.cachedRenderer.sortingOrder = 2;
        effectSkeleton_stein_face.cachedRenderer.sortingOrder = 7;
        effectSkeleton_stein_eye.cachedRenderer.sortingOrder = 8;
        effectSkeleton_stein_pupill.cachedRenderer.sortingOrder = 9;
        effectSkeleton_stein_hair.cachedRenderer.sortingOrder = 10;
        effectSkeleton_stein_eye_simbol.cachedRenderer.sortingOrder = 11;

        // Six layers start fully transparent and are revealed by events; the eye symbol is not
        // made transparent here.
        effectSkeleton_start_effect.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_giant_face.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_face.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_eye.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_pupill.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_hair.SpineColor = new Color(1f, 1f, 1f, 0f);

        effectSkeleton_start_effect.IgnoreTimeScale = true;
        effectSkeleton_stein_eye_simbol.IgnoreTimeScale = true;

        effectSkeleton_giant_face.IgnoreTimeScale = true;
        effectSkeleton_giant_face.timeScaleRate = 0.83f;

        effectSkeleton_stein_face.IgnoreTimeScale = true;
        effectSkeleton_stein_eye.IgnoreTimeScale = true;
        effectSkeleton_stein_pupill.IgnoreTimeScale = true;
        effectSkeleton_stein_hair.IgnoreTimeScale = true;

        // The per-giant sound and the common summon sound are requested from the asset bundles
        // ahead of time under the same keys SoundEvent builds later.
        string effectSoundname = CommonNew.StrBuilder.AppendFormat(strValue2, giantNo).ToString();
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(effectSoundname, null, true, false);

        string effectSoundname2 = strValue3;
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(effectSoundname2, null, true, false);
    }

    /// <summary>
    /// Starts playback. It activates the object, switches the background music, sets the giant face
    /// to double size so the later zoom can shrink it to 1, clears each event-driving state's
    /// events, attaches the three event handlers, then shows and plays the start effect and plays
    /// the eye symbol.
    /// </summary>
    public void SetGiantStartEffect()
    {
        cachedGameObject.SetActive(true);

        Vector2 screenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
        SingleInstance<SoundManager>.Instance.playBackGround(strValue4, strValue5, true, true);

        float firstScaleValue = 1f;
        float limitValue = 1382f;
        if (screenSize.x < limitValue)
        {
            firstScaleValue = screenSize.x / limitValue;
        }

        effectSkeleton_giant_face.cachedTransform.localScale = new Vector3(2f, 2f, 1f);

        // Handlers are added with += on every call and are not removed anywhere in this class.
        effectSkeleton_start_effect.state.events.Clear(true);
        effectSkeleton_giant_face.state.events.Clear(true);
        effectSkeleton_stein_pupill.state.events.Clear(true);

        effectSkeleton_start_effect.state.Event += AniEventStartEffect;
        effectSkeleton_giant_face.state.Event += AniEventEffectGiantFace;
        effectSkeleton_stein_pupill.state.Event += AniEventSteinPupill;
        
        effectSkeleton_start_effect.SpineColor = new Color(1f, 1f, 1f, 1f);

        effectSkeleton_start_effect.state.SetAnimation(0, strValue6, false);
        effectSkeleton_stein_eye_simbol.state.SetAnimation(0, "play", false);
    }
    /// <summary>
    /// Eases the skeleton's scale from its current value to toScale over 5 seconds of unscaled
    /// time, so it keeps running when Time.timeScale changes. The ease is sin(t*pi/2), which is
    /// fast at first and slow at the end. At 2.5 s, t = 0.5 gives sin(pi/4) = 0.707, so a scale
    /// going from 2 to 1 is about 1.29.
    /// </summary>
    private IEnumerator StartEffectGiantRator(SkeletonAnimation targetSkeleton, Vector3 toScale)
    {
        float lerpTime = 5f;
        float currentLerpTime = 0f;

        Vector3 startScale = targetSkeleton.cachedTransform.localScale;
        Vector3 endScale = toScale;

        while (true)
        {
            bool isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            // The last frame clamps to the full duration and writes endScale exactly, so the scale
            // always finishes on toScale and does not stop just short of it.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin(t * Mathf.PI * 0.5f);

            targetSkeleton.cachedTransform.localScale = Vector3.Lerp(startScale, endScale, t);

            if (isFinish == true)
            {
                targetSkeleton.cachedTransform.localScale = endScale;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Plays a sound for an event named like "sound/x": the part after the first slash (x) is
    /// passed to the sound manager with a clip key. Skeleton number 2, the giant face, uses the
    /// per-giant key; any other number, such as the pupil's 4, uses the common key. Nothing plays
    /// when the follow camera has no audio source.
    /// </summary>
    void SoundEvent(string eventName, int skeletonNo)
    {
        if (eventName.Contains(strValue1) == true)
        {
            string[] splitBuf = eventName.Split('/');

            string realEventKey = string.Empty;
            if (skeletonNo == 2)//2페이즈(거인) 은 코드명으로 사운드 파일이름 로딩
            {
                realEventKey = CommonNew.StrBuilder.AppendFormat(strValue2, giantNo).ToString();
            }
            else
            {
                realEventKey = strValue3;
            }

            AudioSource currentAudioSoucr = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.FollowCameraAudioSource;

            if (currentAudioSoucr != null && string.IsNullOrEmpty(realEventKey) == false)
            {
                SingleInstance<SoundManager>.Instance.playSourceClipEffect(currentAudioSoucr, realEventKey, splitBuf[1], true);
            }
        }
    }

    /// <summary>
    /// The start effect's "event1" reveals and plays the hair, face, eye and pupil layers together.
    /// Its other events are ignored, and this handler passes none of them to SoundEvent.
    /// </summary>
    public void AniEventStartEffect(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string animationName = state.GetCurrent(trackIndex).animation.name;
        string eventName = e.ToString();

        switch (eventName)
        {
            case "event1":
                effectSkeleton_stein_hair.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_hair.state.SetAnimation(0, strValue6, false);
                effectSkeleton_stein_face.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_face.state.SetAnimation(0, strValue6, false);
                effectSkeleton_stein_eye.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_eye.state.SetAnimation(0, strValue6, false);
                effectSkeleton_stein_pupill.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_pupill.state.SetAnimation(0, strValue6, false);
                break;
        }
    }

    /// <summary>
    /// The giant face is the last layer, so its "actFinish" ends the cutscene: it calls the stored
    /// delegate (if any) and deactivates the object. Every event it raises is first checked as a
    /// sound cue using the per-giant clip.
    /// </summary>
    public void AniEventEffectGiantFace(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string animationName = state.GetCurrent(trackIndex).animation.name;
        string eventName = e.ToString();
        SoundEvent(eventName, 2);

        switch (eventName)
        {
            case "actFinish":
                if (giantStartDelegate != null)
                {
                    giantStartDelegate(isAlianceInfo, frontMyTeamInfo);
                }
                cachedGameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The pupil's "event1" hands off to the giant face: it restarts the zoom from the 2x scale set
    /// in SetGiantStartEffect down to 1, then shows and plays the face, whose own events finish the
    /// cutscene.
    /// </summary>
    public void AniEventSteinPupill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string animationName = state.GetCurrent(trackIndex).animation.name;
        string eventName = e.ToString();
        SoundEvent(eventName, 4);

        switch (eventName)
        {
            case "event1":
                int checkGiantNo = giantNo;

                // Stopping any earlier zoom keeps two coroutines from writing the same scale if
                // this event fires again.
                if (giantRutineRator != null)
                {
                    StopCoroutine(giantRutineRator);
                    giantRutineRator = null;
                }

                giantRutineRator = StartEffectGiantRator(effectSkeleton_giant_face, new Vector3(1f, 1f, 1f));
                StartCoroutine(giantRutineRator);

                effectSkeleton_giant_face.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_giant_face.state.SetAnimation(0, strValue6, false);
                break;
        }
    }
    #endregion
    #region OnClickEvent
    /// <summary>
    /// Skip button: it ends the cutscene the same way "actFinish" does. Layers that are still
    /// animating are not stopped here; they stop only because the object is deactivated.
    /// </summary>
    public void ClickPass()
    {
        if (giantStartDelegate != null)
        {
            giantStartDelegate(isAlianceInfo, frontMyTeamInfo);
        }
        cachedGameObject.SetActive(false);
    }
    #endregion

}
