/*
 * Plays a grade-upgrade animation for a guild from a Spine skeleton loaded out of an asset bundle,
 * then hides itself. onInit builds the skeleton once and subscribes AniEvent to its events.
 * SetEventStart picks the clip for a grade and stores an optional finish callback. AniEvent plays
 * sound events and, on actFinish, hides the popup and runs the callback once.
 */
using UnityEngine;
using static CommonNew;

using System;

using SimpleJSON;
using Spine;

public class Popup_GuildUpgradeEffect : PopupInstance<Popup_GuildUpgradeEffect>
{
	[SerializeField]
    private SkeletonAnimation   _Skeleton;

    private Action              FinishCall;

    static Popup_GuildUpgradeEffect()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildUpgradeEffect/Popup_GuildUpgradeEffect";
    }

    protected override void onInit()
    {
        base.onInit();
        // The user cannot close this popup; it only goes away through Hide.
        IsEnableExit = false;

        string bundleName = "GuildUpgradeGradeSkeleton";
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundleName, bundleName);

        GameObject prefab = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundleName, bundleName);
        prefab = NGUITools.AddChild(cachedGameObject, prefab);
        _Skeleton = prefab.GetComponent<SkeletonAnimation>();
        _Skeleton = prefab.GetComponent<SkeletonAnimation>();
        // A sorting order of 10000 draws the skeleton above renderers with a lower order.
        _Skeleton.cachedRenderer.sortingOrder = 10000;
        _Skeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        _Skeleton.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        _Skeleton.state.Event += new Spine.AnimationState.EventDelegate(AniEvent);

        // The skeleton is kept hidden until SetEventStart plays a clip.
        _Skeleton.cachedGameObject.SetActive(false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public void SetEventStart(Guild.ENUM_GUILD_GRADE grade, Action finishCall = null)
    {
        FinishCall = finishCall;

        // For example, a grade value of 3 gives play2. Values 2 to 6 map to play1 to play5, and
        // any other value hides the popup at once without an animation.
        int effectIndex = (int)grade - 1;

        if (effectIndex > 0 && effectIndex < 6)
        {
            _Skeleton.cachedGameObject.SetActive(true);
            _Skeleton.state.SetAnimation(0, StrBuilder2.AppendFormat("play{0}", effectIndex).ToString(), false);
        }
        else
        {
            Hide();
        }
    }

    void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string animation = state.GetCurrent(trackIndex).animation.name;
        string eventName = e.ToString();
        if (eventName.Contains("sound/"))
        {
            // The segment after the first slash names the clip, so sound/boom plays boom from
            // Sound_Effect_GuildUpgrade.
            string soundName = eventName.Split('/')[1];
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_GuildUpgrade", soundName, true);
        }
        else
        {
            switch (eventName)
            {
                case "actFinish":
                    Hide();

                    if(FinishCall != null)
                    {
                        FinishCall.Invoke();
                        // Cleared after running so a later actFinish cannot invoke it again.
                        FinishCall = null;
                    }
                    break;
            }
        }
    }
}
