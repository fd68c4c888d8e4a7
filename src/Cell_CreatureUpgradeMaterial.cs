/*
 * Material slot that, when asked by the limit-break panel, plays its upgrade effect in a fixed
 * chain. A local move runs 0.7 s, then a spin staggered by Index speeds up from 1× to 5× over 0.3
 * s. After a 0.5 s pause it flies on a random curve to FinishPos while shrinking to zero. On
 * landing it bursts, shakes the popup and calls the supplied callback. The spin keeps running
 * until StopEffect stops it by name.
 */
using UnityEngine;
using System.Collections;

public class Cell_CreatureUpgradeMaterial : Cell_CreatureDefailtInfo {
	public UIPanel EffectPanel;				//이펙트는 Depth에 따른 패널에서 관리함.
	private int Index;
	private ParticleControl MaterialTailParticle;
	private ParticleControl MaterialBoomParticle;
	private System.Action _callback;
	private float RotateAcceleration = 1.0f;
	private Vector3 FinishPos;
	private bool IsCircleEffectSound;
	protected override void onInit ()
	{
		base.onInit ();
		BgInSpriteName = "add_off";
		AddGradeDepth = 20;
		GameObject MaterialTail = Resources.Load("Prefabs/Particle/CreatureUpgradeTail") as GameObject;
		MaterialTailParticle = NGUITools.AddChild(EffectPanel.gameObject,MaterialTail).GetComponent<ParticleControl>();
		GameObject MaterialBoom = Resources.Load ("Prefabs/Particle/UpgradeBoomBurstEffect") as GameObject;
		MaterialBoomParticle = NGUITools.AddChild (EffectPanel.gameObject, MaterialBoom).GetComponent<ParticleControl> ();
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		MaterialTailParticle.Stop ();
		MaterialBoomParticle.Stop ();
	}

	/// <summary>
	/// Disables the button for the whole chain; onFinishMove enables it again. iTween calls
	/// onFinishMoveEvent by name when the move ends.
	/// </summary>
	public void UpgradeAnimation(Vector3 MovePos,Vector3 _FinishPos,int _Index,System.Action callback,Color BoomColor)
	{
		ActiveButton (false);
		MaterialBoomParticle.SetSortingOrder (EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		MaterialTailParticle.SetSortingOrder(EffectPanel.sortingOrder,0,NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		Index = _Index;
		FinishPos = _FinishPos;
		_callback = callback;
		System.Collections.Hashtable Values = new System.Collections.Hashtable ();
		Values.Add ("looptype", iTween.LoopType.none);
		Values.Add ("islocal", true);
		Values.Add ("easetype", iTween.EaseType.easeOutQuart);
		Values.Add ("delay", 0.0f);
		Values.Add ("time", 0.7f);
		Values.Add ("position", MovePos);
		Values.Add ("oncompletetarget", gameObject);
		Values.Add ("oncomplete", "onFinishMoveEvent");
		iTween.MoveTo (gameObject, Values);
	}

	void onFinishMoveEvent()
	{
		// Started by name so StopEffect's StopCoroutine("RotateRoutine") can end this otherwise
		// endless loop.
		StartCoroutine ("RotateRoutine");
	}

	public void StopEffect()
	{
		MaterialTailParticle.Stop ();
		MaterialBoomParticle.Stop ();
		StopCoroutine ("RotateRoutine");
	}
	IEnumerator RotateRoutine()
	{
		IsCircleEffectSound = true;
		// Staggers cells by 0.12 s each: Index 2 waits 0.24 s.
		yield return new WaitForSeconds (Index * 0.15f - 0.03f * Index);
		System.Collections.Hashtable ValueTo = new System.Collections.Hashtable ();
		ValueTo.Add ("looptype", iTween.LoopType.none);
		ValueTo.Add ("easetype", iTween.EaseType.easeInExpo);
		ValueTo.Add ("time", 0.3f); 
		ValueTo.Add ("delay", 0.0f);
		ValueTo.Add ("onupdatetarget", gameObject);
		ValueTo.Add ("onupdate", "onUpdateRotateAcceleration");
		ValueTo.Add ("from", 1.0f);
		ValueTo.Add ("to", 5.0f);
		ValueTo.Add ("oncompletetarget", gameObject);
		ValueTo.Add ("oncomplete", "onFinishAcceleration");
		iTween.ValueTo (gameObject, ValueTo);
		
		float value = Time.realtimeSinceStartup;
		int Count = -1;
		float AllRotate = 0;
		//계속 회전한다.
		while (true) {
			// Degrees for this frame: elapsed time × 360 × the tweened acceleration.
			float Rotate = (Time.realtimeSinceStartup - value) * 360.0f * RotateAcceleration;
			cachedTransform.localRotation = Quaternion.Euler (new Vector3 (0, 0, cachedTransform.localRotation.eulerAngles.z + Rotate));
			if(IsCircleEffectSound)
			{
				AllRotate +=Rotate;
				// Plays the circle sound once per full 360° of accumulated spin; Count starts at
				// −1 so the first frame plays it.
				if(Count != ((int)AllRotate)/360)
				{
					Count ++;
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Upgrade", "effect_upgrade_circle", true, 1f);
				}
			}

			value = Time.realtimeSinceStartup;
			yield return null;
		}
	}
	
	void onUpdateRotateAcceleration(float value)
	{
		RotateAcceleration = value;
	}
	void onFinishAcceleration()
	{
		StartCoroutine (StartFinishEvent ());
	}
	IEnumerator StartFinishEvent()
	{
		yield return new WaitForSeconds (0.5f);
		// Stops the circle sound counting while the spin itself continues.
		IsCircleEffectSound = false;
		MaterialTailParticle.Play ();
		// The curve's control point is randomly offset, so each cell flies a different arc.
		StaticCoroutine.Instance.setPoinyToMove (this, cachedTransform.localPosition, FinishPos,
		                                         new Vector2 (cachedTransform.localPosition.x + Random.Range (150f, 250f), FinishPos.y + Random.Range (150f, 200f)),
		                                         0.7f,
		                                         onFinishMove);
		System.Collections.Hashtable ValueTo = new System.Collections.Hashtable ();
		ValueTo.Add ("looptype", iTween.LoopType.none);
		ValueTo.Add ("easetype", iTween.EaseType.easeInCubic);
		ValueTo.Add ("time", 0.7f); 
		ValueTo.Add ("delay", 0.0f);
		ValueTo.Add ("islocal", true);
		ValueTo.Add ("scale", new Vector3 (0, 0, 1));
		iTween.ScaleTo (gameObject, ValueTo);
	}

	void onFinishMove()
	{
		MaterialBoomParticle.Play ();
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Upgrade", "effect_upgrade_eletronic", true, 1f);
		SingleInstance<PopupManager>.Instance.SetShakePopup (0.5f, 40f, true, true);
		if (_callback != null) {
			_callback ();
		}
		ActiveButton (true);
	}
}
