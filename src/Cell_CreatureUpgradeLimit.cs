/*
 * Runs the limit-break panel of the creature upgrade popup: up to four material cells feed one
 * target creature, and the panel previews the raised max level and its garnet, gold and medal
 * prices. setUpgradeMaterialList copies MaterialList into the cells and calls
 * UpdateResultCreature, which recounts the level gain with getCreatureUpgrade. The upgrade button
 * checks resources, snapshots the creature and sends the material tags to the server. The response
 * hides empty cells and starts each cell's fly-in animation, and the last cell's finish callback
 * starts a shine effect. After the shine, the cells are reset, MaterialList is cleared and the
 * focus and blocking popups are hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Cell_CreatureUpgradeLimit : Common_Init, UserEventInterface
{
	/// <summary>
	/// Level gains per material and costs per gained level, read from client data in onInit;
	/// MaxBreakLevel bounds how far past Ability.MaxLevel the max level may go.
	/// </summary>
	private int PerUpBigLevel;
	private int PerUpSmallLevel;
	private int PerUpSmalllLevel2;
	private int PerGarnet;
	private int PerGold;
	private int PerMedal;
	private int MaxBreakLevel;

	/// <summary>
	/// Max level the creature would reach with the current materials; set only by
	/// UpdateResultCreature.
	/// </summary>
	private int _WillBreakLevel;
	public int WillBreakLevel
	{
		get
		{
			return _WillBreakLevel;
		}
	}
	public Popup_CreatureUpgrade UpgradeParent;					//업그레이드 팝업의 부모
	public UIGrid UpgradeMaterialGrid;							//재료에 추가되는 그리드

	#region UI
	private Cell_CreatureUpgradeMaterial TargetCell;            //타겟 셀.
	private List<Cell_CreatureUpgradeMaterial> _MaterialCellList;
	public List<Cell_CreatureUpgradeMaterial> MaterialCellList
	{
		get
		{
			return _MaterialCellList;
		}
	}

	private UILabel NowUpgradeLabel;
	private UILabel ResultUpgradeLabel;
	private UILabel MaxUpgradeLabel;
	private UISprite NowUpgradeExp;
	private UISprite CreatureStatusBg;
	public CommonPrice GoldPrice;
	public CommonPrice MedalPrice;
	public CommonPrice GarnetPrice;
	private UIButton UpgradeBtn;
	#endregion

	#region Data
	private List<Ability> _MaterialList;
	public List<Ability> MaterialList
	{
		get
		{
			return _MaterialList;
		}
	}

	private Ability _UserCreature;
	/// <summary>
	/// Assigning runs the setter, which pushes the creature into TargetCell and writes its current
	/// max level to NowUpgradeLabel; UpgradeCallback reassigns it to itself just to repeat that
	/// refresh.
	/// </summary>
	public Ability UserCreature
	{
		get
		{
			return _UserCreature;				
		}
		set
		{
			_UserCreature = value;
			if (UserCreature != null)
			{
				TargetCell.UserCreature = UserCreature;
				NowUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}",UserCreature.CharMaxLevel).ToString();
			}
		}
	}
	/// <summary>
	/// Copy of the creature taken before the server request, passed to the result popup as the
	/// before-state.
	/// </summary>
	private Ability UpgradeCreatureClone
	{
		get;
		set;
	}
	private int UpgradeBonusCreatureExp = 1;				//이벤트로 인해 강화해주는 배율
	private float CreatureUpgradeEventValue = 1.0f;		//일일 강화의 퍼센티지 만큼 경험치를 추가로 받는다.
	/// <summary>
	/// True while fewer materials are chosen than there are cells (four after onInit), so one more
	/// can be placed.
	/// </summary>
	public bool IsEnableMaterialSlot
	{
		get
		{
			return MaterialList.Count < MaterialCellList.Count;
		}
	}
	#endregion

	#region spine Effect
	private SkeletonAnimation UpgradeEffectSpine;
	#endregion

	#region Result Data
	//결과를 보여줄 팝업
	private Popup_CreatureUpgradeLimitResult ResultPopup;
	#endregion

	#region UpgradeValue
	[HideInInspector]
	public int MinUpgrade;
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
	private UIPanel UpgradeEffectPanel;
	#endregion

	protected override void onInit ()
	{
		base.onInit ();
		// int.Parse throws if a key's value is null or not a whole number, so every one of these
		// client-data entries must exist and be numeric.
		PerUpBigLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelUpA"));
		PerUpSmallLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelUpB"));
		PerUpSmalllLevel2 = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelUpC"));
		PerGarnet = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelPerGarnet"));
		PerGold = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelPerGold"));
		PerMedal = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakLevelPerMedal"));
		MaxBreakLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CLimitBreakMaxLevel"));

		_MaterialList = new List<Ability>();
		_MaterialCellList = new List<Cell_CreatureUpgradeMaterial>();
		GameObject MaterialCells = Resources.Load ("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		// Four material slots are created here; IsEnableMaterialSlot and the layout in
		// UpgradeEffect both depend on this count.
		for (int i = 0; i < 4; i++) {
			//각셀들은 localScale을 줄여서 셀펑션을 하는게 현상이 줄어든다.
			Cell_CreatureUpgradeMaterial cell = NGUITools.AddChild(UpgradeMaterialGrid.cachedGameObject,MaterialCells).GetComponent<Cell_CreatureUpgradeMaterial>();
			cell.cachedTransform.localScale = new Vector3(0.8f,0.8f,0.8f);
			MaterialCellList.Add(cell);
		}

		UpgradeMaterialGrid.Reposition();
		// Labels and sprites are found by GameObject name, so renaming them in the prefab leaves
		// these fields null.
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		for (int i = 0; i < labels.Length; i++) {
			switch(labels[i].name)
			{
			case "Label_NowUpgrade" : NowUpgradeLabel = labels[i]; break;
			case "Label_ResultUpgrade" : ResultUpgradeLabel = labels[i]; break;
			case "Label_MaxUpgrade" : MaxUpgradeLabel = labels[i]; break;
			}
		}
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sprites.Length; i++) {
			switch(sprites[i].name)
			{
			case "ExpBar" : 
				NowUpgradeExp = sprites[i]; 
				break;
			case "ExpBar2":
				break;
			case "Btn_Upgrade":
				UpgradeBtn = sprites[i].GetComponent<UIButton>();
				EventDelegate OnClickUpgrade = new EventDelegate(onClickUpgrade);
				UpgradeBtn.onClick.Add(OnClickUpgrade);
				break;
			}
		}
		//중앙에 붙을 컨테이너
		GameObject targetCell = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		TargetCell = NGUITools.AddChild(cachedGameObject,targetCell).GetComponent<Cell_CreatureUpgradeMaterial>();
		TargetCell.cachedTransform.localPosition = new Vector3(-166,192,0);
		//새로운 패널을 붙여서 루트의 자리바꿈을 방지한다. 
		UpgradeEffectPanel = NGUITools.AddChild<UIPanel>(TargetCell.cachedGameObject);
		GameObject effect = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureUpgrade_Effect","UI_CreatureUpgrade_Effect",true,false);
		UpgradeEffectSpine = NGUITools.AddChild(UpgradeEffectPanel.gameObject,effect).GetComponent<SkeletonAnimation>();
		UpgradeEffectSpine.Reset();
		UpgradeEffectSpine.gameObject.SetActive(false);
	}

	protected override void onStart ()
	{
		base.onStart ();
		//마티리얼 셀들에게 터치 이벤트 부착
		for (int i = 0; i < MaterialCellList.Count; i++) {
			// The handler is bound by method name with the cell as its argument, so renaming
			// onClickUpgradeMaterial breaks the material taps without a compile error.
			EventDelegate del = new EventDelegate();
			del.Set(this,"onClickUpgradeMaterial");
			del.parameters[0].value = MaterialCellList[i];
			MaterialCellList[i].button.onClick.Add(del);
		}
	}

	protected override void onUse ()
	{
		base.onUse ();
		// While in use, the panel listens for the daily upgrade event and gets CallEvent when it
		// changes.
		MonoSingleInstance<UserEventManager>.Instance.AddEventObj ("CREATURE_UPGRADE_DAY", this);
	}

	protected override void onNotUse ()
	{
		base.onNotUse ();
		UserEventManager.RemoveEventObj ("CREATURE_UPGRADE_DAY", this);
	}

	/// <summary>
	/// On true, stores the event's "value" field; on false, restores 1. The preview is recomputed
	/// only once a creature is set, since UpdateResultCreature dereferences UserCreature.
	/// </summary>
	public void CallEvent(bool data)
	{
		if (data)
		{
			UserEvent CreatureUpgradeEvent = new UserEvent(SingleInstance<ClientDataManager>.Instance.getEventData("CREATURE_UPGRADE_DAY"));	
			CreatureUpgradeEventValue = CreatureUpgradeEvent.EventData ["value"].AsFloat;
		}
		else
		{
			CreatureUpgradeEventValue = 1.0f;
		}
		if(UserCreature != null)
		{
			UpdateResultCreature();
		}
	}
	#region UpgradeValue Function
	/// <summary>
	/// 갱신된 리스트를 불러온다.
	/// 이걸로 그리드에 Cell을 넣어주기만 하면된다.
	/// </summary>
	public void setUpgradeMaterialList()
	{
		// Cell i shows material i; cells past the end of MaterialList are emptied.
		for(int i=0;i<MaterialCellList.Count;i++)
		{
			if(MaterialList.Count > i)
			{
				MaterialCellList[i].UserCreature = MaterialList[i];
			}
			else
			{
				MaterialCellList[i].UserCreature = null;
			}
		}
		UpdateResultCreature();
	}

	/// <summary>
	/// Adds PerUpBigLevel for each material with the same CharNo as the target, otherwise
	/// PerUpSmallLevel or PerUpSmalllLevel2 for LIMIT_BREAK materials, chosen by the target's
	/// EnableDup. Other materials add nothing. For example, two same-kind materials at 3 each give
	/// 6, but if the target is within 4 levels of MaxBreakLevel + Ability.MaxLevel the result is
	/// capped at 4. An empty list gives 0.
	/// </summary>
	private int getCreatureUpgrade()
	{
		int UpgradeValue = 0;
		for (int i = 0; i < MaterialList.Count; i++) {
			//같은 종류의 재료라면 더 강화를 해준다.
			if(MaterialList[i].mInfo.CharNo == UserCreature.mInfo.CharNo)
			{
				UpgradeValue+=PerUpBigLevel;
			}
			//한정강화의 경우는 다르다.
			else if(MaterialList[i].mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK)
			{
				if(_UserCreature.mInfo.EnableDup == 1)
					UpgradeValue += PerUpSmallLevel;
				else
					UpgradeValue += PerUpSmalllLevel2;
			}
		}
		UpgradeValue = Mathf.Min(UpgradeValue , MaxBreakLevel + Ability.MaxLevel - UserCreature.CharMaxLevel);
		return UpgradeValue;
	}

	/// <summary>
	/// 강화시 필요하는 경험치
	/// </summary>
	/// <param name="Rarity">Rarity.</param>
	public float getDefaultValue(int Rarity)
	{
		// Base experience scaled once per rarity step above 1: rarity 3 gives UpgradeExpValue ×
		// UpgradeNeedExpPerRarity².
		float Defalut = UpgradeExpValue;
		for (int i = 1; i < Rarity; i++) {
			Defalut *= UpgradeNeedExpPerRarity ;
		}
		return Defalut;
	}
	/// <summary>
	/// 용사의 경험치를 구한다.
	/// </summary>
	/// <returns>The creature exp.</returns>
	/// <param name="material">Material.</param>
	private int getCreatureExp(Ability material)
	{
		float Defalut = getDefaultValue(material.CharRarity);
		// Base value plus level, upgrade and beyond bonuses; e.g. level 10, upgrade 2, beyond 0
		// gives D + D·9·UpgradeExpPerLevel + D·2·UpgradeExpPerUpgrade, floored.
		int CreatureExp = Mathf.FloorToInt (Defalut + Defalut * (material.mLevel.NowLevel-1) * UpgradeExpPerLevel + Defalut * material.CharUpgrade * UpgradeExpPerUpgrade + Defalut * material.CharBeyond * UpgradeExpPerBeyond);
				
		if(material.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS)
			return CreatureExp * UpgradeBonusCreatureExp;
			
		return CreatureExp;
	}
	/// <summary>
	/// 강화 강화수치에 맞는 최대 경험치를 받아오기 (강화수치에 따라 필요경험치가 다르다.)
	/// </summary>
	/// <returns>The creature need exp.</returns>
	/// <param name="target">Target.</param>
	private int getCreatureNeedExp(Ability target,int Upgrade)
	{
		float Defalut = getDefaultValue(target.CharRarity);
		// Applies D = D·A + B once per upgrade step, so Upgrade 2 gives (D·A + B)·A + B; Upgrade 0
		// gives the rarity base.
		for (int i =0; i<Upgrade; i++) {
			Defalut = Defalut * UpgradeNeedExpPerA + UpgradeNeedExpPerB;
		}
		return Mathf.FloorToInt(Defalut);
	}
	#endregion

	#region UI Function

	/// <summary>
	/// Requires UserCreature to be set. Prices are the level gain times each per-level rate, so
	/// with no materials all three prices are 0 and the result label equals the current level.
	/// Returns the same value stored in WillBreakLevel.
	/// </summary>
	public int UpdateResultCreature()
	{
		int Upgrade = getCreatureUpgrade();
		_WillBreakLevel = Upgrade + UserCreature.CharMaxLevel;
		ResultUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}",Upgrade + UserCreature.CharMaxLevel).ToString();
		//가격 갱신
		GarnetPrice.setPrice (Upgrade * PerGarnet,Item.ENUM_ITEM_BUY_TYPE.GARNET);
		GoldPrice.setPrice (Upgrade * PerGold, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		MedalPrice.setPrice (Upgrade * PerMedal, Item.ENUM_ITEM_BUY_TYPE.MEDAL);

		return Upgrade + UserCreature.CharMaxLevel;
	}

	private void onClickUpgradeMaterial(Cell_CreatureUpgradeMaterial cell)
	{
		// Tapping an empty cell does nothing; otherwise the material goes back to the parent
		// popup's creature list and both views refresh.
		if(cell.UserCreature == null)
			return;
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Common", "effect_slot_out", false, 1f);
		MaterialList.Remove (cell.UserCreature);
		UpgradeParent.CreatureList.Add (cell.UserCreature);
		setUpgradeMaterialList ();
		UpgradeParent.SetCreatureList (false);
	}
	#endregion
	#region Network Function
	private void onClickUpgrade()
	{
		// Stops at the first failed check, in the order materials, garnet, gold, medal.
		if (MaterialList.Count == 0) {
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("CreatureUpgradeMaterialNull"));
			return;
		}
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource (GarnetPrice._type, GarnetPrice._price, true))
			return;
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource (GoldPrice._type, GoldPrice._price, true))
			return;
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource (MedalPrice._type, MedalPrice._price, true))
			return;
		//클라이언트에서 강화될 수치를 보여줌.
		UpgradeCreatureClone = UserCreature.Clone() as Ability;
		UpgradeCreatureClone.updateStatus ();
		BeforeUpgrade = UserCreature.CharUpgrade;
		//강화 이전의 상태를 정확하게 표현하기위해서는 별도로 수치를 판단해야한다 (20 강화에 19.9 % 상태가 19% 가된후 강화하는것을 다시보면 99.9%가되므로 수치가 많이작아짐)
		//#은 해당 수치까지의 강화안을 나타내는 데이터이므로 -1은 필요가없지만 한번 강화에 99.9가 식이 될수없기때문에 100퍼센트에서 다시 시작해줘야한다.
		BeforeUpgradeRate = (UserCreature.CharUpgradeExp) / (float)getCreatureNeedExp (UserCreature,UserCreature.CharUpgrade);
		Dictionary<string, string> Query = new Dictionary<string, string> ();
		StringBuilder strBuilder = CommonNew.StrBuilder;
		// Joins material tags with commas, e.g. tags 11 and 12 give "11,12".
		for (int i = 0; i < MaterialList.Count; i++) {
			if(i>0)
			{
				strBuilder.Append(",");
			}
			strBuilder.Append(MaterialList[i].CharTag);
		}
		Query.Add ("creature_no", UserCreature.CharTag.ToString ());
		Query.Add ("material_tags", strBuilder.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi ("game_creature/creature_limit_break.php",
		                                                    Query, responseUpgrade,Popup_Loading.LoadingType.Basic,WWWEx.ENUM_PROGRESS_TYPE.API,true,true);
	}

	/// <summary>
	/// 서버에 강화요청하는 API
	/// </summary>
	
	private void responseUpgrade(SimpleJSON.JSONNode data)
	{
		#region 강화 이펙트 시작 전
		//여기가 이펙트 시작하기전 클로즈업될 팝업이다. 다 감춰주자.
		Popup_EventFocus Focus = PopupInstance<Popup_EventFocus>.Popup ();
		// The blocking popup stays up until UpgradeCallback hides it at the end of the effect.
		PopupInstance<Popup_Prevent>.Show ();
		// Index counts the cells handed to the focus popup and becomes the number of cells
		// animated.
		int Index = 0;
		for (int i = 0; i < MaterialCellList.Count; i++) {
			if(MaterialCellList[Index].UserCreature == null)
			{
				MaterialCellList[i].cachedTransform.parent =null;
				MaterialCellList[i].cachedGameObject.SetActive(false);
				//필요없는 쉘들은 치워버린다.
			}
			else
			{
				//비워진셀은 아니므로 선택한 재료에 추가해준다.
				Focus.AddObject(MaterialCellList[Index].cachedGameObject,null,false);
				Index ++;
			}
		}
		Focus.AddObject (TargetCell.cachedGameObject,null,false);
		PopupInstance<Popup_EventFocus>.Show ();
		UpgradeEffect (Index);
		#endregion
	}

	#endregion

	#region Upgrade Effect Function

	void UpgradeEffect(int MaterialCount)
	{
		float CellOfWidth = UpgradeMaterialGrid.cellWidth;		//셀간의 간격
		// Lays out up to four per row; for 3 materials Line is 0.5 cell widths, so x goes −0.5,
		// 0.5, 1.5 widths. Row stays 0 up to four materials because the division is integer.
		float Line = ((MaterialCount - 1) % 4 - 1) / 2.0f * CellOfWidth;
		float Row = (MaterialCount - 1) / 4 * CellOfWidth / 2.0f;
		//이펙트 재생 시작
		Color BoomColor = SingleInstance<GameManager>.Instance.getRarityLabelColor (TargetCell.UserCreature.CharRarity);
		for (int i = 0; i < MaterialCount;i++ ) {
			System.Action FinishCallback = null;
			// Only the last cell gets FinishEffectEvent, so the shine starts once, after that cell
			// lands.
			if(MaterialCount -1 == i)
				FinishCallback = FinishEffectEvent;
			//각 재료의 이펙트를 재생
			MaterialCellList[i].UpgradeAnimation(new Vector3(-Line + CellOfWidth * (i%4),Row - i/4 * CellOfWidth,0)
			                                     ,TargetCell.cachedTransform.localPosition-new Vector3(TargetCell.CreatureBg.width/8,TargetCell.CreatureBg.height/8,0)
			                                     ,i,FinishCallback,BoomColor);
		}
		// The result popup is filled with after- and before-state now but kept inactive until
		// onShineUpgradeOver shows it.
		ResultPopup = PopupInstance<Popup_CreatureUpgradeLimitResult>.Show ();
		ResultPopup.UserCreature = UserCreature;
		ResultPopup.BeforeUserCreature = UpgradeCreatureClone;
		ResultPopup.cachedGameObject.SetActive (false);
		ResultPopup.setResultLevel(UserCreature.CharMaxLevel);
	}

	void FinishEffectEvent()
	{
		// With a result popup the shine reveals it; without one the shine leads into the gauge
		// animation.
		if (ResultPopup != null) {
			PopupInstance<ShineEffect>.Show().SetShineEffect(0,2,onShineUpgradeOver,onShineUpgradeFinish);
		} else {
			//		여기서 팝업을 보여주어서는 안되고 게이지가 차고 난 이후에 팝업을 보여주어야한다.
			PopupInstance<ShineEffect>.Show().SetShineEffect(0,1,onShineGuageOver,onShineGaugeFinish);
		}
		AudioClip sound = Resources.Load ("Sound/Intro/giant_summon_7") as AudioClip;
	}

	void onShineUpgradeOver()
	{
		//보여준다.
		ResultPopup.cachedGameObject.SetActive (true);
		ResultPopup.StartAni ();
	}

	/// <summary>
	/// Runs after the shine: restores the cells, clears materials and closes the blocking popups,
	/// then hides the result popup's UI.
	/// </summary>
	void onShineUpgradeFinish()
	{
		ResetMaterialCellList ();
		UpgradeCallback ();
		ResultPopup.setHideUI();
	}

	void onShineGuageOver()
	{
		ResetMaterialCellList ();
		UpgradeCallback ();
		// The gauge is set back to its pre-upgrade fill before onShineGaugeFinish animates it.
		NowUpgradeExp.fillAmount = BeforeUpgradeRate;
	}
	void onShineGaugeFinish()
	{
		StartCoroutine (GaugeAnimationRoutine ());
	}

	private static float UpgradeEffectTime = 0.5f;
	IEnumerator GaugeAnimationRoutine()
	{
		//게이지 퍼센티지
		float time = Time.realtimeSinceStartup;
		float ResultTime = UpgradeEffectTime;
		float StartFill = 0; // 시작되는 강화지점
		float NeedFill = 1; // 몇퍼센티지가 올라갈 퍼센티지인가
		StartFill = BeforeUpgradeRate;
		// NeedFill is the gain in fill; duration scales with it, e.g. 0.2 to 0.6 gives 0.4 and 0.2
		// seconds.
		NeedFill = (float)(UserCreature.CharUpgradeExp) / getCreatureNeedExp (UserCreature, UserCreature.CharUpgrade)-StartFill;
		ResultTime = UpgradeEffectTime * (NeedFill);
		float ChangeTime = 0;
		UpgradeEffectSpine.gameObject.SetActive (true);
		UpgradeEffectSpine.state.SetAnimation (0, "animation", false);
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_CreatureUpgrade", "act_effect1", true);
		do{
			ChangeTime = Time.realtimeSinceStartup - time;
			// Min(1, …) keeps the fill from passing its target on the last frame.
			NowUpgradeExp.fillAmount = StartFill + NeedFill* (Mathf.Min (1, ChangeTime / ResultTime));
			yield return null;
		}while(ChangeTime <= ResultTime );
	}

	//강화된 리스트들을 초기화 하는 함수
	void ResetMaterialCellList()
	{
		// Undoes the effect: cells detached in responseUpgrade are reparented and shown, and the
		// zero scale and spin from the animation are reset to 0.8 and upright.
		for (int j = 0; j < MaterialCellList.Count; j++) {
			MaterialCellList[j].cachedTransform.parent = UpgradeMaterialGrid.cachedTransform;
			MaterialCellList[j].cachedGameObject.SetActive(true);
			MaterialCellList[j].StopEffect();
			MaterialCellList[j].cachedTransform.localScale = new Vector3(0.8f,0.8f,1);
			MaterialCellList[j].cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
		}

		UpgradeMaterialGrid.Reposition ();
	}
	void UpgradeCallback(){
		UserCreature = UserCreature;
		// Clearing before setUpgradeMaterialList empties every cell and zeroes the prices.
		MaterialList.Clear ();
		setUpgradeMaterialList ();
		PopupInstance<Popup_EventFocus>.Hide();
		UpgradeParent.popupScript.UpdateDepth ();
		PopupInstance<Popup_Prevent>.Hide ();
	}
	#endregion
}
