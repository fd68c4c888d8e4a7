/*
 * Drives the creature rebirth panel: a target creature on the left, a preview on the right, and a
 * grid of material cells that the player fills from the parent popup's creature list. Creatures
 * below rarity 6 need exactly NeedCount materials and pay a gold and garnet price scaled by
 * rarity. Rarity 6 and above switches to an experience gauge, where each material adds computed
 * experience plus flat gold, garnet and medal costs. onInit must run before UserCreature is
 * assigned, and UserCreature must be set before setMaterialList. A successful server response for
 * a rarity-6 creature plays a chain: materials fly into the target, a shine effect runs, then
 * either the rebirth popup or the gauge animation, which resets the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static CommonNew;
using SimpleJSON;

public class Cell_CreatureRebirth : Common_Init
{
	/// <summary>
	/// Sets both how many material cells onInit builds and the required count below rarity 6;
	/// because it is static, changing it affects every instance, and only cells built afterwards.
	/// </summary>
	[HideInInspector]
	public static int NeedCount = 5;

	public Popup_CreatureUpgrade UpgradeParent;
	public UIButton RebirthBtn;
	public UILabel TipLabel;

	/// <summary>
	/// Created in onInit from the same material-cell prefab; onStart places TargetCell at the left
	/// and ResultCell at the right.
	/// </summary>
	Cell_CreatureUpgradeMaterial TargetCell;
	Cell_CreatureUpgradeMaterial ResultCell;
	UILabel NeedHeroLabel;

	public CommonPrice GoldPrice;
	public CommonPrice GarnetPrice;
	[SerializeField]
	UISprite bottomDeco;
	[SerializeField]
	UILabel bottomTipLabel;
	[SerializeField]
	CommonPrice MedalPrice;
	[SerializeField]
	UISprite gaugeBarBg;
	[SerializeField]
	UISprite gaugeBarCurrent;
	[SerializeField]
	UISprite gaugeBarResult;
	[SerializeField]
	UILabel gaugePercentLabel;
	public UIGrid MaterialParent;

	/// <summary>
	/// Rarity-6+ experience state: alreadyAddExp is the creature's stored rebirth experience,
	/// materialTotalExp is the sum for the materials currently shown, and sevenNeedExp is the
	/// full-gauge value. The weights and exponent come from client data in onInit.
	/// </summary>
	int materialTotalExp;
	int alreadyAddExp;
	int sevenNeedExp;
	int materialBaseExp;
	float weightA;
	float weightB;
	float weightC;
	float mathPow1;
	float mathPow2;
	int sevenPriceGold;
	int sevenPriceGarnet;
	int sevenPriceMedal;

	/// <summary>
	/// Below rarity 6, gold cost is RebirthPrice times rarity, and garnet cost is that gold cost
	/// times RebirthPricePerGarnet, floored.
	/// </summary>
	int RebirthPrice;
	float RebirthPricePerGarnet;


	public List<Cell_CreatureUpgradeMaterial> RebirthCellList
	{
		get 
		{
			return _RebirthCellList;
		}
	}

	/// <summary>
	/// Below rarity 6 this is true while fewer than NeedCount materials are chosen. At 6+ it stays
	/// true while the stored experience plus the chosen materials is below sevenNeedExp, so one
	/// more material may overshoot. For example, with need 1000, stored 700 and materials 150 and
	/// 100, the total is 950, so it returns true.
	/// </summary>
	public bool IsAddMaterial
	{
		get
		{
			if(_UserCreature.CharRarity >= 6){
				int curTotalExp = alreadyAddExp;
				for(int i=0; i<MaterialList.Count; ++i){
					curTotalExp += calMaterialExp(MaterialList[i]);
				}
				return curTotalExp < sevenNeedExp;
			}else{
				return MaterialList.Count < NeedCount;
			}
		}
	}
	
	public List<Ability> MaterialList
	{
		get
		{
			return _MaterialList;
		}
	}
	
	public Ability UserCreature
	{
		get
		{
			return _UserCreature;
		}
		// Assigning null stores it without touching the UI. Otherwise the right cell previews a
		// clone with CharUserRarity one higher. For example, with RebirthPrice 1000, rarity 4 and
		// a garnet rate of 0.01, the panel shows 4000 gold and 40 garnet.
		set 
		{
			_UserCreature = value;
			if(UserCreature != null)
			{
				TargetCell.UserCreature = UserCreature;
				Ability temp = UserCreature.Clone() as Ability;
				temp.CharUserRarity++;
				ResultCell.UserCreature = temp;

				if(UserCreature.CharRarity >= 6){
					resetSevenStarsUI();
				}else{
					hideSevenStarsUI();
					// 가격
					int Price = RebirthPrice * UserCreature.CharRarity;
					GoldPrice.setPrice(Price, Item.ENUM_ITEM_BUY_TYPE.GOLD);
					GarnetPrice.setPrice(Mathf.FloorToInt(Price * RebirthPricePerGarnet), Item.ENUM_ITEM_BUY_TYPE.GARNET);
				}
			}
		}
	}

	private List<Ability> _MaterialList;
	private List<Cell_CreatureUpgradeMaterial> _RebirthCellList;
	private Ability _UserCreature;
	private SkeletonAnimation UpgradeEffectSpine;
	private UIPanel UpgradeEffectPanel;
	private Ability _BeforeCreature;

	/// <summary>
	/// Every config value is read with int.Parse or float.Parse, so a missing or malformed entry
	/// throws here. Floats use the invariant culture, so a '.' decimal separator is always
	/// expected.
	/// </summary>
	protected override void onInit ()
	{
		base.onInit ();
		_MaterialList = new List<Ability>();
		_RebirthCellList = new List<Cell_CreatureUpgradeMaterial>();
		GameObject CResource = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		TargetCell = NGUITools.AddChild(cachedGameObject, CResource).GetComponent<Cell_CreatureUpgradeMaterial>();

		Cell_CreatureUpgradeMaterial Cell;
		sevenNeedExp = int.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenTotalNeedExp"));
		materialBaseExp = int.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenMaterialBaseExp"));
		weightA = float.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenWeightA"), System.Globalization.CultureInfo.InvariantCulture);
		weightB = float.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenWeightB"), System.Globalization.CultureInfo.InvariantCulture);
		weightC = float.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenWeightC"), System.Globalization.CultureInfo.InvariantCulture);
		mathPow1 = float.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenMathPow1"), System.Globalization.CultureInfo.InvariantCulture);
		mathPow2 = float.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenMathPow2"), System.Globalization.CultureInfo.InvariantCulture);
		
		sevenPriceGold = int.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenCostGold"));
		sevenPriceGarnet = int.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenCostGarnet"));
		sevenPriceMedal = int.Parse(ClientDataManager.Instance.getClientData("CRebirthSevenCostMedal"));

		Cell = NGUITools.AddChild(cachedGameObject, CResource).GetComponent<Cell_CreatureUpgradeMaterial>();
		ResultCell = Cell;
		for(int i=0 ; i<NeedCount ; i++)
		{
			Cell = NGUITools.AddChild(MaterialParent.cachedGameObject, CResource).GetComponent<Cell_CreatureUpgradeMaterial>();
			Cell.cachedTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			// The NGUI delegate is bound by method name, and its first parameter is preset to this
			// cell, so onClickRebirthMaterial receives the cell that was clicked.
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "onClickRebirthMaterial");
			eventDelegate.parameters[0].value = Cell;
			Cell.button.onClick.Add(eventDelegate);
			RebirthCellList.Add(Cell);
		}
		MaterialParent.repositionNow = true;

		UILabel[] Labels = GetComponentsInChildren<UILabel>();
		for(int i=0 ; i<Labels.Length ; i++)
		{
			switch(Labels[i].name)
			{
			case "Label_NeedHero": NeedHeroLabel = Labels[i]; break;
			}
		}

		EventDelegate delegateEvent = new EventDelegate();
		delegateEvent.Set(this, "onClickRebirth");
		RebirthBtn.onClick.Add(delegateEvent);
		TipLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("CreatureUpgradeNeedHero"), NeedCount).ToString();
		bottomTipLabel.text = StringManager.Instance.getString("CreatureUpgradeRebirthTip");

		RebirthPrice = int.Parse(ClientDataManager.Instance.getClientData("CreatureRebirthPrice"));
		RebirthPricePerGarnet = float.Parse(ClientDataManager.Instance.getClientData("CreatureRebirthPricePerGarnet"), System.Globalization.CultureInfo.InvariantCulture);
		// The effect panel is parented to TargetCell so the Spine effect renders over the target.
		// It stays hidden until GaugeAnimationRoutine activates it.
		UpgradeEffectPanel = NGUITools.AddChild<UIPanel>(TargetCell.cachedGameObject);
		GameObject SResource = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureUpgrade_Effect", "UI_CreatureUpgrade_Effect");
		UpgradeEffectSpine = NGUITools.AddChild(UpgradeEffectPanel.cachedGameObject, SResource).GetComponent<SkeletonAnimation>();
		UpgradeEffectSpine.Reset();
		UpgradeEffectSpine.cachedGameObject.SetActive(false);
	}
	protected override void onStart ()
	{
		base.onStart ();
		TargetCell.cachedTransform.localPosition = new Vector3(-166f, 198f, 0f);
		ResultCell.cachedTransform.localPosition = new Vector3(166f, 198f, 0f);
	}	

	private int getRebirthMaterialCount()
	{
		return NeedCount;
	}

	/// <summary>
	/// Shows the material at index in the cell at CellIndex, or empties the cell when index is past
	/// the end of MaterialList.
	/// </summary>
	private void setRebirthMaterialCell(int CellIndex, int index)
	{
		Cell_CreatureUpgradeMaterial Cell = RebirthCellList[CellIndex];
		if(MaterialList.Count > index)
		{
			Cell.UserCreature = MaterialList[index];
		}
		else
		{
			Cell.UserCreature = null;
		}
	}

	/// <summary>
	/// Refills cells from MaterialList in order, so filled cells are always contiguous from index 0
	/// and any removal shifts later materials left. Only as many materials as there are cells are
	/// shown or counted. Requires a non-null _UserCreature. Below rarity 6 it only refreshes the
	/// cells, and the prices set by the UserCreature setter stay.
	/// </summary>
	public void setMaterialList()
	{
		materialTotalExp = 0;
		float totalMaterialMedal = 0f;
		float totalMaterialGarnet = 0f;
		float totalMaterialGold = 0f;

		for(int i=0 ; i<RebirthCellList.Count ; i++)
		{
			if(MaterialList.Count > i)
			{
				Ability creature = MaterialList[i];
				RebirthCellList[i].UserCreature = creature;

				if(_UserCreature.CharRarity >= 6){
					materialTotalExp += calMaterialExp(creature);
					totalMaterialMedal += sevenPriceMedal;
					totalMaterialGarnet += sevenPriceGarnet;
					totalMaterialGold += sevenPriceGold;
				}
			}
			else {
				RebirthCellList[i].UserCreature = null;
			}
		}

		if(_UserCreature.CharRarity >= 6){
			// sprite update
			float resultFill = (float)(alreadyAddExp + materialTotalExp) / (float)sevenNeedExp;
			gaugeBarResult.fillAmount = resultFill;
			gaugePercentLabel.text = CommonNew.StrBuilder.AppendFormat("{0}%", Mathf.Floor((resultFill > 1f ? 1f : resultFill) * 100)).ToString();;

			// price update
			MedalPrice.setPrice(totalMaterialMedal, Item.ENUM_ITEM_BUY_TYPE.MEDAL);
			GarnetPrice.setPrice(totalMaterialGarnet, Item.ENUM_ITEM_BUY_TYPE.GARNET);
			GoldPrice.setPrice(totalMaterialGold, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		}
	}

	/// <summary>
	/// Example: base 100, upgrade 3, beyond 2, limit break 5, pow1 2, A 1.5, B 2, C 0.3 gives 100 +
	/// ceil(13.5)=14 + ceil(8)=8 + ceil(1.5)=2, so 124.
	/// </summary>
	private int calMaterialExp(Ability creature){
		return materialBaseExp + Mathf.CeilToInt(Mathf.Pow(creature.CharUpgrade, mathPow1) * weightA)
							+ Mathf.CeilToInt(Mathf.Pow(creature.CharBeyond, mathPow1) * weightB)
							+ Mathf.CeilToInt(creature.CharLimitBreakLevel * weightC);
	}
	
	/// <summary>
	/// Clicking an empty cell does nothing. Otherwise the creature goes back to the parent's list,
	/// and both this grid and the parent list are redrawn.
	/// </summary>
	private void onClickRebirthMaterial(Cell_CreatureUpgradeMaterial cell)
	{
		if(cell.UserCreature == null)
			return;
		
		MaterialList.Remove(cell.UserCreature);
		UpgradeParent.CreatureList.Add(cell.UserCreature);
		
		setMaterialList();
		UpgradeParent.SetCreatureList(false);
	}

	private void onClickRebirth()
	{
		if(MaterialList.Count == 0)
		{
			Popup_Message.Show().setMessage(StringManager.Instance.getString("CreatureRebirthMaterialNull"));
			return;
		}

		// Materials are never empty past the check above. Below rarity 6 all NeedCount are
		// required, while at 6+ any count of one or more is accepted.
		if(_UserCreature.CharRarity < 6 && MaterialList.Count < NeedCount)
		{
			Popup_Message.Show().setMessage(StringManager.Instance.getString("CreatureRebirthMaterialNull"));
			return;
		}

		// While tutorial 3 runs, the gold and garnet checks are skipped and the request is sent
		// anyway.
		if(!TutorialManager.Instance.IsRunningTutorial(3))
		{
			if(AccountManager.Instance.checkForResource(GoldPrice._type, GoldPrice._price, true) == false
			   || AccountManager.Instance.checkForResource(GarnetPrice._type, GarnetPrice._price, true) == false)
			{
				return;
			}
		}

		Dictionary<string, string> Param = new Dictionary<string, string>();
		// Builds the comma-joined material CharTags, for example "12,15,31", sent as
		// material_tags.
		StringBuilder stateBuilder = CommonNew.StrBuilder;
		for(int i=0 ; i<MaterialList.Count ; i++)
		{
			if(i > 0)
			{
				stateBuilder.Append(",");
			}
			stateBuilder.Append(MaterialList[i].CharTag);
		}

		// The pre-request snapshot lets responseRebirth and FinishEffectEvent compare rarity and
		// rebirth experience before and after.
		_BeforeCreature = UserCreature.Clone() as Ability;
		Param.Add("creature_no", UserCreature.CharTag.ToString());
		Param.Add("material_tags", stateBuilder.ToString());
		
		NetworkManager.Instance.requestApi("game_creature/creature_rebirth.php",
		                                   Param, responseRebirth
		                                   , Popup_Loading.LoadingType.Basic);
	}

	private void responseRebirth(JSONNode data)
	{
		// Only the rarity-6 path plays the fly-in and gauge sequence; all other rarities go
		// straight to the rebirth popup and close the parent.
		if(_BeforeCreature.CharRarity == 6)
		{
			Popup_EventFocus effectPopup = PopupInstance<Popup_EventFocus>.Popup();

			Popup_Prevent.Show();

			// Since filled cells are contiguous from 0, this counts the filled ones and adds them
			// to the focus popup, and detaches and hides the empty rest. ResetMaterialCellList
			// reattaches them later.
			int MaterialCount = 0;
			for(int i=0; i<_RebirthCellList.Count; ++i)
			{
				if(_RebirthCellList[MaterialCount].UserCreature == null)
				{
					_RebirthCellList[i].cachedTransform.parent = null;
					_RebirthCellList[i].cachedGameObject.SetActive(false);
					continue;
				}
				else
				{
					effectPopup.AddObject(_RebirthCellList[MaterialCount].cachedGameObject);
					MaterialCount++;
				}
			}

			effectPopup.AddObject(TargetCell.cachedGameObject);

			Popup_EventFocus.Show();
			UpgradeEffect(MaterialCount);
		}
		else
		{
			Popup_RebirthEffect popup = Popup_RebirthEffect.Show();
			popup.StartEvent(_BeforeCreature, UserCreature);
			UpgradeParent.Remove();
		}
	}

	/// <summary>
	/// Lays out the start positions four per row, centred by StartX and StartY. For example, with
	/// MaterialCount 5 and cellWidth 100, StartX is -50 and StartY is 50, so cell 0 starts at
	/// (50,50) and cell 4 at (50,-50). Every cell flies to just below and left of the target.
	/// </summary>
	private void UpgradeEffect(int MaterialCount)
	{
		float Scale = MaterialParent.cellWidth ; 
		float StartX = (((MaterialCount-1) % 4) - 1) * .5f * Scale;
		float StartY = (((MaterialCount-1) / 4) * .5f * Scale);
		Color bgColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(TargetCell.UserCreature.CharRarity);

		for(int i=0; i<MaterialCount; i++)
		{
			// Only the last cell carries FinishEffectEvent, so the chain depends on at least one
			// material, which onClickRebirth enforces.
			Action endAction = null;
			if(MaterialCount-1 == i)
			{
				endAction = FinishEffectEvent;
			}

			_RebirthCellList[i].UpgradeAnimation(new Vector3(-StartX + (Scale * ((float)i % 4)), StartY -((i / 4) * Scale) , 0f)
			                                     , TargetCell.cachedTransform.localPosition - new Vector3(TargetCell.CreatureBg.width/8, TargetCell.CreatureBg.height/8, 0)
			                                     , i, endAction, bgColor);
		}
	}
		
	private void FinishEffectEvent()
	{
		// ShineUpgrade visible level up
		if(_BeforeCreature.CharRarity < _UserCreature.CharRarity)
		{
			ShineEffect shineEffectPopup = PopupInstance<ShineEffect>.Show();
			shineEffectPopup.SetShineEffect(0f, 2f, onShineUpgradeOver, onShineUpgradeFinish);
		}
		else
		{
			ShineEffect shineEffectPopup = PopupInstance<ShineEffect>.Show();
			shineEffectPopup.SetShineEffect(0f, 1f, onShineGuageOver, onShineGaugeFinish);
		}

		AudioClip clip = Resources.Load("Sound/Intro/giant_summon_7") as AudioClip;
	}
		
	private void onShineUpgradeOver()
	{
		Popup_RebirthEffect popup = Popup_RebirthEffect.Show();
		popup.StartEvent(_BeforeCreature, UserCreature);
		UpgradeParent.Remove();
	}

	/// <summary>
	/// Restores the grid and overlays, then clears the materials. resetSevenStarsUI reloads
	/// alreadyAddExp from the current creature.
	/// </summary>
	private void onShineUpgradeFinish()
	{
		ResetMaterialCellList();
		Popup_EventFocus.Hide();
		UpgradeParent.popupScript.UpdateDepth();
		Popup_Prevent.Hide();

		MaterialList.Clear();
		setMaterialList();
		resetSevenStarsUI();
	}

	private void onShineGuageOver()
	{
		Popup_EventFocus.Hide();
		UpgradeParent.popupScript.UpdateDepth();
		Popup_Prevent.Hide();
	}

	private void onShineGaugeFinish()
	{
		// gauge play animation
		StartCoroutine(GaugeAnimationRoutine());
	}

	#region GaugeUpdateAnimation
	/// <summary>
	/// Animates the bar from the old to the new experience fraction, over 0.5 s times the fraction
	/// gained. For example, need 1000, before 200 and after 600 move it from 0.2 to 0.6 in 0.2 s.
	/// It uses real time, so the time scale does not affect it.
	/// </summary>
	private IEnumerator GaugeAnimationRoutine()
	{
		float UpgradeEffectTime = 0.5f;
		float time = Time.realtimeSinceStartup;
		float ResultTime = UpgradeEffectTime;
		float StartFill = 0f;
		float NeedFill = 1f;
		float ChangeTime = 0f;

		StartFill = (float)_BeforeCreature.CharRebirthSevenExp / (float)sevenNeedExp;
		NeedFill = (float)_UserCreature.CharRebirthSevenExp / (float)sevenNeedExp - StartFill;
		ResultTime = UpgradeEffectTime * NeedFill;

		UpgradeEffectSpine.gameObject.SetActive(true);
		UpgradeEffectSpine.state.SetAnimation(0, "animation", false);

		SoundManager.Instance.playEffect("Sound_Effect_CreatureUpgrade", "act_effect1", true);

		do
		{
			ChangeTime = Time.realtimeSinceStartup - time;
			gaugeBarCurrent.fillAmount = StartFill + NeedFill * ChangeTime / ResultTime;
			yield return null;
		}while(ChangeTime <= ResultTime);

		// Once the animation ends, the panel is rebuilt for the next rebirth from the creature's
		// new stored experience.
		ResetMaterialCellList();
		MaterialList.Clear();
		setMaterialList();
		resetSevenStarsUI();
	}
	#endregion

	/// <summary>
	/// Undoes what the effect sequence changed on each cell (parent, active state, effect, scale
	/// and rotation), then lets the grid lay them out again.
	/// </summary>
	private void ResetMaterialCellList()
	{
		for(int i=0 ; i<_RebirthCellList.Count ; i++)
		{
			_RebirthCellList[i].cachedTransform.parent = MaterialParent.cachedTransform;
			_RebirthCellList[i].cachedGameObject.SetActive(true);
			_RebirthCellList[i].StopEffect();
			_RebirthCellList[i].cachedTransform.localScale = new Vector3(0.6f, 0.6f, 1f);
			_RebirthCellList[i].cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		MaterialParent.Reposition();
	}

	/// <summary>
	/// Layout below rarity 6: the medal price and gauge are hidden, and the garnet and gold prices
	/// are stacked on the left at a width of 184.
	/// </summary>
	private void hideSevenStarsUI(){
		TipLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("CreatureUpgradeNeedHero"), NeedCount).ToString();
		bottomTipLabel.text = StringManager.Instance.getString("CreatureUpgradeRebirthTip");
		Vector3 position = bottomDeco.cachedTransform.localPosition;
		position.y = -76f;
		bottomDeco.cachedTransform.localPosition = position;
		MedalPrice.cachedGameObject.SetActive(false);
		position = GarnetPrice.cachedTransform.localPosition;
		position.x = -108f;
		position.y = -210f;
		GarnetPrice.cachedTransform.localPosition = position;
		GarnetPrice.Widget.width = 184;
		position = GoldPrice.cachedTransform.localPosition;
		position.x = -108f;
		position.y = -262f;
		GoldPrice.cachedTransform.localPosition = position;
		GoldPrice.Widget.width = 184;
		position = MaterialParent.cachedTransform.localPosition;
		position.y = -6f;
		MaterialParent.cachedTransform.localPosition = position;
		gaugeBarBg.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Layout at rarity 6 and above: three prices in one row at a width of 155, with the gauge
	/// shown. It also zeroes prices and sets both bars to the stored experience, so it must run
	/// before setMaterialList adds the material costs.
	/// </summary>
	private void resetSevenStarsUI(){
		alreadyAddExp = UserCreature.CharRebirthSevenExp;

		GoldPrice.setPrice(0, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		GarnetPrice.setPrice(0, Item.ENUM_ITEM_BUY_TYPE.GARNET);
		MedalPrice.setPrice(0, Item.ENUM_ITEM_BUY_TYPE.MEDAL);

		TipLabel.text = StringManager.Instance.getString("CreatureUpgradeNeedHero_SevenStars");
		bottomTipLabel.text = StringManager.Instance.getString("CreatureUpgradeRebirthTip_SevenStars");

		Vector3 position = bottomDeco.cachedTransform.localPosition;
		position.y = -140f;
		bottomDeco.cachedTransform.localPosition = position;
		MedalPrice.cachedGameObject.SetActive(true);
		position = MedalPrice.cachedTransform.localPosition;
		position.x = 163f;
		position.y = -170f;
		MedalPrice.cachedTransform.localPosition = position;
		MedalPrice.Widget.width = 155;
		position = GarnetPrice.cachedTransform.localPosition;
		position.x = -169f;
		position.y = -170f;
		GarnetPrice.cachedTransform.localPosition = position;
		GarnetPrice.Widget.width = 155;
		position = GoldPrice.cachedTransform.localPosition;
		position.x = 0f;
		position.y = -170f;
		GoldPrice.cachedTransform.localPosition = position;
		GoldPrice.Widget.width = 155;
		position = MaterialParent.cachedTransform.localPosition;
		position.y = -39f;
		MaterialParent.cachedTransform.localPosition = position;
		gaugeBarBg.cachedGameObject.SetActive(true);

		// sprite update
		float calResultFill = (float)alreadyAddExp / (float)sevenNeedExp;
		gaugeBarCurrent.fillAmount = calResultFill;
		gaugeBarResult.fillAmount = calResultFill;
		gaugePercentLabel.text = CommonNew.StrBuilder.AppendFormat("{0}%", Mathf.Floor((calResultFill > 1f ? 1f : calResultFill) * 100)).ToString();;
	}
}
