/*
 * Shows an equipment upgrade: each option's value before and after, with the gain, revealed row by
 * row. Showing the popup hides every row and the confirm button. setUpgrade then fills the rows
 * and starts the background particles; the item card's cover event calls StartAni. StartAni starts
 * one staggered fade tween per row, and the last one calls onFinishEvent, which shows the confirm
 * button. Row i uses index i in every label array and in both lists built by InitUpgradeLabel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_EquipUpgradeResult : PopupInstance<Popup_EquipUpgradeResult> {
	public GameObject ConfirmButton;

	public UILabel[] OptionNameLabel;
	public UILabel[] OptionBeforeUpgradeLabel;
	public GameObject[] OptionUpgradeObj;
	private List<UILabel> OptionUpgradeValueLabel;
	private List<UILabel> OptionUpgradeAddValueLabel;
	
	public UISprite[] OptionArrowSprite;

	private Equip _UpgradeEquip;

	public UIPanel EffectPanel;
	private ParticleControl BackParticle1;
	private ParticleControl BackParticle2;

	/// <summary>
	/// Static settings read by the popup base class: no background, touches blocked, and the prefab
	/// path.
	/// </summary>
	static Popup_EquipUpgradeResult()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipUpgradeResult";
	}

	protected override void onInit ()
	{
		base.onInit ();
		OptionUpgradeValueLabel = new List<UILabel>();
		OptionUpgradeAddValueLabel = new List<UILabel>();

		// Takes the first Cell_SummonResultItem under this popup. UIUpdate and setUpgrade both
		// rely on it.
		UpgradeCell = GetComponentInChildren<Cell_SummonResultItem>();

		// The two label lists are filled in OptionUpgradeObj order. Row i lines up only when each
		// object holds one label of each name.
		for(int i = 0; i < OptionUpgradeObj.Length; ++i)
		{
			InitUpgradeLabel(OptionUpgradeObj[i]);
		}

		UpgradeEquipTrans = UpgradeCell.cachedTransform;
		// About 1.43. Multiplying a tween value by it lets an element reach full alpha after 70%
		// of its own range (see onUpdateOption1).
		AlphaAniTime = 1 / 0.7f;


		GameObject BackParticleObj = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
		BackParticle1 = NGUITools.AddChild(EffectPanel.cachedGameObject, BackParticleObj).GetComponent<ParticleControl>();

		BackParticleObj = Resources.Load("Prefabs/Particle/EquipUpgradeBgParticle") as GameObject;
		BackParticle2 = NGUITools.AddChild(EffectPanel.cachedGameObject, BackParticleObj).GetComponent<ParticleControl>();
		BackParticle2.cachedTransform.localPosition = new Vector3(0, 75, 0);
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		// Resets the card and sets every row element's alpha to 0, so nothing shows before
		// setUpgrade's animation.
		UpgradeCell.InitCard();

		for(int i = 0; i < OptionNameLabel.Length; ++i)
			OptionNameLabel[i].alpha = 0;

		for(int i = 0; i < OptionBeforeUpgradeLabel.Length; ++i)
			OptionBeforeUpgradeLabel[i].alpha = 0;

		for(int i = 0; i < OptionUpgradeValueLabel.Count; ++i)
			OptionUpgradeValueLabel[i].alpha = 0;

		for(int i = 0; i < OptionUpgradeAddValueLabel.Count; ++i)
			OptionUpgradeAddValueLabel[i].alpha = 0;

		for(int i = 0; i < OptionArrowSprite.Length; ++i)
			OptionArrowSprite[i].alpha = 0;

		// Sets the card's x to 0 and keeps its y and z.
		UpgradeEquipTrans.localPosition = new Vector3(0, UpgradeEquipTrans.localPosition.y, UpgradeEquipTrans.localPosition.z);

		ConfirmButton.SetActive(false);
	}

	public void setHideUI()
	{
		HideUI();
	}

	private void InitUpgradeLabel(GameObject obj)
	{
		UILabel[] UpgradeLabel = obj.GetComponentsInChildren<UILabel>();
		for(int i = 0; i < UpgradeLabel.Length; ++i)
		{
			switch(UpgradeLabel[i].name)
			{
			case "UpgradeValue":
				OptionUpgradeValueLabel.Add(UpgradeLabel[i]);
				break;
			case "UpgradeAdd":
				OptionUpgradeAddValueLabel.Add(UpgradeLabel[i]);
				break;
			}
		}
	}

	private Cell_SummonResultItem UpgradeCell;

	public void setUpgrade(Equip BeforeEquip, Equip UpgradeEquip)
	{
		// The upgrade background particles take the colour the game manager gives for the rarity
		// of the equipment before the upgrade.
		BackParticle2.GetComponent<ParticleSystem>().startColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(BeforeEquip.ItemRarity);
        
		BackParticle1.Stop();
		BackParticle2.Stop();

		// Particles are stopped, sorted in front of EffectPanel, then played again, so each call
		// starts them from the beginning.
		BackParticle1.SetSortingOrder( EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		BackParticle2.SetSortingOrder( EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		BackParticle1.Play();
		BackParticle2.Play();

		UpgradeCell.UserItem = UpgradeEquip;
		_UpgradeEquip = UpgradeEquip;

		// Fills only rows that have both an option and a label. The after values are read at the
		// same index, assuming the upgraded equipment lists its options in the same order.
		for(int i = 0; i < BeforeEquip.OptionList.Count && i < OptionBeforeUpgradeLabel.Length; ++i)
		{
			OptionNameLabel[i].text = BeforeEquip.OptionList[i].OptionName;
			OptionBeforeUpgradeLabel[i].text = BeforeEquip.OptionList[i].OptionValueComment;
			OptionUpgradeValueLabel[i].text = UpgradeEquip.OptionList[i].OptionValueComment;
			// Shows the gain, such as "(+15)" when a value goes from 100 to 115, or nothing when
			// the value did not change.
			if(UpgradeEquip.OptionList[i].Value != BeforeEquip.OptionList[i].Value)
				OptionUpgradeAddValueLabel[i].text = CommonNew.StrBuilder.AppendFormat("(+{0})", UpgradeEquip.OptionList[i].Value - BeforeEquip.OptionList[i].Value).ToString();
			else
				OptionUpgradeAddValueLabel[i].text = string.Empty;

			NGUIManager.WidgetsSort(OptionUpgradeObj[i], 2, UIWidget.Pivot.Right);
		}

		// StartAni runs when the card's cover event calls it back, not immediately.
		UpgradeCell.StartCoverEvent(StartAni);
	}

	public void StartAni()
	{
		bool IsHit = false;
		int ColorIndex = 0;
		// The body runs at least once, so at least one tween is always created, even when there
		// are no options.
		for( ; ; )
		{
			Hashtable UpdateArgs = new Hashtable();

			UpdateArgs.Add("looptype", iTween.LoopType.none);
			UpdateArgs.Add("easetype", iTween.EaseType.easeInOutQuart);
			UpdateArgs.Add("time", 0.6f);
			// Each row starts 0.3 s after the previous one and lasts 0.6 s, calling
			// onUpdateOption1, onUpdateOption2 and so on by name.
			UpdateArgs.Add("delay", 0.3f * ColorIndex);
			UpdateArgs.Add("onupdatetarget", cachedGameObject);
			UpdateArgs.Add("onupdate", CommonNew.StrBuilder.AppendFormat("onUpdateOption{0}", ColorIndex + 1).ToString());

			UpdateArgs.Add("from", 0f);
			UpdateArgs.Add("to", 1f);

			ColorIndex++;

			// Marks the last row. Only its tween calls onFinishEvent, which shows the confirm
			// button.
			if(ColorIndex >= _UpgradeEquip.OptionList.Count || ColorIndex >= OptionBeforeUpgradeLabel.Length)
			{
				UpdateArgs.Add("oncompletetarget", cachedGameObject);
				UpdateArgs.Add("oncomplete", "onFinishEvent");
				IsHit = true;
			}

			iTween.ValueTo(cachedGameObject, UpdateArgs);

			if(IsHit)
				break;
		}

		if(!IsHit)
		{
			onFinishEvent();
		}
	}

	private void onFinishAni()
	{

	}

	private float AlphaAniTime;

	private Transform UpgradeEquipTrans;

	private void onUpdateOption1(float value)
	{
		// Within a row, elements fade in one after another. The name and before value reach full
		// alpha at 0.7, the arrow at 0.8, the new value at 0.9 and the gain at 1.0.
		OptionNameLabel[0].alpha = value * AlphaAniTime;
		OptionBeforeUpgradeLabel[0].alpha = value * AlphaAniTime;
		OptionArrowSprite[0].alpha = (value - 0.1f) * AlphaAniTime;
		OptionUpgradeValueLabel[0].alpha = (value - 0.2f) * AlphaAniTime;
		OptionUpgradeAddValueLabel[0].alpha = (value - 0.3f) * AlphaAniTime;
	}
	private void onUpdateOption2(float value)
	{
		OptionNameLabel[1].alpha = value * AlphaAniTime;
		OptionBeforeUpgradeLabel[1].alpha = value * AlphaAniTime;
		OptionArrowSprite[1].alpha = (value - 0.1f) * AlphaAniTime;
		OptionUpgradeValueLabel[1].alpha = (value - 0.2f) * AlphaAniTime;
		OptionUpgradeAddValueLabel[1].alpha = (value - 0.3f) * AlphaAniTime;
	}

	private void onFinishEvent()
	{
		ConfirmButton.SetActive(true);
		// Runs after the last row finishes, so tutorial checks happen only once the result is
		// fully shown.
		SingleInstance<TutorialManager>.Instance.CheckTutorial();
	}
}
