/*
 * Plays a full-screen eye-opening transition over the UI and reports back when it is done.
 * ShowEffect builds the overlay once from a prefab, and that prefab's Awake fills the static
 * sprite and label arrays. SetEyeEffect then starts a coroutine for the chosen kind. StartEffect
 * fades the black sprites in and runs the callback. EndEffect can show scenario text, dims and
 * restores the black, then fades it out while the eyelid sprites slide apart. All state is static,
 * so only one overlay can exist at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EyeEffect : Common_Cached
{
	public enum EyeEffectKind
	{
		StartEffect,
		EndEffect,
	};

	[HideInInspector]
	public GameObject blackArea;
	[HideInInspector]
	public GameObject eyeArea;
	[HideInInspector]
	public GameObject labelArea;

	/// <summary>
	/// Static so the static coroutines can reach them; Awake fills them, and they stay empty until
	/// the prefab exists.
	/// </summary>
	private static UISprite[] blackSprite;
	private static UISprite[] eyeSprite;
	private static UILabel[] eventLabel;
		
	/// <summary>
	/// Also serves as the "effect exists" flag: it is non-null from ShowEffect until
	/// EndEffectFinishCall destroys it.
	/// </summary>
	private static GameObject parentObject;
	public static bool isRunning = false;
	
	private static System.Action finishCall;
	private static bool isPreventTouch = true;
	private static int eventType = 0;
	
	void Awake()
	{
		// Runs when ShowEffect instantiates the prefab, so the arrays are filled before
		// SetEyeEffect reads them.
		blackSprite = blackArea.GetComponentsInChildren<UISprite>();
		eyeSprite = eyeArea.GetComponentsInChildren<UISprite>();
		eventLabel = labelArea.GetComponentsInChildren<UILabel>();
	}

	/// <summary>
	/// Only the first call, while no overlay exists, stores call, isPrevent and eventInfo. A later
	/// call, such as EndEffect after StartEffect, only picks the kind and keeps the earlier values.
	/// </summary>
	public static void ShowEffect(EyeEffectKind kind, System.Action call, bool isPrevent, int eventInfo = 0)
	{
		if(parentObject == null)
		{

			isRunning = true;
			finishCall = call;
			isPreventTouch = isPrevent;
			eventType = eventInfo;

			if(isPreventTouch)
			{
				PopupInstance<Popup_Prevent>.Show();
			}

			parentObject = new GameObject();
			// Matches the NGUI root's scale so the prefab's pixel sizes line up with the rest of
			// the UI.
			parentObject.transform.localScale = UIRoot.list[0].cachedTransform.localScale;
			parentObject.layer = 11;
			parentObject.name = "EteEffectObject";

			GameObject uiParent = UIRoot.list[0].cachedGameObject;
			GameObject obj = Resources.Load("Prefabs/Scenario/EyeEffect") as GameObject;
			GameObject resetEffectObj = NGUITools.AddChild(parentObject, obj);
			Transform objTr = resetEffectObj.transform;
			float ratioValue = Camera.main.orthographicSize;
			// Scales the prefab by the main camera's orthographic size.
			objTr.localScale = new Vector3(ratioValue, ratioValue, ratioValue);

			UIPanel panel = resetEffectObj.GetComponent<UIPanel>();
			// A high sorting order keeps the overlay drawn above other panels.
			panel.sortingOrder = 1000;

			// Keeps the overlay alive across scene loads between the start and end effects.
			DontDestroyOnLoad(parentObject);
		}

		SetEyeEffect(kind);
	}

	private static void SetEyeEffect(EyeEffectKind kind)
	{
		switch(kind)
		{
			case EyeEffectKind.StartEffect:
				// The black sprites start transparent and centred at 1700x1500, so the fade-in
				// covers the screen.
				for(int i=0;i<blackSprite.Length;i++)
				{
					UISprite blackArea = blackSprite[i];
					blackArea.alpha = 0.0f;
					blackArea.cachedTransform.localPosition = new Vector3(0.0f,0.0f,0.0f);
					blackArea.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					blackArea.width = 1700;
					blackArea.height = 1500;
				}
				StaticCoroutine.Instance.startStaticCoroutine(SetStartEffect());			
				break;
			case EyeEffectKind.EndEffect:
				// Starts fully opaque, which is the state StartEffect leaves behind.
				for(int i=0;i<blackSprite.Length;i++)
				{
					UISprite blackArea = blackSprite[i];
					blackArea.alpha = 1.0f;
					blackArea.cachedTransform.localPosition = new Vector3(0.0f,0.0f,0.0f);
					blackArea.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					blackArea.width = 1700;
					blackArea.height = 1500;
				}
				StaticCoroutine.Instance.startStaticCoroutine(SetEyeEndEffect());
				break;
		}
	}

	/// <summary>
	/// Fades the black from 0 to 1 over 2 seconds with an ease-in curve of 1 - cos(t·π/2). At 1
	/// second t = 0.5 and alpha ≈ 0.29.
	/// </summary>
	private static IEnumerator SetStartEffect()
	{
		float timer = 0, duration = 2, startAlpha = 0.0f, endAlpha = 1.0f;
		
		while(true)
		{
			bool isFinish = false;
			timer += Time.deltaTime;
			// Clamping before the last frame makes the final alpha exactly endAlpha before the
			// loop exits.
			if(timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			
			float t = timer/duration;
			t =  1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			float toValue = Mathf.Lerp(startAlpha, endAlpha, t);
			
			for(int i=0;i<blackSprite.Length;i++)
			{
				blackSprite[i].alpha = toValue;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}	

		// Runs the caller's callback once and clears it, so EndEffectFinishCall will not run it
		// again.
		StartEffectFinishCall();
	}
	
	/// <summary>
	/// After the optional text, the steps run in order: wait 0.5 s, dim the black 1→0.65 over 1.5
	/// s, go back to 1 over 1.5 s, then fade it to 0 over 3 s while the eyelids open over 2.8 s.
	/// </summary>
	private static IEnumerator SetEyeEndEffect()
	{
		switch(eventType)
		{
			// Two labels fade in 0.5 s apart, hold, then fade out 0.5 s apart. Counting the
			// leading 1.5 s wait, this case adds 6 seconds.
			case (int)ENUM_SPECIAL_ACTION_EVENT.MOREWAVE2:
			yield return new WaitForSeconds(1.5f);

			eventLabel[0].text = SingleInstance<StringManager>.Instance.getString("ScenarioComment1");
			eventLabel[1].text = SingleInstance<StringManager>.Instance.getString("ScenarioComment2");
			eventLabel[0].alpha = 0.0f;
			eventLabel[1].alpha = 0.0f;
			eventLabel[0].depth = 1;
			eventLabel[1].depth = 1;
			eventLabel[0].cachedTransform.localPosition = new Vector3(0.0f,100.0f,0.0f);
			eventLabel[1].cachedTransform.localPosition = new Vector3(0.0f,-50.0f,0.0f);

			Common_Action labelAction1 = NGUITools.AddMissingComponent<Common_Action>(eventLabel[0].cachedGameObject);
			Common_Action labelAction2 = NGUITools.AddMissingComponent<Common_Action>(eventLabel[1].cachedGameObject);			
			labelAction1.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[0], 1.0f, 0.0f, 1.0f, null);

			yield return new WaitForSeconds(0.5f);

			labelAction2.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[1], 1.0f, 0.0f, 1.0f, null);

			yield return new WaitForSeconds(1.5f);
			
			labelAction1.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[0], 0.0f, 0.0f, 1.3f, null);

			yield return new WaitForSeconds(0.5f);

			labelAction2.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[1], 0.0f, 0.0f, 1.3f, null);
			
			yield return new WaitForSeconds(1.5f);
			break;
			// Uses a single label: wait 1.5 s, fade in over 0.5 s, fade out over 1.3 s.
			case (int)ENUM_SPECIAL_ACTION_EVENT.MOREWAVE3:
				yield return new WaitForSeconds(1.5f);
				eventLabel[0].text = SingleInstance<StringManager>.Instance.getString("ScenarioComment3");
				eventLabel[0].alpha = 0.0f;
				eventLabel[0].depth = 1;
				eventLabel[0].cachedTransform.localPosition = new Vector3(0.0f,100.0f,0.0f);
				Common_Action demoAction = NGUITools.AddMissingComponent<Common_Action>(eventLabel[0].cachedGameObject);
				demoAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[0], 1.0f, 0.0f, 0.5f, null);
				
				yield return new WaitForSeconds(1.5f);
				demoAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, eventLabel[0], 0.0f, 0.0f, 1.3f, null);
				
				yield return new WaitForSeconds(0.5f);
			break;
		}

		yield return new WaitForSeconds(0.5f);
		
		float startDuration = 1.5f;
		float timer = 0, duration = startDuration, startAlpha = 1.0f, endAlpha = 0.65f;
		
		while(true)
		{
			bool isFinish = false;
			timer += Time.deltaTime;
			if(timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			
			float t = timer/duration;
			// A smootherstep curve with zero slope at both ends. At t = 0.5 it gives 0.5, so alpha
			// is 0.825.
			t = t*t*t * (t * (6f*t - 15f) + 10f);
			float toValue = Mathf.Lerp(startAlpha, endAlpha, t);
			
			for(int i=0;i<blackSprite.Length;i++)
			{
				blackSprite[i].alpha = toValue;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		timer = 0;		
		duration = 1.5f;
		// Takes the value the previous loop left (0.65), so it needs at least one black sprite.
		startAlpha = blackSprite[0].alpha;
		endAlpha = 1.0f;
		while(true)
		{
			bool isFinish = false;
			timer += Time.deltaTime;
			if(timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			
			float t = timer/duration;
			t =  1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			float toValue = Mathf.Lerp(startAlpha, endAlpha, t);
			
			for(int i=0;i<blackSprite.Length;i++)
			{
				blackSprite[i].alpha = toValue;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		timer = 0;
		duration = 3;
		startAlpha = blackSprite[0].alpha;
		endAlpha = 0;
		
		Vector3 startPos = new Vector3(0.0f,0.0f,0.0f);
		Vector3 endPos = new Vector3(0.0f,500.0f,0.0f);
		
		
		for(int i=0; i< eyeSprite.Length; i++)
		{
			UISprite targetSprite = eyeSprite[i];
			targetSprite.alpha = 1.0f;
			targetSprite.width = 1700;
			targetSprite.height = 500;
			targetSprite.depth = 1;
			// Sprite 0 is anchored at its bottom edge and the rest at their top edge, so moving
			// them apart uncovers the middle.
			if(i == 0)
			{
				targetSprite.pivot = UIWidget.Pivot.Bottom;
			}
			else
			{
				targetSprite.pivot = UIWidget.Pivot.Top;
			}
		}
		
		float eyeTimer = 0, eyeDuration = 2.8f;
		// The black fade (3 s) and the eyelid slide (2.8 s) run on separate timers in one loop,
		// which ends only when both are done.
		bool isFinishBlack = false, isFinishEye = false;
		
		while(true)
		{
			if(!isFinishBlack)
			{
				timer += Time.deltaTime;
				if(timer > duration)
				{
					timer = duration;
					isFinishBlack = true;
				}
				
				float t = timer/duration;
				t =  1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
				float toValue = Mathf.Lerp(startAlpha, endAlpha, t);

				for(int i=0;i<blackSprite.Length;i++)
				{
					blackSprite[i].alpha = toValue;
				}
			}
			
			if(!isFinishEye)
			{
				eyeTimer += Time.deltaTime;
				if(eyeTimer > eyeDuration)
				{
					eyeTimer = eyeDuration;
					isFinishEye = true;
				}
				
				float eyeValue = eyeTimer/eyeDuration;
				// Ease-out curve. Halfway through, sin(π/4) ≈ 0.707, so the lids are about 354
				// units from centre.
				eyeValue =  Mathf.Sin(eyeValue * Mathf.PI * 0.5f);
				Vector3 toPos = Vector3.Lerp(startPos, endPos, eyeValue);
				
				
				
				for(int i=0; i< eyeSprite.Length; i++)
				{
					UISprite targeEye = eyeSprite[i];
					if(i==0)
					{
						targeEye.cachedTransform.localPosition = toPos;
					}
					else
					{
						// Flips the sign in place, so with two sprites sprite 1 mirrors sprite 0
						// downward to -500.
						toPos.y *= -1.0f;
						targeEye.cachedTransform.localPosition = toPos;
					}
					
				}
			}
			
			if(isFinishBlack&&isFinishEye)
				break;
			
			yield return null;
		}
		
		EndEffectFinishCall();

		yield return null;
	}
	
	private static void StartEffectFinishCall()
	{
		if(finishCall != null)
		{
			finishCall();
			finishCall = null;
		}
	}

	/// <summary>
	/// Tears down the overlay: it advances the scenario for MOREWAVE2, releases the touch block,
	/// destroys the overlay and runs any stored callback. After StartEffect has cleared the
	/// callback, none is run here.
	/// </summary>
	private static void EndEffectFinishCall()
	{
		isRunning = false;
		switch(eventType)
		{

		case (int)ENUM_SPECIAL_ACTION_EVENT.MOREWAVE2:
			MonoSingleInstance<ScenarioManager>.Instance.PlayScenarioStepForEyeEffect();
			break;
			
		}
		if(isPreventTouch)
		{
			PopupInstance<Popup_Prevent>.Hide();
		}

		Destroy(parentObject);

		if(finishCall != null)
		{
			finishCall();
		}

		// eventType is not reset here, so the next new overlay takes its value from ShowEffect.
		InitStaticValue();
	}
	
	private static void InitStaticValue()
	{
		finishCall = null;
		isPreventTouch = false;
		isRunning = false;
	}
}
