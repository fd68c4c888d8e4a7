/*
 * Drives the creature upgrade panel. The player picks up to eight material creatures, and the
 * panel previews the upgrade level, exp bar and gold and medal cost, using formulas read from
 * client data in onInit. onClickUpgrade checks the cost and sends the material tags to the server.
 * responseUpgrade then plays an animation chain: the material cells fly into the target cell, then
 * either a result popup or an exp gauge animation runs, and UpgradeCallback resets the panel.
 * MaterialList holds the chosen materials, and setUpgradeMaterialList copies it into the cells and
 * reprices; the preview needs UserCreature to be set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using SimpleJSON;

public class Cell_CreatureUpgrade:Common_Init,UserEventInterface
{
	public Popup_CreatureUpgrade UpgradeParent;
	public UIGrid UpgradeMaterialGrid;

	private Cell_CreatureUpgradeMaterial TargetCell;
	private List<Cell_CreatureUpgradeMaterial> _MaterialCellList;
	public List<Cell_CreatureUpgradeMaterial> MaterialCellList { get { return _MaterialCellList; } }

	//Creature Upgrade 
	private UILabel NowUpgradeLabel;
	private UILabel ResultUpgradeLabel;
	private UILabel MaxUpgradeLabel;
	private UISprite NowUpgradeExp;
	private UISprite ResultUpgradeExp;
	private UISprite CreatureStatusBg;
	public CommonPrice GoldPrice;
	public CommonPrice MedalPrice;
	private UIButton UpgradeBtn;

	/// <summary>
	/// Multiplier applied to a material's exp when the material is an EXP_BONUS creature;
	/// overwritten from client data in onInit.
	/// </summary>
	int UpgradeBonusCreatureExp = 1;
	/// <summary>
	/// Multiplier on material exp during the CREATURE_UPGRADE_DAY event; CallEvent sets it back to
	/// 1 when the event is off.
	/// </summary>
	float CreatureUpgradeEventValue = 1f;
	private List<Ability> _MaterialList;
	private Ability _UserCreature;
	private Ability UpgradeCreatureClone { get; set; }
	public Ability UserCreature {
		get { return _UserCreature; }
		// Assigning the current value again is a way to redraw the target cell, the current exp
		// bar and the current upgrade label; UpgradeCallback does this after an upgrade.
		set {
			_UserCreature = value;
			if(UserCreature != null) {
				TargetCell.UserCreature = UserCreature;
				NowUpgradeExp.fillAmount = (float)UserCreature.CharUpgradeExp / (float)getCreatureNeedExp (UserCreature, UserCreature.CharUpgrade);
				NowUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipUpgradeNowUpgrade"), UserCreature.CharUpgrade).ToString();
			}
		}}
	public List<Ability> MaterialList {
		get { return _MaterialList; }
	}
	public bool IsEnableMaterialSlot {
		get {
			// True while fewer materials are chosen than the eight cells built in onInit.
			return MaterialList.Count < MaterialCellList.Count;
		}
	}
	private SkeletonAnimation UpgradeEffectSpine;
	private Popup_CreatureUpgradeReslt ResultPopup;

	[HideInInspector]
	public int MinUpgrade;
	/// <summary>
	/// Upgrade level and exp bar fraction saved in onClickUpgrade, before the request is sent, so
	/// the effects can compare against them and animate from them.
	/// </summary>
	private int BeforeUpgrade;
	private float BeforeUpgradeRate;

	private float UpgradeExpValue;
	private float UpgradeExpPerLevel;
	private float UpgradeExpPerUpgrade;
	private float UpgradeExpPerBeyond;

	private float UpgradeNeedExpPerA;
	private float UpgradeNeedExpPerB;
	private float UpgradeNeedExpPerRarity;

	private int UpgradePriceA;
	private int UpgradePriceB;
	private int UpgradePriceC;

	private float UpgradeMedalPrice;

	/// <summary>
	/// Seconds a gauge animation would take to fill the whole bar; GaugeAnimationRoutine scales it
	/// by the fraction actually gained.
	/// </summary>
	private static float UpgradeEffectTime = 0.5f;
	private UIPanel UpgradeEffectPanel;
	protected override void onInit ()
	{
		base.onInit ();
		
		UpgradeExpValue = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeExpValue"));
		UpgradeExpPerLevel = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeExpPerLevel"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeExpPerUpgrade = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeExpPerUpgrade"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeExpPerBeyond = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeExpPerBeyond"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeBonusCreatureExp = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeBonusExp"));

		UpgradeNeedExpPerA = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeNeedExpPerA"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeNeedExpPerB = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeNeedExpPerB"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeNeedExpPerRarity = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeNeedExpPerRarity"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradeMedalPrice = float.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradeMedalPrice"), System.Globalization.CultureInfo.InvariantCulture);
		UpgradePriceA = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradePriceA"));
		UpgradePriceB = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradePriceB"));
		UpgradePriceC = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("CUpgradePriceC"));
		_MaterialList = new List<Ability> ();
		_MaterialCellList = new List<Cell_CreatureUpgradeMaterial>();
		GameObject MaterialCellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		// Builds the eight material slots at 0.8 scale in the grid; MaterialList is assigned to
		// them in order by setUpgradeMaterialList.
		for(int i=0;i<8;++i) {
			Cell_CreatureUpgradeMaterial MaterialCell = NGUITools.AddChild (UpgradeMaterialGrid.cachedGameObject, MaterialCellPrefab).GetComponent<Cell_CreatureUpgradeMaterial> ();
			MaterialCell.cachedTransform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			MaterialCellList.Add (MaterialCell);
		}
		UpgradeMaterialGrid.Reposition ();
		
		
		// Child widgets are found by their object names, so renaming a widget in the prefab leaves
		// its field null.
		var Labels = GetComponentsInChildren<UILabel> ();
		for (int i=0; i < Labels.Length; ++i) {
			switch (Labels[i].name) {
			case "Label_NowUpgrade":
				NowUpgradeLabel = Labels[i];
				break;
			case "Label_ResultUpgrade":
				ResultUpgradeLabel = Labels[i];
				break;
			case "Label_MaxUpgrade":
				MaxUpgradeLabel = Labels[i];
				break;
			}
		}
		MaxUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat (SingleInstance<StringManager>.Instance.getString ("EquipUpgradeMaxUpgrade"), Ability.MaxUpgrade).ToString ();
		var Sprites = GetComponentsInChildren<UISprite> ();
		for (int i=0; i < Sprites.Length; ++i) {
			switch (Sprites [i].name) {
			case "ExpBar":
				NowUpgradeExp = Sprites [i];
				break;
			case "ExpBar2":
				ResultUpgradeExp = Sprites [i];
				break;
			case "Btn_Upgrade":
				UpgradeBtn = Sprites [i].GetComponent<UIButton> ();
				EventDelegate OnDele = new EventDelegate (onClickUpgrade);
				UpgradeBtn.onClick.Add (OnDele);
				break;
			}
		}
		
		GameObject TempPrefab = Resources.Load ("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		// The target cell is a separate material cell placed at a fixed local position; the spine
		// effect lives under it in its own panel and stays hidden until the gauge animation.
		TargetCell = NGUITools.AddChild (cachedGameObject, TempPrefab).GetComponent<Cell_CreatureUpgradeMaterial> ();
		TargetCell.cachedTransform.localPosition = new Vector3 (-166f, 214f, 0f);
		UpgradeEffectPanel = NGUITools.AddChild<UIPanel> (TargetCell.cachedGameObject);
		GameObject EffectPrefab = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject> ("UI_CreatureUpgrade_Effect", "UI_CreatureUpgrade_Effect");
		UpgradeEffectSpine = NGUITools.AddChild (UpgradeEffectPanel.cachedGameObject, EffectPrefab).GetComponent<SkeletonAnimation> ();
		UpgradeEffectSpine.Reset ();
		UpgradeEffectSpine.cachedGameObject.SetActive (false);
	}

	protected override void onStart ()
	{
		base.onStart ();
		for(int i=0;i<MaterialCellList.Count;++i) {
			EventDelegate OnDele = new EventDelegate ();
			// Binds the handler by method name, with the clicked cell as its single parameter, so
			// each slot reports itself.
			OnDele.Set (this, "onClickUpgradeMaterial");
			OnDele.parameters [0].value = MaterialCellList [i];
			MaterialCellList [i].button.onClick.Add (OnDele);
		}
	}
	
	protected override void onUse ()
	{
		base.onUse ();
		// Registers for the upgrade-day event while the panel is in use; onNotUse removes the
		// registration.
		MonoSingleInstance<UserEventManager>.Instance.AddEventObj("CREATURE_UPGRADE_DAY", this);
	}
	protected override void onNotUse ()
	{
		base.onNotUse ();
		UserEventManager.RemoveEventObj ("CREATURE_UPGRADE_DAY", this);
	}		
	public void CallEvent(bool data)
	{
		CreatureUpgradeEventValue = 1f;
		if(data) {
			// The event's "value" field becomes the exp multiplier, and the preview is recomputed
			// at once if a creature is selected.
			UserEvent ActionEvent = new UserEvent(SingleInstance<ClientDataManager>.Instance.getEventData("CREATURE_UPGRADE_DAY"));
			CreatureUpgradeEventValue =  (float)ActionEvent.EventData["value"].AsFloat;
		}
		if(UserCreature != null) {
			UpdateResultCreature();
		}
	}	
	public void setUpgradeMaterialList() {
		// Filled slots stay packed at the front in MaterialList order and the remaining slots are
		// cleared; responseUpgrade depends on this packing.
		for(int i=0;i<MaterialCellList.Count;++i) {
			if(MaterialList.Count>i) {
				MaterialCellList [i].UserCreature = MaterialList [i];
			} else {
				MaterialCellList [i].UserCreature = null;
			}
		}
		UpdateResultCreature ();
	}

	/// <returns>The creature upgrade.</returns>
	private int getCreatureUpgrade(ref int Exp) {
		int Exper = UserCreature.CharUpgradeExp;
		int TargetRarity = UserCreature.CharRarity;
		int TargetDefault = UserCreature.RarityDefaultPower;
		int TargetUpgrade = UserCreature.CharUpgrade;
		int TargetBeyond = UserCreature.CharUpgrade;
		int BeforeUpgrade = UserCreature.CharUpgrade;
		int MinExp = UserCreature.CharUpgradeExp;
		int UpgradeExp = getCreatureNeedExp (UserCreature, UserCreature.CharUpgrade);
		for(int i=0;i<MaterialList.Count;++i) {
			Exper += (int)(getCreatureExp(MaterialList[i])*CreatureUpgradeEventValue);
		}
		for(;TargetUpgrade<Ability.MaxUpgrade&&UpgradeExp<=Exper;TargetUpgrade++,Exper-=UpgradeExp,UpgradeExp=getCreatureNeedExp(UserCreature, TargetUpgrade)) {}
		Exp = Exper;
		return Mathf.Min(Equip.MaxUpgrade,TargetUpgrade);
	}
	/// <summary>
	/// Base exp for a rarity: UpgradeExpValue multiplied by UpgradeNeedExpPerRarity once per rarity
	/// step above 1. Example: base 100, factor 2, rarity 3 gives 400; rarity 1 or lower returns the
	/// base.
	/// </summary>
	public float getDefaultValue(int Rarity) {
		float DefaultValue = UpgradeExpValue;
		for(int i=1;i < Rarity ;++i) {
			DefaultValue *= UpgradeNeedExpPerRarity;
		}
		return DefaultValue;
	}
	/// <summary>
	/// Exp a material gives: its rarity base times (1 + (level-1)*PerLevel + upgrade*PerUpgrade +
	/// beyond*PerBeyond), floored. Example: base 100, level 11, PerLevel 0.1, no upgrades gives
	/// 200, doubled for an EXP_BONUS creature when the bonus is 2.
	/// </summary>
	private int getCreatureExp(Ability material) {
		float DefaultValue = getDefaultValue (material.CharRarity);
		 
		
		int ExpResult = Mathf.FloorToInt (DefaultValue + DefaultValue * (material.mLevel.NowLevel -1) * UpgradeExpPerLevel + DefaultValue * material.CharUpgrade * UpgradeExpPerUpgrade + DefaultValue * material.CharBeyond * UpgradeExpPerBeyond);
		if (material.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS) {
			return ExpResult * UpgradeBonusCreatureExp;
		} else {
			return ExpResult;
		}
	}
	
	/// <summary>
	/// Exp needed to clear a given upgrade level: start from the rarity base and apply value*A+B
	/// once per level already reached. Example: base 100, A 1.5, B 10 gives 100 at level 0, 160 at
	/// level 1 and 250 at level 2.
	/// </summary>
	private int getCreatureNeedExp(Ability target, int Upgrade) {
		float DefaultValue = getDefaultValue (target.CharRarity);
		for(int i=0;i < Upgrade ;++i) {
			DefaultValue *= UpgradeNeedExpPerA;
			DefaultValue += UpgradeNeedExpPerB;
		}
		return Mathf.FloorToInt (DefaultValue);
	}

	public int UpdateResultCreature() {
		int MinExp = 0;
		var UpgradeResult = getCreatureUpgrade (ref MinExp);
		MinUpgrade = UpgradeResult;
		
		// With no level gained the result bar shows the leftover exp fraction; any gain shows it
		// full.
		if(UpgradeResult == UserCreature.CharUpgrade) {
			float percent = (float)MinExp / (float)getCreatureNeedExp (UserCreature, UserCreature.CharUpgrade);
			ResultUpgradeExp.fillAmount = percent;
		} else {
			ResultUpgradeExp.fillAmount = 1f;
		}
		ResultUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} :{1}", SingleInstance<StringManager>.Instance.getString("EquipUpgradeUpgradeResult"), UpgradeResult).ToString();

		int Price = 0;
		for(int i=0;i<MaterialList.Count;++i) {
			var Rarity = MaterialList[i].CharRarity;
			// Cost per material by its rarity r: r*C - A*r*r + B. Example: r 2, C 100, A 10, B 50
			// gives 210; the medal price is this total times UpgradeMedalPrice, floored.
			Price += Rarity * UpgradePriceC - UpgradePriceA * Rarity * Rarity + UpgradePriceB;
		}

		GoldPrice.setPrice (Price, Item.ENUM_ITEM_BUY_TYPE.GOLD);	
		MedalPrice.setPrice (Mathf.FloorToInt (Price * UpgradeMedalPrice), Item.ENUM_ITEM_BUY_TYPE.MEDAL);
		return UpgradeResult;
	}
	
	private void onClickUpgradeMaterial(Cell_CreatureUpgradeMaterial cell) {
		if(cell.UserCreature == null) {
			return;
		}
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");
		// Returns the creature to the parent's list before the slots and the parent list are
		// refreshed.
		MaterialList.Remove (cell.UserCreature);
		UpgradeParent.CreatureList.Add (cell.UserCreature);
		setUpgradeMaterialList ();
		UpgradeParent.SetCreatureList (false);
	}
	
	private void onClickUpgrade() {
		if(MaterialList.Count == 0) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureUpgradeMaterialNull"));
			return;
		}
		// Tutorial 2 skips the cost check; otherwise both the gold and the medal price must pass
		// checkForResource.
		if((SingleInstance<TutorialManager>.Instance.IsRunningTutorial(2)) || (MonoSingleInstance<AccountManager>.Instance.checkForResource (GoldPrice._type, GoldPrice._price, true) && MonoSingleInstance<AccountManager>.Instance.checkForResource (MedalPrice._type, MedalPrice._price, true))) {
			// A status-updated clone keeps the pre-upgrade stats for the result popup.
			UpgradeCreatureClone = UserCreature.Clone() as Ability;
			UpgradeCreatureClone.updateStatus ();
			BeforeUpgrade = UserCreature.CharUpgrade;
			BeforeUpgradeRate = (float)UserCreature.CharUpgradeExp / (float)getCreatureNeedExp(UserCreature, UserCreature.CharUpgrade);
			Dictionary<string, string> info = new Dictionary<string, string>();
			// Material tags are joined with commas for the request, and responseUpgrade runs when
			// it returns.
			StringBuilder TagNumbers = CommonNew.StrBuilder; 
			for(int i=0; i<MaterialList.Count; ++i) {
				if(i > 0) {
					TagNumbers.Append(",");
				}
				TagNumbers.Append(MaterialList[i].CharTag);
			}
			info.Add("creature_no", UserCreature.CharTag.ToString()); 
			info.Add("material_tags",TagNumbers.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_upgrade.php", info, responseUpgrade, Popup_Loading.LoadingType.Basic);
		}
	}

	private void responseUpgrade(JSONNode data) {
		Popup_EventFocus ef = PopupInstance<Popup_EventFocus>.Popup ();
		// The prevent popup stays up until UpgradeCallback hides it, at the end of the effect
		// chain.
		PopupInstance<Popup_Prevent>.Show ();
		int MaterialCount = 0;

		for (int i=0; i<MaterialCellList.Count; ++i) {
			// Because filled slots are packed at the front, MaterialCount matches i until the
			// first empty slot and then stays on that empty slot, so every later slot is detached
			// and hidden too. Filled slots are added to the focus layer and counted.
			if (MaterialCellList [MaterialCount].UserCreature == null) {
				// 나는 재료가 없을때
				MaterialCellList [i].cachedTransform.parent = null;
				MaterialCellList [i].cachedGameObject.SetActive (false);
			} else {
				ef.AddObject (MaterialCellList [MaterialCount].cachedGameObject, null, false);
				MaterialCount++;
			}
		}
		ef.AddObject (TargetCell.cachedGameObject, null, false);
		PopupInstance<Popup_EventFocus>.Show ();
		ResultUpgradeExp.fillAmount = 0;
		UpgradeEffect (MaterialCount);
	}

	private void UpgradeEffect(int MaterialCount) {
		float CellWidth = UpgradeMaterialGrid.cellWidth;
		// Start offsets for a four-column layout. With 3 materials, ((2%4)-1)/2 gives 0.5 cell
		// width for x; y uses the integer row count, so 5 materials give (4/4)*width/2.
		float CellXSpace = (((MaterialCount - 1) % 4) - 1) / 2f * CellWidth;
		float CellYSpace = (MaterialCount - 1) / 4 *CellWidth / 2;

		Color EffectColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(TargetCell.UserCreature.CharRarity);
		for(int i=0;i<MaterialCount;++i) {
			System.Action OverCallback = null;
			// Only the last cell's animation carries FinishEffectEvent, so the chain continues
			// once, after every cell has moved.
			if(MaterialCount - 1 == i) {
				OverCallback = FinishEffectEvent;
			}
			// Each cell starts at column i%4, row i/4 and flies toward the target cell position
			// shifted by an eighth of its background size.
			MaterialCellList [i].UpgradeAnimation (new Vector3 (-CellXSpace + CellWidth * (i%4) , CellYSpace - i/4 * CellWidth, 0), TargetCell.cachedTransform.localPosition - new Vector3 (TargetCell.CreatureBg.width / 8, TargetCell.CreatureBg.height / 8, 0f), i, OverCallback ,EffectColor);
		}
		// A changed upgrade level means a level was gained, so the result popup is created now,
		// hidden, holding the new creature and the pre-upgrade clone.
		if (UserCreature.CharUpgrade != BeforeUpgrade) {
			ResultPopup = PopupInstance<Popup_CreatureUpgradeReslt>.Show ();
			ResultPopup.UserCreature = UserCreature;
			ResultPopup.BeforeUserCreature = UpgradeCreatureClone;
			ResultPopup.cachedGameObject.SetActive (false);
		} else {
			ResultPopup = null;
		}
	}

	// 완료 되면
	private void FinishEffectEvent() {
		// A level gain takes the two-second shine that reveals the result popup; otherwise a
		// one-second shine leads into the gauge animation.
		if(ResultPopup != null) {
			PopupInstance<ShineEffect>.Show ().SetShineEffect (0f, 2f, onShineUpgradeOver, onShineUpgradeFinish);
		} else {
			PopupInstance<ShineEffect>.Show ().SetShineEffect (0f, 1f, onShineGuageOver, onShineGaugeFinish);
		}
		AudioClip Clip = Resources.Load ("Sound/Intro/giant_summon_7") as AudioClip;
	}
	private void onShineUpgradeOver() {
		// Shows the result popup made in UpgradeEffect halfway through the shine.
		ResultPopup.cachedGameObject.SetActive (true);
		ResultPopup.StartAni ();
	}
	private void onShineUpgradeFinish() {
		ResetMaterialCellList ();
		UpgradeCallback ();
		ResultPopup.setHideUI ();
	}
	/// <summary>
	/// UpgradeCallback redraws the current bar at the new exp through the UserCreature setter, so
	/// the bar is put back to the saved rate for the gauge animation to start from.
	/// </summary>
	private void onShineGuageOver() {
		ResultUpgradeExp.cachedGameObject.SetActive (false);
		ResetMaterialCellList ();
		UpgradeCallback ();

		NowUpgradeExp.fillAmount = BeforeUpgradeRate;
	}
	private void onShineGaugeFinish() {
		StartCoroutine (GaugeAnimationRoutine ());	
	}
	IEnumerator GaugeAnimationRoutine() {
		float time = Time.realtimeSinceStartup;
		float ResultTime = UpgradeEffectTime;
		float StartFill = 0f;
		float NeedFill = 1f;
		StartFill = BeforeUpgradeRate;
		// Fills from the saved rate to the new rate in time proportional to the gain. Example: 0.2
		// to 0.6 takes 0.5*0.4 = 0.2 seconds. Real time is used, so the time scale does not slow
		// it.
		NeedFill = (float)UserCreature.CharUpgradeExp / (float)getCreatureNeedExp (UserCreature, UserCreature.CharUpgrade) - StartFill;
		ResultTime = UpgradeEffectTime *  NeedFill;
		float ChangeTime = 0f;
		UpgradeEffectSpine.cachedGameObject.SetActive (true);
		UpgradeEffectSpine.state.SetAnimation (0, "animation", false);
		SingleInstance<SoundManager> .Instance.playEffect ("Sound_Effect_CreatureUpgrade", "act_effect1", true, 1f);
		do {
			ChangeTime = Time.realtimeSinceStartup - time;
			NowUpgradeExp.fillAmount = StartFill + NeedFill * (Mathf.Min(1f,ChangeTime / ResultTime));
			yield return null;
		} while(ChangeTime <= ResultTime);
		// The result bar was hidden in onShineGuageOver and is shown again once the fill ends.
		ResultUpgradeExp.cachedGameObject.SetActive (true);
	}
	private void ResetMaterialCellList() {
		for (int i=0; i<MaterialCellList.Count; ++i) {
			// 이펙트 후에 돌아오기
			MaterialCellList [i].cachedTransform.parent = UpgradeMaterialGrid.cachedTransform;
			MaterialCellList [i].cachedGameObject.SetActive (true);
			MaterialCellList [i].StopEffect ();
			MaterialCellList [i].cachedTransform.localScale = new Vector3 (0.8f, 0.8f, 1f);
			MaterialCellList [i].cachedTransform.localRotation = Quaternion.Euler (Vector3.zero);
		}

		UpgradeMaterialGrid.Reposition ();
	}
	private void UpgradeCallback() {
		// Clears the materials, refreshes the slots and prices, and removes the focus and prevent
		// layers opened by responseUpgrade.
		UserCreature = UserCreature;
		MaterialList.Clear ();
		setUpgradeMaterialList ();
		PopupInstance<Popup_EventFocus>.Hide ();
		UpgradeParent.popupScript.UpdateDepth ();
		PopupInstance<Popup_Prevent>.Hide();
	}

}
