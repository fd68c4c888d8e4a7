/*
 * A recipe item that links a recipe, material requirements and a target equipment, all loaded from
 * the combine row chosen by ItemParam when initDB runs. The static CombineList gathers every
 * combine item once and hands out copies. CombineTarget builds the target equipment on first use,
 * and IsMake checks the player's material bag against the requirements.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 장비 제작법 아이템 (INFO_COMBINE) : 레시피 + 재료 → 장비
/// </summary>
public class Combine : Item
{
	public class CombineInfoData
	{
		public int CombineNo;
		public int TargetEquipNo;
		public Item Recipe;
		/// <summary>재료 (ItemAmount : 필요 수)</summary>
		public List<Item> Materials = new List<Item>();
		/// <summary>레시피가 나오는 스테이지</summary>
		public List<Stage> DropStageList = new List<Stage>();
		public CombineInfoData(DataRow row)
		{
			CombineNo = (int)row["combine_no"];
			TargetEquipNo = (int)row["combine_target"];
			Recipe = SingleInstance<GameManager>.Instance.makeItem((int)row["combine_recipe"]);
			// combine_material is a JSON array of [itemNo, amount] pairs; e.g. [[101,3],[102,1]]
			// yields two materials needing 3 and 1. Entries whose item cannot be made are skipped.
			JSONNode material = JSON.Parse((string)row["combine_material"]);
			for (int i = 0; material != null && i < material.Count; i++)
			{
				Item item = SingleInstance<GameManager>.Instance.makeItem(material[i][0].AsInt);
				if (item != null)
				{
					item.ItemAmount = material[i][1].AsInt;
					Materials.Add(item);
				}
			}
		}
	}

	private static List<Combine> _CombineList;
	/// <summary>모든 제작법</summary>
	public static List<Combine> CombineList
	{
		get
		{
			if (_CombineList == null)
			{
				_CombineList = new List<Combine>();
				List<ItemInfoData> list = SingleInstance<ClientDataManager>.Instance.getItemListWithType(ENUM_ITEM_TYPE.COMBINE);
				for (int i = 0; i < list.Count; i++)
				{
					Combine combine = SingleInstance<GameManager>.Instance.makeItem(list[i].ItemNo) as Combine;
					// Combine items whose combine data did not load are left out of the list.
					if (combine != null && combine.CombineInfo != null)
					{
						_CombineList.Add(combine);
					}
				}
			}
			// A new list is returned on each call, so callers can sort or filter it without
			// changing the cached list.
			return new List<Combine>(_CombineList);
		}
	}

	private CombineInfoData CombineInfo;
	private Equip _CombineTarget;

	public Combine() : base()
	{
	}

	/// <summary>
	/// These accessors read CombineInfo directly and rely on initDB having loaded it.
	/// </summary>
	public int CombineNo { get { return CombineInfo.CombineNo; } }
	public Item Recipe { get { return CombineInfo.Recipe; } }
	public List<Item> Materials { get { return CombineInfo.Materials; } }
	public List<Stage> DropStageList { get { return CombineInfo.DropStageList; } }

	/// <summary>만들어지는 장비 (옵션은 범위로 보인다)</summary>
	public Equip CombineTarget
	{
		get
		{
			if (_CombineTarget == null)
			{
				_CombineTarget = new Equip(CombineInfo.TargetEquipNo);
				_CombineTarget.setInfoEquip();
			}
			return _CombineTarget;
		}
	}

	/// <summary>재료를 다 가졌는지 (IsNeedRecipe : 레시피도 가졌는지)</summary>
	public bool IsMake(bool IsNeedRecipe)
	{
		List<Item> bag = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList;
		// When a recipe is required, it must be in the material bag with a positive amount; a
		// combine with no recipe passes this step.
		if (IsNeedRecipe && Recipe != null && !bag.Exists(target => target.ItemNo == Recipe.ItemNo && target.ItemAmount > 0))
		{
			return false;
		}
		for (int i = 0; i < Materials.Count; i++)
		{
			Item need = Materials[i];
			// Only the first bag entry with the material's number is checked; e.g. needing 3 while
			// holding 2 returns false.
			Item have = bag.Find(target => target.ItemNo == need.ItemNo);
			if (have == null || have.ItemAmount < need.ItemAmount)
			{
				return false;
			}
		}
		return true;
	}

	protected override void initDB()
	{
		base.initDB();
		CombineInfo = SingleInstance<ClientDataManager>.Instance.getCombineData(ItemParam);
		// Clearing the cached target makes CombineTarget rebuild it from the newly loaded target
		// number.
		_CombineTarget = null;
	}
}
