/*
 * Plays the animation for making equipment, then reveals the made item. Each time the popup is
 * shown it resets the particles and the result sprite, opens a hidden summon result popup and
 * starts the spine animation. Events from the animation trigger sound, shine, shake and coloured
 * soul particles. The third light event starts a coroutine that spins and scales the result sprite
 * and partway through shows the summon result with the bag's items.
 */
using UnityEngine;
using System.Collections;

public class Popup_EquipMakeEffect : PopupInstance<Popup_EquipMakeEffect> {

	static Popup_EquipMakeEffect () {
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipMakeEffect";
	}

	public UIPanel SpinePanel;
	public UIPanel EffectPanel;

	private SkeletonAnimation MakeSpine;
	private Popup_SummonResult SummonPopup;

	public ParticleControl MakeEquipEffect;

	public ParticleControl MakeEquipSoul1;
	public ParticleControl MakeEquipSoul2;
	public ParticleControl MakeEquipSoul3;

	public UISprite MakeItemResult;

	protected override void onInit ()
	{
		base.onInit ();

		string spine_asset_name = "EquipManufacture_Spine";

		// The bundle object is used as a template: a copy is added under SpinePanel, and that copy
		// is the one used afterwards.
		GameObject spine = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(spine_asset_name, spine_asset_name, true, false);
		spine = NGUITools.AddChild(SpinePanel.cachedGameObject, spine);
		spine.transform.localPosition = new Vector3(0,-150,0);

		MakeSpine = spine.GetComponent<SkeletonAnimation>();
		MakeSpine.customTimeScale = 1.0f;
		// Subscribed once in onInit, so AniEvent receives every event from each replay of the
		// animation.
		MakeSpine.state.Event += AniEvent;
	}
	protected override void onStart ()
	{
		base.onStart ();
		MakeEquipEffect.cachedTransform.localPosition = new Vector3(0,200,0);

		// Each soul particle gets a fixed colour: red for the first light event, blue for the
		// second, yellow for the third.
		MakeEquipSoul1.SetColor(true, Color.red);
		MakeEquipSoul2.SetColor(true, Color.blue);
		MakeEquipSoul3.SetColor(true, Color.yellow);
	}



	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		MakeEquipEffect.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		MakeEquipSoul1.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		MakeEquipSoul2.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		MakeEquipSoul3.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		MakeEquipEffect.Stop();

		MakeEquipSoul1.Stop();
		MakeEquipSoul2.Stop();
		MakeEquipSoul3.Stop();



		// The result sprite stays invisible at zero scale until EventFinishRoutine grows it.
		MakeItemResult.cachedTransform.localScale = Vector3.zero;

		// The result popup is opened now but kept inactive until the coroutine reveals it.
		SummonPopup = Popup_SummonResult.Show();
		SummonPopup.gameObject.SetActive(false);

		MakeSpine.cachedGameObject.SetActive(true);
		// Plays "animation" once on track 0. Its events drive everything else.
		MakeSpine.state.SetAnimation(0, "animation", false);

	}

	protected override void onNotUse ()
	{
		base.onNotUse ();
		// Drops the reference so a later show opens a fresh result popup.
		SummonPopup = null;
	}

	private void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string aniName = state.GetCurrent(trackIndex).animation.name;
		string eventName = e.ToString ();

		// Runs for every event, including names the switch below does not handle.
		MakeEquipEffect.Play();

		switch (eventName) {
		case "light_on1" :
			ShineEffect.Show().SetShineEffect();
			SoundManager.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1");
			SingleInstance<PopupManager>.Instance.SetShakePopup(0.4f, 13f);
			MakeEquipSoul1.Play();
			break;
		case "light_on2" :
			SoundManager.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1");
			ShineEffect.Show().SetShineEffect();
			SingleInstance<PopupManager>.Instance.SetShakePopup(0.4f, 13f);
			MakeEquipSoul2.Play();
			break;
		case "light_on3" :
			SoundManager.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1");
			SingleInstance<PopupManager>.Instance.SetShakePopup(0.6f, 16f);
			MakeEquipSoul3.Play();
			// Only the third light event starts the finishing coroutine.
			StartCoroutine( EventFinishRoutine() );
			break;
		default :
			break;
		}
	}

	IEnumerator EventFinishRoutine()
	{
		// Uses real time, so the spin is not affected by Time.timeScale.
		float time = Time.realtimeSinceStartup;

		bool IsShine = false;
		float AniTime = 0.7f;
		while(true)
		{
			// Gap runs from 0 to 1 over 0.7 s. At 0.35 s, Gap is 0.5, the scale is 0.75 and the
			// rotation is 540 degrees. The sprite ends at scale 1.5 after three full turns.
			float Gap = Mathf.Min(1f, (Time.realtimeSinceStartup - time) / AniTime );
			float Scale = 1.5f * Gap;
			float Rotation = 360f * 3f * Gap;

			MakeItemResult.cachedTransform.localScale = new Vector3(Scale, Scale, Scale);
			MakeItemResult.cachedTransform.localRotation = Quaternion.Euler( new Vector3(0, 0, Rotation) );

			// Runs once, when Gap passes 0.3 (about 0.21 s in).
			if(Gap > 0.3f && !IsShine)
			{
				IsShine = true;
				SummonPopup.gameObject.SetActive(true);
				SummonPopup.setReward( AccountManager.Instance.Player.Bag.GetObjs, null, 0, null, this );
			}

			// The exact comparison works because Mathf.Min returns exactly 1f once the time is up.
			if(Gap == 1f)
				break;

			yield return null;
		}
	}

	private void MakeEquipShineDone()
	{
		onClickExit();
	}
}
