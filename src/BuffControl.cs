using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 크리처에 걸린 부가효과(버프/디버프) 목록. 지속시간이 지나면 지운다
/// 스턴/얼음 중에는 크리처가 행동하지 못한다
/// </summary>
public class BuffControl : Common_Cached
{
	public CreatureBasic targetCreature { get; set; }
	private List<EtcOption> etcOptionList = new List<EtcOption>();

	public bool IsStun
	{
		get { return IsExist(EtcOption.ENUM_ETC_TYPE.DEBUFF_STUN); }
	}

	public bool IsFreez
	{
		get { return IsExist(EtcOption.ENUM_ETC_TYPE.DEBUFF_FREEZ); }
	}

	/// <summary>
	/// 효과를 더한다. 중복 태그가 같은 효과, 또는 같은 종류의 지속 효과는 새것으로 바꾼다
	/// </summary>
	public void AddEtcOption(EtcOption option)
	{
		for (int i = etcOptionList.Count - 1; i >= 0; i--)
		{
			EtcOption have = etcOptionList[i];
			if ((option.OptionDuplicateTag != 0 && have.OptionDuplicateTag == option.OptionDuplicateTag) || have.etcType == option.etcType)
				etcOptionList.RemoveAt(i);
		}
		option.remainTime = option.etcDuration;
		etcOptionList.Add(option);
		if (option.etcDuration > 0f && cachedGameObject.activeInHierarchy)
		{
			StopCoroutine("EtcOptionTimeRator");
			StartCoroutine("EtcOptionTimeRator");
		}
	}

	public bool IsExist(EtcOption.ENUM_ETC_TYPE type)
	{
		return etcOptionList.Exists(target => target.etcType == type);
	}

	public void RemoveEtcOption(EtcOption.ENUM_ETC_TYPE type)
	{
		etcOptionList.RemoveAll(target => target.etcType == type);
		if (type == EtcOption.ENUM_ETC_TYPE.DEBUFF_PROVOKE && targetCreature != null)
			targetCreature.provokeCreature = null;
	}

	/// <summary>
	/// 효과를 모두 지운다. isForce 가 아니면 패시브로 건 효과는 남긴다
	/// </summary>
	public void setEtcOptionAllClear(bool isForce)
	{
		if (isForce)
			etcOptionList.Clear();
		else
			etcOptionList.RemoveAll(target => !target.isPassive);
		if (!IsExist(EtcOption.ENUM_ETC_TYPE.DEBUFF_PROVOKE) && targetCreature != null)
			targetCreature.provokeCreature = null;
	}

	IEnumerator EtcOptionTimeRator()
	{
		while (etcOptionList.Count > 0)
		{
			float delta = Time.deltaTime;
			for (int i = etcOptionList.Count - 1; i >= 0; i--)
			{
				EtcOption option = etcOptionList[i];
				if (option.etcDuration <= 0f)
					continue;
				option.remainTime -= delta;
				if (option.remainTime <= 0f)
					RemoveEtcOption(option.etcType);
			}
			yield return null;
		}
	}
}
