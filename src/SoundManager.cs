/*
 * Plays background music and sound effects through AudioSources kept on one GameObject that also
 * holds the AudioListener and survives scene loads. Four on/off settings are loaded from client
 * data and saved back whenever they change; true is used when nothing is stored. Each play path
 * gets its source from setListener, which creates the object on demand and picks or adds a source,
 * and effects are then set up in playSoundEffect. A background track can be remembered and
 * replayed once by RecoverBgSound, and its volume can be faded over one second by a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : SingleInstance<SoundManager>
{
    /// <summary>
    /// Tells setListener whether to return the single background source or one from the effect
    /// pool.
    /// </summary>
    enum ENUM_SOUND_TYPE
    {
        EFFECT = 0,
        BACKGROUND,
    }

    /// <summary>
    /// Static, so every instance shares the same audio object; the finalizer only drops this
    /// reference and does not destroy the object.
    /// </summary>
    static GameObject SoundObj;
    AudioListener Listener;
    AudioSource BgSource;

    /// <summary>
    /// Effect sources are all components on SoundObj. setListener grows the pool when no suitable
    /// source is free, and nothing in this class removes sources from it.
    /// </summary>
    private List<AudioSource> EffectSource = new List<AudioSource>();

    private bool _IsBgSound;
    /// <summary>
    /// Setting this saves the value and applies it at once through isPlayBgSound, so turning it off
    /// silences the current track with volume 0 instead of stopping it.
    /// </summary>
    public bool IsBgSound
    {
        get { return _IsBgSound; }
        set
        {
            _IsBgSound = value;

            // Stored as the text bool.ToString produces, which is the form bool.Parse reads back
            // in the constructor.
            ClientDataManager.Instance.setGameClientData("SoundBg", IsBgSound.ToString());
            isPlayBgSound();
        }
    }

    private bool _IsEffectSound;
    /// <summary>
    /// Only later play calls check this flag, so effects that are already playing keep going when
    /// it is turned off.
    /// </summary>
    public bool IsEffectSound
    {
        get { return _IsEffectSound; }
        set
        {
            _IsEffectSound = value;
            ClientDataManager.Instance.setGameClientData("SoundEffect", IsEffectSound.ToString());
        }
    }

    private bool _IsVibrate;
    public bool IsVibrate
    {
        get { return _IsVibrate; }
        set
        {
            _IsVibrate = value;
            ClientDataManager.Instance.setGameClientData("SoundVibrate", IsVibrate.ToString());
        }
    }

    private bool _IsVoice;
    public bool IsVoice
    {
        get { return _IsVoice; }
        set
        {
            _IsVoice = value;
            ClientDataManager.Instance.setGameClientData("SoundVoice", IsVoice.ToString());
        }
    }

    /// <summary>
    /// Set by playSoundEffect and cleared by isPlayEffect.
    /// </summary>
    private bool _IsPlayEffect = false;

    /// <summary>
    /// Holds a saved background given as a Resources path. The saveBgInfo overloads keep it and the
    /// bundle fields below exclusive, so at most one form is set at a time.
    /// </summary>
    private string _saveResourceBg;

    private string _saveBgBundlePath;
    private string _saveBgClipName;

    /// <summary>
    /// An empty or missing value defaults to true, and any other text must parse as a bool or
    /// bool.Parse throws. Each assignment goes through a setter, so the value is written back.
    /// Setting IsBgSound also calls isPlayBgSound, which already creates the audio object during
    /// construction.
    /// </summary>
    public SoundManager()
    {

        string isBgSound = ClientDataManager.Instance.getGameClientData("SoundBg");
        if (string.IsNullOrEmpty(isBgSound))
        {
            IsBgSound = true;
        }
        else
        {
            IsBgSound = bool.Parse(isBgSound);
        }

        string isEffectSound = ClientDataManager.Instance.getGameClientData("SoundEffect");
        if (string.IsNullOrEmpty(isEffectSound))
        {
            IsEffectSound = true;
        }
        else
        {
            IsEffectSound = bool.Parse(isEffectSound);
        }

        string isVibrate = ClientDataManager.Instance.getGameClientData("SoundVibrate");
        if (string.IsNullOrEmpty(isVibrate))
        {
            IsVibrate = true;
        }
        else
        {
            IsVibrate = bool.Parse(isVibrate);
        }

        string isVoice = ClientDataManager.Instance.getGameClientData("SoundVoice");
        if (string.IsNullOrEmpty(isVoice))
        {
            IsVoice = true;
        }
        else
        {
            IsVoice = bool.Parse(isVoice);
        }
    }

    ~SoundManager()
    {
        SoundObj = null;
    }

    /// <summary>
    /// Returns null unless the listener exists, is enabled and SoundObj is active. A background
    /// request reuses one BgSource. A normal effect takes the first idle pooled source, while a
    /// one-shot takes pool[0] even if it is busy, because PlayOneShot can layer on it. For example,
    /// with two pooled sources that are both playing, a normal request adds a third.
    /// </summary>
    private AudioSource setListener(ENUM_SOUND_TYPE type, bool IsOneShot = false)
    {
        // Listener is assigned only on the branch that creates SoundObj.
        if (Listener == null || NGUITools.GetActive(Listener) == false)
        {
            AudioListener audioListener = (AudioListener)GameObject.FindObjectOfType(typeof(AudioListener));
            if (SoundObj == null)
            {
                SoundObj = new GameObject();
                SoundObj.name = "AudioListenerObject";
                SoundObj.AddComponent<AudioListener>();
                // Keeps the listener, BgSource and the pooled sources alive across scene changes.
                GameObject.DontDestroyOnLoad(SoundObj);

                Listener = SoundObj.GetComponent<AudioListener>();
            }
        }
        if (Listener != null && Listener.enabled && NGUITools.GetActive(SoundObj))
        {
            AudioSource source = null;

            switch (type)
            {
                case ENUM_SOUND_TYPE.BACKGROUND:
                    {
                        if (BgSource == null)
                        {
                            BgSource = SoundObj.AddComponent<AudioSource>();
                            BgSource.pitch = 1f;
                        }

                        source = BgSource;
                    }
                    break;

                case ENUM_SOUND_TYPE.EFFECT:
                    {
                        if (!IsOneShot)
                        {
                            source = EffectSource.Find(target => target.isPlaying == false);
                        }
                        else
                        {
                            if (EffectSource.Count > 0)
                            {
                                source = EffectSource[0];
                            }
                        }

                        if (source == null)
                        {
                            source = SoundObj.AddComponent<AudioSource>();
                            EffectSource.Add(source);
                            source.pitch = 1f;
                        }
                    }
                    break;
            }

            return source;
        }
        return null;
    }

    /// <summary>
    /// A caller-supplied source is used as is. isOneShot only affects which pooled source is
    /// chosen: this overload passes no one-shot flag, so the clip is assigned and Play restarts
    /// that source.
    /// </summary>
    public void playEffect(AudioClip clip, bool isOneShot = false, float volume = 1.0f, AudioSource targetSource = null)
    {
        if (!IsEffectSound)
        {
            return;
        }
        AudioSource source = targetSource;
        if (source == null)
        {
            source = setListener(ENUM_SOUND_TYPE.EFFECT, isOneShot);
        }

        playSoundEffect(source, clip, volume);
    }

    /// <summary>
    /// AB 번들로 부터 사운드를 로드하고 인자값 주면 동시에 중첩해서 재생한다
    /// </summary>
    public void playEffect(string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f)
    {
        if (!IsEffectSound)
        {
            return;
        }

        AudioClip clip = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(bundlePath, clipName);
        if (clip == null)
        {
            return;
        }
        AudioSource source = setListener(ENUM_SOUND_TYPE.EFFECT, isOneShot);
        
        playSoundEffect(source, clip, volume, isOneShot);
    }

    /// <summary>
    /// Returns early on a null source, on effects being off or on a missing clip. Playback then
    /// goes to the caller's audioSource.
    /// </summary>
    public void playEffect(AudioSource audioSource, string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f)
    {
        if (audioSource == null)
        {
            return;
        }

        if (!IsEffectSound)
        {
            return;
        }

        AudioClip clip = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(bundlePath, clipName);
        if (clip == null)
        {
            return;
        }
        AudioSource source = setListener(ENUM_SOUND_TYPE.EFFECT, isOneShot);

        playSoundEffect(audioSource, clip, volume, isOneShot);
    }

    /// <summary>
    /// Gives each clip at most one instance at a time: if any pooled source is still playing the
    /// same clip, the request is dropped. Sources outside the pool are not checked.
    /// </summary>
    public void playEffectOne(string bundlePath, string clipName, float volume = 1.0f)
    {
        if (!IsEffectSound)
        {
            return;
        }

        AudioClip clip = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(bundlePath, clipName);
        if (clip == null)
        {
            return;
        }

        AudioSource source = setListener(ENUM_SOUND_TYPE.EFFECT);
        if (source == null || EffectSource.Exists(target => target.clip == clip && target.isPlaying))
        {
            return;
        }

        playSoundEffect(source, clip, volume);
    }

    /// <summary>
    /// 오디오 소스에 클립을 넣어 일회성 재생한다.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clip"></param>
    private void playSoundEffect(AudioSource source, AudioClip clip, float volume, bool isOneShot = false)
    {
        if (source != null)
        {
            source.rolloffMode = AudioRolloffMode.Linear;
            _IsPlayEffect = true;

            source.loop = false;

            source.maxDistance = 1000.0f;
            source.spread = 360.0f;

            source.volume = volume;

            if (isOneShot)
            {
                // PlayOneShot leaves source.clip unchanged and overlaps whatever the source is
                // already playing.
                source.PlayOneShot(clip);
            }
            else
            {
                source.clip = clip;
                source.Play();
            }
        }
    }

    /// <summary>
    /// Returns true once for any number of effects started since the last call, then resets. For
    /// example, two plays followed by two calls give true, then false.
    /// </summary>
    public bool isPlayEffect()
    {
        if (_IsPlayEffect)
        {
            _IsPlayEffect = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 백그라운드 사운드 재생
    /// </summary>
    public void playBackGround(string bundlePath, string clipName, bool isLoop = true, bool isSaveBg = true)
    {
        // The track info is saved before the clip is loaded, so it is remembered even if loading
        // fails.
        if (isSaveBg)
        {
            saveBgInfo(bundlePath, clipName);
        }

        AudioClip clip = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(bundlePath, clipName);
        playSoundBg(clip, isLoop);
    }

    //이미 로드된 AudioClip으로 배경 사운드를 실행시키는 함수
    public void playBackGround(AudioClip clip, bool isLoop = true, bool isSaveBg = true, string strPath = "")
    {
        // With the default empty strPath, the saved resource path becomes empty and the bundle
        // fields are cleared, so a later RecoverBgSound does nothing.
        if (isSaveBg)
        {
            saveBgInfo(strPath);
        }
        playSoundBg(clip, isLoop);
    }

    /// <summary>
    /// 리소스 백그라운드 사운드 정보 저장
    /// </summary>
    public void saveBgInfo(string resourceBg)
    {
        _saveResourceBg = resourceBg;

        _saveBgBundlePath = string.Empty;
        _saveBgClipName = string.Empty;
    }

    /// <summary>
    /// AB 번들 백그라운드 사운드 정보 저장
    /// </summary>
    public void saveBgInfo(string bundlePath, string clipName)
    {
        _saveBgBundlePath = bundlePath;
        _saveBgClipName = clipName;

        _saveResourceBg = string.Empty;
    }

    /// <summary>
    /// The mute state is applied first. Playback restarts only when the clip differs, so asking for
    /// the track that is already playing keeps its position and does not change loop.
    /// </summary>
    private void playSoundBg(AudioClip clip, bool isLoop = true)
    {
        isPlayBgSound();
        AudioSource source = setListener(ENUM_SOUND_TYPE.BACKGROUND, false);

        if (source && source.clip != clip)
        {
            source.loop = isLoop;
            source.clip = clip;
            source.Play();
        }

        source = null;
        clip = null;
    }

    /// <summary>
    /// A saved resource path takes priority over bundle info. The replay passes isSaveBg false and
    /// then clears the saved fields, so each save can be recovered only once.
    /// </summary>
    public void RecoverBgSound()
    {
        if (!string.IsNullOrEmpty(_saveResourceBg))
        {
            AudioClip audioclip = (AudioClip)Resources.Load(_saveResourceBg, typeof(AudioClip));
            SoundManager.Instance.playBackGround(audioclip, true, false, _saveResourceBg);

            _saveResourceBg = string.Empty;
        }
        else if(!string.IsNullOrEmpty(_saveBgBundlePath) && !string.IsNullOrEmpty(_saveBgClipName))
        {
            playBackGround(_saveBgBundlePath, _saveBgClipName, true, false);

            _saveBgBundlePath = string.Empty;
            _saveBgClipName = string.Empty;
        }
    }

    //백그라운드 사운드중지
    public void ClearBackGround()
    {
        // Goes through setListener, so it may create the audio object. Clearing the clip means the
        // next playSoundBg treats even the same track as new and restarts it.
        AudioSource source = setListener(ENUM_SOUND_TYPE.BACKGROUND, false);

        if (source != null)
        {
            source.Stop();
            source.clip = null;
            source = null;
        }
    }

    /// <summary>
    /// 외부에서 플레이 시키기 위해 자체 구현.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="bundlePath"></param>
    /// <param name="clipName"></param>
    public void playSourceClipEffect(AudioSource source, string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f)
    {
        if (!IsEffectSound)
        {
            return;
        }

        AudioClip clip = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(bundlePath, clipName);
        if (clip != null)
        {
            playSoundEffect(source, clip, volume, isOneShot);
        }
    }

    /// <param name="charNo"></param>
    /// <param name="eventName"></param>
    /// <param name="source"></param>
    public void playSoundEvent(int charNo, string eventName, AudioSource source, bool IsOneShot = false)
    {
        if (source == null)
        {
            source = setListener(ENUM_SOUND_TYPE.EFFECT, IsOneShot);
        }

        if (eventName.Contains("sound/"))
        {
            string[] spilts = eventName.Split('/');
            int max = spilts.Length;
            string clipName = spilts[max - 1];
            string bundlePath = string.Empty;

            switch (clipName)
            {
                case "damage_1":
                case "damage_2":
                case "dead":
                case "down":
                case "groogy":
                    bundlePath = "Sound_GamePlay_Character_Common";
                    break;

                default:
                    bundlePath = CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_Character_{0}", charNo).ToString();
                    break;
            }

            playSourceClipEffect(source, bundlePath.ToString(), clipName, IsOneShot);
        }
    }
    /// <summary>
    /// Mutes by volume only, 0.8 or 0, without stopping playback, so unmuting resumes at the
    /// current position. It also overrides any level set by SetBgVolumeControl.
    /// </summary>
    public void isPlayBgSound()
    {
        AudioSource source = setListener(ENUM_SOUND_TYPE.BACKGROUND, false);
        if (source)
        {
            source.volume = 0.8f;

            if (IsBgSound)
            {
                source.volume = 0.8f;
            }
            else
            {
                source.volume = 0.0f;
            }
        }
    }

    public void Vibrate()
    {
        if (IsVibrate)
        {
            Handheld.Vibrate();
        }
    }

    IEnumerator bgSoundSourceRator;
    /// <summary>
    /// Does nothing until a background source exists. The running fade is stopped before a new one
    /// starts, so two fades never write the volume at once.
    /// </summary>
    public void SetBgVolumeControl(float toVolume)
    {
        if (BgSource != null)
        {
            StaticCoroutine.Instance.stopStaticCoroutine(bgSoundSourceRator);
            bgSoundSourceRator = BgSoundSourceRator(toVolume);
            StaticCoroutine.Instance.startStaticCoroutine(bgSoundSourceRator);
        }
    }

    /// <summary>
    /// Moves the volume linearly from its current level to toVolume over one second of frame time.
    /// For example, fading from 0.8 to 0.2 gives 0.5 after 0.5s. It stops early if BgSource becomes
    /// null.
    /// </summary>
    IEnumerator BgSoundSourceRator(float toVolume)
    {
        float startVolume = BgSource.volume;
        float endVolume = toVolume;

        float timer = 0;
        float duration = 1;

        while (true)
        {
            if(BgSource == null)
            {
                break;
            }

            bool isFinish = false;

            timer += Time.deltaTime;
            // Clamping keeps t at 1 or below, so the last step lands exactly on endVolume.
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;

            float toValue = Mathf.Lerp(startVolume, endVolume, t);

            BgSource.volume = toValue;
            if (isFinish)
            {
                BgSource.volume = endVolume;
                break;
            }
            yield return null;
        }
    }
}
