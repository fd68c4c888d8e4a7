/*
 * Plays sound effects when a Spine animation fires an event whose text contains "sound/". One
 * slash-separated part of that text is the clip name, loaded from the bundle given at setup.
 */
using UnityEngine;

// GameEditorSpine 에 붙었음
public class SpineSoundEvent : MonoBehaviour 
{
	private string		soundBundleName;
	private SkeletonAnimation 		targetSkeleton;
	private int filenameSplitPos;
	
	private bool isSoundOn = false;
	
	
	public void SetSpineSoundEvent( SkeletonAnimation skeleton, string bundleName, int splitPos = 1, bool onStatus = true)
	{
		targetSkeleton = skeleton;
		soundBundleName = bundleName;
		
		// Each call adds one more handler, so two calls on the same skeleton play every sound
		// twice.
		targetSkeleton.state.Event  += new Spine.AnimationState.EventDelegate(EventSkeleton);
		
		filenameSplitPos = splitPos;		
		SetSoundStatus(onStatus);
	}
	
	public void SetSoundStatus( bool isOn )
	{
		isSoundOn = isOn;
	}

	public void EventSkeleton(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{		
		string current = state.GetCurrent (trackIndex).animation.name;
		string eventname = e.ToString();		

		SoundEvent (eventname);
	}
	
	private void SoundEvent(string eventName)
	{		
		if( isSoundOn && eventName.Contains("sound/") == true)
		{
			// With "sound/attack" and the default splitPos of 1, the clip is "attack". An index
			// past the last part throws.
			string[] splitName = eventName.Split('/');			

			// In PlayGameScene the sound plays through the follow camera's AudioSource when both
			// it and a bundle name exist. Otherwise the sound plays through playEffectOne.
			if(Scene.FocusSceneName.CompareTo("PlayGameScene")==0)
			{
				AudioSource targetCameraSource = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.FollowCameraAudioSource;
				if(targetCameraSource !=null && !string.IsNullOrEmpty(soundBundleName))
				{
					//공격자가 근처에 있을때만 들리게끔
					SingleInstance<SoundManager>.Instance.playSourceClipEffect(targetCameraSource, soundBundleName, splitName [filenameSplitPos], true, 1f);
				}
				else
				{
					SingleInstance<SoundManager>.Instance.playEffectOne(soundBundleName, splitName [filenameSplitPos], 1f);
				}
			}
			else
			{
				SingleInstance<SoundManager>.Instance.playEffectOne(soundBundleName, splitName [filenameSplitPos], 1f);
			}
		}
	}
}
