using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 크리쳐의 스킬 / 액션 / 패시브 공통 정보
/// </summary>
public class Skill
{
	public enum ENUM_SKILL_TYPE
	{
		SKILL,
		ACTION,
		PASSIVE,
		PASSIVE_COMBI1,
		PASSIVE_COMBI2,
		PASSIVE_GIANT_MINIMI,
	}
	public ENUM_SKILL_TYPE SkillType;
	public string Name;
	/// <summary>스트링 테이블의 설명 ({key} 는 StatusJson[JsonKey] 의 값으로 바뀐다)</summary>
	public string OriginComment;
	public string Image;
	public string SkillAtlas;
	public string JsonKey;
	public JSONNode StatusJson;
	public int Level;

	/// <summary>이 레어도 이상에서 쓸 수 있다</summary>
	public virtual int EnableRarity
	{
		get { return 0; }
	}

	/// <summary>레어도별 스킬 최대 레벨 (CSkillMaxLevel : 레어도 순 배열)</summary>
	public int MaxSkillLevel(int Rarity)
	{
		JSONNode tJson = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CSkillMaxLevel"));
		if (tJson == null || tJson.Count == 0)
		{
			return 0;
		}
		return tJson[UnityEngine.Mathf.Clamp(Rarity - 1, 0, tJson.Count - 1)].AsInt;
	}

	/// <summary>설명의 {key} 를 json 값(레벨당 증가값 key_info 포함)으로 채운 문장</summary>
	public string Comment
	{
		get
		{
			string tText = OriginComment;
			if (string.IsNullOrEmpty(tText))
			{
				return string.Empty;
			}
			List<StringManager.CommentParse> keyList = SingleInstance<StringManager>.Instance.getParseString(ref tText);
			if (keyList.Count == 0)
			{
				return tText;
			}
			JSONNode tNode = (StatusJson != null && JsonKey != null) ? StatusJson[JsonKey] : null;
			object[] values = new object[keyList.Count];
			for (int i = 0; i < keyList.Count; i++)
			{
				float value = 0f;
				if (tNode != null && tNode[keyList[i].Key] != null)
				{
					value = tNode[keyList[i].Key].AsFloat;
					if (tNode[keyList[i].Key + "_info"] != null)
					{
						value += tNode[keyList[i].Key + "_info"].AsFloat * Level;
					}
				}
				values[i] = value.ToString("0.##");
			}
			return CommonNew.StrBuilder.AppendFormat(tText, values).ToString();
		}
	}

	public Skill Clone()
	{
		return MemberwiseClone() as Skill;
	}
}
