/*
 * Holds all text in one dictionary, loaded on first access from the default table and then
 * overlaid with rows for the current GameLanguage. getString falls back to the key itself. The
 * typed helpers build a "Type_key" key and fall back to an empty string. getParseString rewrites
 * named {placeholders} into numbered ones for later formatting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 문구 관리. 기획 데이터 INFO_STRING(string_key, string_value)에서 읽는다.
/// 종류별 문구는 키 앞에 종류 이름을 붙인다 (CreatureName_1001, ItemName_xxx, Quest_xxx ...)
/// INFO_STRING holds the default language's texts; INFO_STRING_LANG(string_lang, string_key, string_value) the other languages'.
/// </summary>
public class StringManager : SingleInstance<StringManager>
{
	public enum ENUM_TEXT_COLOR
	{
		WHITE,
		RED,
		GREEN,
		YELLOW,
	}

	/// <summary>
	/// 문구 안의 {키} 파라미터
	/// </summary>
	public class CommentParse
	{
		public string Key;
		public CommentParse(string key)
		{
			Key = key;
		}
	}

	/// <summary>
	/// Null until first read through Strings; calling InitResourceBundle again replaces the whole
	/// dictionary, picking up the current GameLanguage.
	/// </summary>
	private Dictionary<string, string> StringDic;

	private Dictionary<string, string> Strings
	{
		get
		{
			if (StringDic == null)
				InitResourceBundle();
			return StringDic;
		}
	}

	/// <summary>
	/// 문구를 (다시) 읽는다
	/// </summary>
	public void InitResourceBundle()
	{
		StringDic = new Dictionary<string, string>();
		DataTable table = SingleInstance<DBManager>.Instance.ExecuteQuery("select string_key, string_value from INFO_STRING");
		for (int i = 0; i < table.Rows.Count; i++)
		{
			string key = (string)table.Rows[i]["string_key"];
			// Rows with a null key are skipped and a null value is stored as an empty string; a
			// repeated key keeps the last row read.
			if (key != null)
				StringDic[key] = (string)table.Rows[i]["string_value"] ?? string.Empty;
		}

		// the chosen language's texts over them; a key it lacks keeps the default language's text
		string lang = SingleInstance<GameManager>.Instance.GameLanguage ?? string.Empty;
		// Single quotes in the language name are doubled, as SQL string literals require; a null
		// language becomes an empty string.
		table = SingleInstance<DBManager>.Instance.ExecuteQuery("select string_key, string_value from INFO_STRING_LANG where string_lang = '" + lang.Replace("'", "''") + "'");
		for (int i = 0; i < table.Rows.Count; i++)
		{
			string key = (string)table.Rows[i]["string_key"];
			if (key != null)
				StringDic[key] = (string)table.Rows[i]["string_value"] ?? string.Empty;
		}
	}

	public bool IsExistKey(string key)
	{
		return key != null && Strings.ContainsKey(key);
	}

	/// <summary>
	/// 키의 문구. 없으면 키를 그대로 돌려준다
	/// </summary>
	public string getString(string key)
	{
		string value;
		// A missing key returns the key itself, so untranslated text shows as its raw key; a null
		// key returns null.
		if (key != null && Strings.TryGetValue(key, out value))
			return value;
		return key;
	}

	// 종류별 문구. 없으면 빈 문자열
	private string getTypeString(string type, string key)
	{
		string value;
		// Type "ItemName" and key "5" look up "ItemName_5".
		if (Strings.TryGetValue(type + "_" + key, out value))
			return value;
		return string.Empty;
	}

	/// <summary>
	/// 문구의 {키}를 {0}, {1} ... 로 바꾸고, 키 목록을 순서대로 돌려준다
	/// </summary>
	public List<CommentParse> getParseString(ref string text)
	{
		List<CommentParse> list = new List<CommentParse>();
		if (string.IsNullOrEmpty(text))
			return list;

		StringBuilder builder = new StringBuilder();
		int index = 0;
		// For "Get {gold} and {exp}", the text becomes "Get {0} and {1}" and the list holds gold
		// then exp, so each list position matches its format index.
		while (index < text.Length)
		{
			int start = text.IndexOf('{', index);
			int end = start < 0 ? -1 : text.IndexOf('}', start + 1);
			// An opening brace with no closing brace after it ends the scan and copies the rest
			// unchanged, so "a {b" stays as is with an empty list.
			if (start < 0 || end < 0)
			{
				builder.Append(text, index, text.Length - index);
				break;
			}
			builder.Append(text, index, start - index);
			builder.Append('{').Append(list.Count).Append('}');
			// The key is everything between the braces, so "{}" gives an empty key and "{a{b}"
			// gives "a{b".
			list.Add(new CommentParse(text.Substring(start + 1, end - start - 1)));
			index = end + 1;
		}
		text = builder.ToString();
		return list;
	}

	public Color getStringColor(ENUM_TEXT_COLOR type)
	{
		switch (type)
		{
			// These constructors take RGB only, so each color has full alpha; WHITE and any other
			// value get Color.white.
			case ENUM_TEXT_COLOR.RED: return new Color(1f, 0.2f, 0.2f);
			case ENUM_TEXT_COLOR.GREEN: return new Color(0.57254905f, 0.84313726f, 0.09411765f);
			case ENUM_TEXT_COLOR.YELLOW: return new Color(1f, 0.8745098f, 0.2f);
			default: return Color.white;
		}
	}

	public string getItemString(string key) { return getTypeString("ItemName", key); }
	public string getItemShortString(string key) { return getTypeString("ItemShortName", key); }
	public string getQuestString(string key) { return getTypeString("Quest", key); }
	public string getLegendString(string key) { return getTypeString("Legend", key); }
	public string getPrologueString(string key) { return getTypeString("Prologue", key); }
	public string getGuildRegionString(string key) { return getTypeString("GuildRegion", key); }
	public bool IsExistKeyRegion(string key) { return IsExistKey("GuildRegion_" + key); }

	public string getCreatureNameString(string no) { return getTypeString("CreatureName", no); }
	public string getCreatureTitleString(string no) { return getTypeString("CreatureTitle", no); }
	public string getCreatureVoiceActorString(string no) { return getTypeString("CreatureVoiceActor", no); }
	public string getCreatureCommentString(string no) { return getTypeString("CreatureComment", no); }
	public string getCreatureStoryString(string no) { return getTypeString("CreatureStory", no); }
	public string getCreatureSkillNameString(string no) { return getTypeString("CreatureSkillName", no); }
	public string getCreatureSkillCommentString(string no) { return getTypeString("CreatureSkillComment", no); }
	public string getCreatureSkillHeadLineString(string no) { return getTypeString("CreatureSkillHeadLine", no); }
	public string getCreatureActionNameString(string no) { return getTypeString("CreatureActionName", no); }
	public string getCreatureActionCommentString(string no) { return getTypeString("CreatureActionComment", no); }
	public string getCreatureActionHeadLineString(string no) { return getTypeString("CreatureActionHeadLine", no); }
	public string getCreaturePassiveNameString(string no) { return getTypeString("CreaturePassiveName", no); }
	public string getCreaturePassiveCommentString(string no) { return getTypeString("CreaturePassiveComment", no); }
	public string getCreatureCombiNameString(string no) { return getTypeString("CreatureCombiName", no); }
	public string getCreatureCombiCommentString(string no) { return getTypeString("CreatureCombiComment", no); }
}
