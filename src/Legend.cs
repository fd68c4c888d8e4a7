/*
 * Parses one legend row into a dictionary of named float values and a ready-made display text, and
 * wraps that parsed data in a read-only Legend object. LegendData does all the work at
 * construction: it reads the row, fills LegendDic from the JSON object, then builds LegendComment
 * from the keys it recognises. Legend only forwards to that shared LegendData, so several Legend
 * objects may point at the same parsed row.
 */
using System.Collections.Generic;

public class Legend
{
	public class LegendData
	{
		protected LegendData()
		{
			LegendDic = new Dictionary<string, float>();
		}

		public LegendData(DataRow row) : this()
		{
			// The percent-key set is static and is created by whichever LegendData is built first,
			// then shared by every later row.
			if(LegendPercentKeyList == null)
			{
				LegendPercentKeyList = new Dictionary<string, bool>();
				LegendPercentKeyList.Add("beyond_time_rate", true);
			}

			LegendNo = (int)row["legend_no"];
			LegendLimitCash = (int)row["legend_limit_cash"];
			SimpleJSON.JSONNode legendData = SimpleJSON.JSON.Parse((string)row["legend_data"]);
			// Dictionary.Add throws if the JSON repeats a key. Keys missing from LegendKeyList are
			// still stored here but never shown in LegendComment.
			for( int i = 0; i < legendData.Count; i++ )
			{
				LegendDic.Add(legendData[i].Key, legendData[i].AsFloat);
			}

			System.Text.StringBuilder strBuilder = CommonNew.StrBuilder;
			// Lines follow LegendKeyList order, not JSON order, and keys absent from this row add
			// no line.
			for(int j = 0; j < LegendKeyList.Length; j++)
			{
				if( LegendDic.ContainsKey(LegendKeyList[j]) )
				{
					float value = LegendDic[LegendKeyList[j]];
					if(LegendPercentKeyList.ContainsKey(LegendKeyList[j])){
						// Rates are stored as fractions and shown as percentages, e.g.
						// beyond_time_rate 0.15 is formatted as 15.
						value *= 100;
					}
					strBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getLegendString(LegendKeyList[j]), value);
					strBuilder.AppendLine();
				}
			}
			LegendComment = strBuilder.ToString();
		}

		private static string[] LegendKeyList = new string[]
		{
			"i_cash",			"d_cash",			"d_stamina",		"d_expticket",		"extend_stamina",
			"stamina_time",		"extend_creature",	"extend_equip",		"mystic_refresh",	"mystic_product",
			"extend_skill_point","beyond_time_rate",
			"rumble_free_battle",	"arena_free_battle",	"repeat_battle",	"equip_clear",	"equip_reset"
		};
		private static Dictionary<string, bool> LegendPercentKeyList;

		public int LegendNo;
		public int LegendLimitCash;
		public Dictionary<string, float> LegendDic;
		public string LegendComment;
	};

	private LegendData InfoData;

	protected Legend()
	{
	}
		
	public Legend(LegendData data)
	{
		InfoData = data;
	}

	public int LegendNo
	{
		get
		{
			return InfoData.LegendNo;
		}
	}

	public int LegendLimitCash
	{
		get
		{
			return InfoData.LegendLimitCash;
		}
	}

	public string LegendComment
	{
		get
		{
			return InfoData.LegendComment;
		}
	}

	private Dictionary<string, float> LegendDic
	{
		get
		{
			return InfoData.LegendDic;
		}
	}

	public bool IsKey(string key)
	{
		return LegendDic.ContainsKey(key);
	}

	/// <summary>
	/// Returns 0 for a key this legend lacks, so callers cannot tell a missing key from a stored
	/// zero without IsKey.
	/// </summary>
	public float getValue(string key)
	{
		float ret = 0.0f;
		if(LegendDic.ContainsKey(key))
		{
			ret = LegendDic[key];
		}
		return ret;
	}
}
