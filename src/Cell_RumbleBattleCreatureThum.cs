/*
 * Shows one creature slot in the rumble battle selection. An empty-slot sprite appears whenever
 * the assigned creature is null. A selection sprite with a restarted alpha tween marks the slot
 * being picked. StartAnimation swaps the creature with a flip: it squeezes the x scale to zero
 * over 0.3 seconds, assigns the new creature in the iTween completion callback while the cell is
 * edge-on, then grows back to the scale captured in onStart. onStart must therefore run before any
 * swap.
 */
using SimpleJSON;
using System.Collections;
using UnityEngine;

public class Cell_RumbleBattleCreatureThum : Cell_CreatureThum {
	static string UserCreatureNullName = "add_off";
	static string TargetCreatureNullName = "que";

	public UISprite CreatureSelectSprite;
	public UISprite CreatureNullSprite;

	public TweenAlpha CreatureSelectingAlpha;

	Vector3 OriginScale;

	public override Ability UserCreature {
		get{
			return base.UserCreature;
		}

		set{
			base.UserCreature = value;

			// Keeps the empty-slot placeholder in step with every assignment, including the null
			// set in onInit.
			CreatureNullSprite.cachedGameObject.SetActive(UserCreature == null);
		}
	}

	protected override void onInit ()
	{
		base.onInit ();
		UserCreature = null;
	}

	protected override void onStart ()
	{
		base.onStart ();
		OriginScale = cachedTransform.localScale;
	}

	public bool IsUserCreatureBox{
		set{
			if(value == true)
				CreatureNullSprite.spriteName = UserCreatureNullName;
			else
				CreatureNullSprite.spriteName = TargetCreatureNullName;
		}
	}

	public bool IsSelecting {
		set {
			CreatureSelectSprite.cachedGameObject.SetActive (value);
			if (value == true)
			{
				CreatureNullSprite.cachedGameObject.SetActive (false);
				CreatureSelectingAlpha.ResetToBeginning ();
				CreatureSelectingAlpha.Play ();
			}
		}
	}

	public void StartAnimation(Ability Creature){
		Hashtable Ani = new Hashtable ();
		Ani.Add ("islocal", true);
		Ani.Add ("scale", new Vector3 (0, cachedTransform.localScale.y + 0.1f, cachedTransform.localScale.z));
		Ani.Add ("time", 0.3f);
		Ani.Add ("easetype", iTween.EaseType.easeInOutQuart);
		Ani.Add ("oncompletetarget", cachedGameObject);
		Ani.Add ("oncomplete", "onFinishScaleZero");
		Ani.Add ("oncompleteparams", Creature);
		iTween.ScaleTo (cachedGameObject, Ani);
	}

	void onFinishScaleZero(Ability Creature){
		UserCreature = Creature;

		Hashtable Ani = new Hashtable ();
		Ani.Add ("islocal", true);
		Ani.Add ("scale", OriginScale);
		Ani.Add ("time", 0.3f);
		Ani.Add ("easetype", iTween.EaseType.easeInOutQuart);
		iTween.ScaleTo (cachedGameObject, Ani);
	}
}
