/*
 * Makes a flying creature hover. setInitTarget binds the creature and its Rigidbody2D; then, if
 * the creature has a nonzero fly height, gravity is switched off and the AutoHeight coroutine
 * eases its local y toward a target height, which is re-randomized each time it is reached.
 * UpdateRator cancels vertical velocity each frame unless the creature is flying down. Scripted
 * iTween moves can be queued and played in order, which suspends the hover. setFlyDown stops
 * everything until setRecoverFlyDown.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;


public class Stand : Common_Cached
{
	private bool isAirCreature;
	
	private CreatureBasic creatureBasic;
	public bool isiTweenFlying;
	private bool isFlyingDown = false;
	private Rigidbody2D rigBody2d;
	public bool isRutineAble = false;

	/// <summary>
	/// The default lerp speed multiplier; AutoHeight falls back to it whenever a target is reached
	/// or the hover is idle.
	/// </summary>
	private float basicSpeedScale = 1.3f;
	
	public float flyHeight;
	public float flyTimer;
	public float flyStartY;
	
	public float speedScale = 1f;
	
	public List<Hashtable> FlyMoveToHashList = new List<Hashtable>();

	void Start()
	{
		speedScale = basicSpeedScale;

		flyHeight = creatureBasic.ability.mAbility.fFlyHeight;

		if( CreatureBasic.Is3DConverting == true )
		{
			// In 3D conversion the height is flipped and scaled, so a fly height of 100 becomes
			// -30.
			flyHeight*=-0.3f;
		}

		basicFly();
	}

	private void basicFly()
	{
		// A zero height marks a ground creature, which keeps its gravity and runs no hover
		// routine.
		if(flyHeight!=0)
		{
			creatureBasic.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
			isAirCreature = true;
			StartCoroutine("AutoHeight");
			StartRutineAutoHeight();
		}
	}

	private void OnEnable()
	{
		basicFly();
		StartCoroutine(UpdateRator());
	}

	private IEnumerator UpdateRator()
	{
		for(;;)
		{
			if(isAirCreature)
			{
				// Physics may move the body vertically only while flying down; otherwise
				// AutoHeight alone sets y.
				if( getIsFlyDown() == false )
				{
					Vector2 velocity = this.rigBody2d.velocity;
					velocity.y = 0;
					this.rigBody2d.velocity = velocity;
				}
			}

			yield return null;
		}

	}

	/// <summary>
	/// Queues one local-space MoveTo step. The oncomplete name given here is replaced when the step
	/// is started.
	/// </summary>
	public void setFlyMoveToAdd(iTween.LoopType loopType,iTween.EaseType easeType, float delay, float duration,Vector3 moveTo,string finishFunc)
	{
		Hashtable hash = new Hashtable();
		hash.Add("looptype",loopType);
		hash.Add("islocal",true);
		hash.Add("easetype",easeType);
		hash.Add("delay", delay);
		hash.Add("time", duration);
		hash.Add("position", moveTo);
		hash.Add("oncomplete", finishFunc);

		FlyMoveToHashList.Add(hash);

	}

	public bool getIsFlyDown()
	{
		return this.isFlyingDown;
	}

	public void setRecoverFlyDown()
	{
		isFlyingDown = false;
		StartRutineAutoHeight();
	}

	public void setFlyDown()
	{
		iTween.Stop(this.creatureBasic.cachedGameObject, "moveto");
		isRutineAble = false;
		isiTweenFlying = false;
		isFlyingDown = true;
		FlyMoveToHashList.Clear();
	}

	/// <summary>
	/// With isListClear the queue is dropped and flyFinish resumes hovering; without it only the
	/// running tween stops.
	/// </summary>
	public void setFlyMoveInit(bool isListClear = true)
	{
		iTween.Stop(this.creatureBasic.cachedGameObject, "moveto");

		isiTweenFlying = false;
		if(isListClear)
		{
			FlyMoveToHashList.Clear();
			flyFinish();
		}
	}

	/// <summary>
	/// Plays the head of the queue and suspends hovering. The last step completes to moveFlyFinish
	/// and any earlier step to moveFlyNext. The step is then removed, and with an empty queue only
	/// the current tween is stopped.
	/// </summary>
	public void setFlyMoveToStart()
	{
		setFlyMoveInit(false);
		
		if(FlyMoveToHashList.Count>0)
		{
			isRutineAble = false;
			isiTweenFlying = true;

			Hashtable hash = FlyMoveToHashList[0];
			hash.Remove("oncomplete");
			if(FlyMoveToHashList.Count==1)
			{
				hash.Add("oncomplete","moveFlyFinish");
			}else{
				hash.Add("oncomplete","moveFlyNext");
			}

			iTween.MoveTo(this.creatureBasic.cachedGameObject, hash);

			FlyMoveToHashList.Remove(hash);
		}
	}

	/// <summary>
	/// Has an effect only if a creature is bound: hovering then resumes toward a fresh random
	/// target.
	/// </summary>
	public void flyFinish()
	{
		{
			isiTweenFlying = false;

			if(this.creatureBasic != null)
			{
				autoNextAutoHeight();
			}
		}
	}

	public void flyNext()
	{
		setFlyMoveToStart();
	}

	/// <summary>
	/// Picks a new target, then raises speed to 2.5, above the 1.3 default, for the first approach.
	/// </summary>
	public void StartRutineAutoHeight()
	{
		autoNextAutoHeight();
		speedScale = 2.5f;

	}

	/// <summary>
	/// Ignored while flying down. Resetting flyTimer restarts the lerp toward the new height.
	/// </summary>
	public void setFlyMoveToHeight(float toFly, float toSpeed=3f)
	{
		if(isFlyingDown)
			return;

		isiTweenFlying = false;
		flyHeight = toFly;
		speedScale = toSpeed;
		flyTimer = 0f;
	}
	
	public void setFlyMoveByHeight(float addFly, float toSpeed)
	{
		if(isFlyingDown)
			return;

		isiTweenFlying = false;
		// The target is relative to the current local y, so y 50 with addFly 20 gives 70.
		flyHeight = this.cachedTransform.localPosition.y + addFly;
		speedScale = toSpeed;
		flyTimer = 0f;
	}
	
	private IEnumerator AutoHeight()
	{
		if(creatureBasic != null && creatureBasic.skeletonAnimation != null)
		{
			// A force-stopped skeleton delays reading the start height by one frame.
			if(creatureBasic.skeletonAnimation.isSkeletonForceStop)
			{
				yield return null;
			}
		}

		flyStartY = this.creatureBasic.creatureTransform.localPosition.y;
		flyTimer = 0f;
		
		Transform checkTransform = cachedTransform;

		for(;;)
		{
			if(this.creatureBasic != null)
			{
				if( this.creatureBasic.IsImmuneDamageFreez == false)
				{
					if(isRutineAble && SingleInstance<BattleDataManager>.Instance.AllGameTimeScale > 0f)
				    {
						flyTimer += Time.smoothDeltaTime;

						// The lerp factor is flyTimer*speedScale, so at 1.3 the target is reached
						// after about 0.77 s.
						float toHeightValue = Mathf.Lerp(flyStartY,flyHeight, flyTimer*speedScale);
						checkTransform.localPosition = new Vector3(checkTransform.localPosition.x, toHeightValue, checkTransform.localPosition.z);

						Vector3 toFlyPosition = new Vector3(checkTransform.localPosition.x, flyHeight, checkTransform.localPosition.z);
						float distance = Vector3.Distance(checkTransform.localPosition, toFlyPosition);
						// Within 5 units the target counts as reached and a new random one is
						// chosen from the current y.
						if(distance <= 5)
						{
							speedScale = basicSpeedScale;
							if(isRutineAble)
							{
								autoNextAutoHeight();
							}else{
								flyTimer = 0f;
								speedScale = basicSpeedScale;
							}
						}
				   }else{
					// While paused or suspended, the timer stays at zero so the lerp restarts
					// cleanly.
					flyTimer = 0f;
					speedScale = basicSpeedScale;
				   }
				}
			}

			yield return null;
		}
	}
	
	private void autoNextAutoHeight()
	{
		if(isFlyingDown)
			return;

		float randomDist = 35f;

		float toFly = creatureBasic.ability.mAbility.fFlyHeight;
		if( CreatureBasic.Is3DConverting == true )
		{
			toFly*=-0.3f;
		}
		
		// A base height of 100 gives a random target between 65 and 135.
		flyHeight = toFly + UnityEngine.Random.Range(-randomDist, randomDist);

		speedScale = basicSpeedScale;
		flyTimer = 0f;
		flyStartY = this.cachedTransform.localPosition.y;

		isRutineAble = true;
	}

	public Rigidbody2D GetRigidbody()
	{
		return this.rigBody2d;
	}

	public void setInitTarget(CreatureBasic target )
	{
		// Must run before Start, which reads the creature; the field ends up holding a normal
		// reference.
		WeakReference creatureRef = new WeakReference(target);
		creatureBasic = creatureRef.Target as CreatureBasic;
		this.rigBody2d = GetComponent<Rigidbody2D>();
	}
}
