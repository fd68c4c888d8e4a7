using UnityEngine;

/// <summary>
/// 투사체가 크리처 대신 행동할 때의 정보 (어느 크리처의 어떤 행동 이벤트인지)
/// ThrowObject 가 초기화/파기할 때 비운다
/// </summary>
public class ThrowCreatureBasic : Common_Cached
{
	private CreatureBasic ownerCreature;
	private string eventActionKey = string.Empty;

	public CreatureBasic OwnerCreature
	{
		get { return ownerCreature; }
	}

	public string EventActionKey
	{
		get { return eventActionKey; }
	}

	public void SetThrowEventAction(CreatureBasic creature, string actionKey)
	{
		ownerCreature = creature;
		eventActionKey = actionKey;
	}

	public void CommonValueInit()
	{
		ownerCreature = null;
		eventActionKey = string.Empty;
	}

	public void DestroyInit()
	{
		CommonValueInit();
	}
}
