/*
 * Holds the Spine character, camera and helper components for one character in a scenario, and
 * plays its animations. SetAnimation plays an action either in a loop or a set number of times.
 * AniEvent counts the "actFinish" events the animation sends and, after the last one, switches to
 * a recovery animation. initData must run after spineSkeleton is assigned and before any animation
 * is set.
 */
using UnityEngine;

public class ScenarioBasicData
{
	public int					unickNo;
	public Camera				camera;
	public Transform			spineTransform;
	public GameObject			spineGameobj;
	public SkeletonAnimation	spineSkeleton;
	public int					spineSortingOrder;
	public NGUIDepth			nguiDepth;

	public ScenarioCharSpineData	characterData;
	public Common_Action			commonAction;
	public Common_Cached			commonCached;
	public SpineSoundEvent			soundEvent;

	/// <summary>
	/// Number of plays still left for the current action; 0 means it loops.
	/// </summary>
	private int		animationCount;
	private string 	isReoverAction = string.Empty;
	private bool 	isRecoverLoop;
	private bool 	isLoop;
	
	
	public ScenarioBasicData()
	{
		animationCount 		= 0;
	}
	
	~ScenarioBasicData()
	{
		
	}
		
	public void initData()
	{
		// Resets the skeleton and clears its state's events before AniEvent is added.
		spineSkeleton.Reset();
		spineSkeleton.state.events.Clear(true);
		spineSkeleton.state.Event += AniEvent;		
		
		commonAction = NGUITools.AddMissingComponent<Common_Action>(spineSkeleton.gameObject);
		commonCached = NGUITools.AddMissingComponent<Common_Cached>(spineSkeleton.gameObject);
	}
	
	public void SetAnimation(string toAction, int count = 0, string recoverAction = "idle", bool recoverLoop = true)
	{	
		animationCount 	= count;
		isLoop			= false;
		
		// A count of 2 plays the action and switches to the recovery action, idle looping by
		// default, after the second "actFinish". A count of 0 loops forever.
		if(animationCount==0)
		{
			isLoop = true;
		}
		
		// If the action is empty or missing, the current animation keeps playing, but the count
		// and recovery settings are still replaced.
		if(!string.IsNullOrEmpty(toAction) && spineSkeleton.state.isExistAnimation(toAction) != null)
		{
			spineSkeleton.state.SetAnimation(0, toAction, isLoop);
		}
		
		isReoverAction 	= recoverAction;
		isRecoverLoop 	= recoverLoop;	
	}
	
	public void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		Spine.TrackEntry entry = state.GetCurrent(trackIndex);
		string aniName = entry.animation.name;
		string str = e.ToString();
		
		switch(str)
		{
			case "actFinish" :
			{
				if(animationCount>0)
				{
					animationCount--;				
				}
				
				// A looping action never switches to its recovery animation.
				if(!isLoop)
				{
					if(animationCount<=0)
					{
						animationCount=0;
						
						if(spineSkeleton.state.isExistAnimation(isReoverAction) != null)
						{
							spineSkeleton.state.SetAnimation(0, isReoverAction, isRecoverLoop);												
						}       				
					}
				}

				break;				
			}
		}
		
	}
}
