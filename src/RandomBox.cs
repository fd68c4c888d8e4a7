/*
 * Treats an item as a box of possible rewards. The box data is JSON that becomes two parallel
 * lists: reward items, and [min, max] count pairs. initDB looks up the parsed data for ItemParam.
 * After that, Count, getReward and getRewardCount read the two lists by the same index, and they
 * return 0 or null until the data is set.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Linq;

public class RandomBox : Item
{
	public RandomBox ()
	{
	}

	public class RandomBoxData
	{
		protected RandomBoxData()
		{
			_RandomItemList = new List<Item>();
			_RandomCountList = new List<int[]>();
		}

		public RandomBoxData(DataRow row) : this()
		{
			// Each top-level entry is [ids, min, max]. An id is a single item number or a
			// two-element [low, high] range, resolved through INFO_ITEM. For example,
			// [[[100,105],7],1,3] gives each INFO_ITEM row from 100 to 105 plus item 7, each with
			// count 1 to 3.
			JSONNode jsonData = JSON.Parse((string)row["box_data"]);

			for(int i = 0; i < jsonData.Count; i++)
			{
				JSONNode targetList = jsonData[i];
				JSONNode idNode = targetList[0];
				int countSt = targetList[1].AsInt;
				int countEd = targetList[2].AsInt;

				List<Item> items = new List<Item>();
				for(int j = 0; j < idNode.Count; j++)
				{
					if(idNode[j].AsArray != null)
					{
						// Id arrays of any other length are skipped with no error.
						if(idNode[j].Count == 2)
						{
							DataTable dataTable = SingleInstance<DBManager>.Instance.ExecuteQuery(
								CommonNew.StrBuilder.AppendFormat("select item_no from INFO_ITEM where item_no >= {0} and item_no <= {1}", idNode[j][0].AsInt, idNode[j][1].AsInt).ToString());

							for (int k = 0; k < dataTable.Rows.Count; k++)
							{
								DataRow inRow = dataTable.Rows[k];
								int itemNo = (int)inRow["item_no"];
								items.Add(SingleInstance<GameManager>.Instance.makeItem(itemNo));
							}
						}
					}
					else
					{
						items.Add(SingleInstance<GameManager>.Instance.makeItem(idNode[j].AsInt));
					}
				}

				// Null items from makeItem are dropped along with their count pair, so both lists
				// stay aligned by index.
				foreach(Item item in items)
				if(item != null)
				{
					_RandomItemList.Add(item);
					_RandomCountList.Add(new int[2]);
					_RandomCountList[_RandomCountList.Count-1][0] = countSt;
					_RandomCountList[_RandomCountList.Count-1][1] = countEd;
				}
			}
		}

		private List<Item> _RandomItemList;
		public List<Item> RandomItemList
		{
			get
			{
				return _RandomItemList;
			}
		}

		private List<int[]>	_RandomCountList;
		public List<int[]> RandomCountList
		{
			get
			{
				return _RandomCountList;
			}
		}
	}

	private RandomBoxData InfoData;

	public int Count
	{
		get
		{
			if(InfoData != null)
			{
				return InfoData.RandomItemList.Count;
			}
			return 0;
		}
	}

	public Item getReward(int Index)
	{
		if(InfoData != null)
		{
			// Index is not range-checked here, so an index outside the list throws.
			return InfoData.RandomItemList[Index];
		}
		return null;
	}

	public int[] getRewardCount(int Index)
	{
		if(InfoData != null)
		{
			return InfoData.RandomCountList[Index];
		}
		return null;
	}

	protected override void initDB()
	{
		base.initDB();
		InfoData = SingleInstance<ClientDataManager>.Instance.getRandomBoxData(ItemParam);
	}
}
