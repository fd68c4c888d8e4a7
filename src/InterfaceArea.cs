using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 팀 하나의 인터페이스 묶음 (크리처 인터페이스 3칸).
/// 대마수 배틀에서는 세 팀이 있고, 대기 중인 팀을 누르면 그 팀으로 교체한다
/// </summary>
public class InterfaceArea : Common_Cached
{
	public const int CreatureCountPerArea = 3;

	public List<InterfaceCreature> interfaceCreature = new List<InterfaceCreature>();
	public UISprite deadBgSprite;
	public UIButton areaButton;

	private int interfaceAreaNo;
	private bool isReadyMode;
	private bool isCoolDown;

	public int InterfaceAreaNo
	{
		get { return interfaceAreaNo; }
	}

	/// <summary>
	/// 크리처 인터페이스를 space 간격으로 만들어 이 팀과 전체 목록에 넣는다
	/// </summary>
	public void CreateInterfaceAreaMode(int space, List<InterfaceCreature> allList)
	{
		// The team number counts from 1 and comes from the slots already in allList, three per
		// team. For example, 3 slots already there gives 3 / 3 + 1 = 2. This only holds if every
		// earlier team added exactly three slots.
		interfaceAreaNo = allList.Count / CreatureCountPerArea + 1;
		GameObject prefab = Resources.Load("Prefabs/PlayGame/InterfaceCreature") as GameObject;
		for (int i = 0; i < CreatureCountPerArea; i++)
		{
			GameObject obj = NGUITools.AddChild(cachedGameObject, prefab);
			obj.transform.localPosition = new Vector3(space * i, 0f, 0f);
			InterfaceCreature creatureUI = obj.GetComponent<InterfaceCreature>();
			interfaceCreature.Add(creatureUI);
			allList.Add(creatureUI);
		}
		// EventDelegate finds ClickArea by its name, so renaming that method silently unbinds the
		// click.
		if (areaButton != null)
			EventDelegate.Add(areaButton.onClick, new EventDelegate(this, "ClickArea"));
		if (deadBgSprite != null)
			deadBgSprite.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// 대기 모드 : 흐리게, 스킬 버튼 잠금
	/// </summary>
	public void SetInterfaceReadyMode(bool isReady)
	{
		isReadyMode = isReady;
		for (int i = 0; i < interfaceCreature.Count; i++)
		{
			if (interfaceCreature[i] != null)
			{
				interfaceCreature[i].isReadyLock = isReady;
				interfaceCreature[i].SetButtonPushStatus(!isReady);
			}
		}
	}

	/// <summary>
	/// 팀의 크리처가 모두 죽었는지. 크리처가 없는 팀은 isCheckEmpty 면 죽은 것으로 본다
	/// </summary>
	public bool IsAllDeadAreaCreatures(bool isCheckEmpty)
	{
		bool isExist = false;
		for (int i = 0; i < interfaceCreature.Count; i++)
		{
			CreatureBasic creature = interfaceCreature[i].targetCreature;
			// Empty slots are skipped, so a team with one dead creature and two empty slots counts
			// as all dead.
			if (creature == null)
				continue;
			isExist = true;
			if (!creature.IsDead)
				return false;
		}
		// A team with no creature at all counts as dead only when isCheckEmpty is true.
		return isExist || isCheckEmpty;
	}

	public void SetDeadBg()
	{
		if (deadBgSprite != null)
			deadBgSprite.cachedGameObject.SetActive(true);
	}

	/// <summary>
	/// 교체된 팀은 잠시 다시 고를 수 없다
	/// </summary>
	public void StartAreaCoolDown()
	{
		// Stopping first restarts the 2-second window on a repeated swap, so no second timer runs
		// beside the old one.
		StopCoroutine("AreaCoolDownRator");
		StartCoroutine("AreaCoolDownRator");
	}

	IEnumerator AreaCoolDownRator()
	{
		isCoolDown = true;
		float timer = 0f;
		while (timer < 2f)
		{
			// Unscaled time lets the cooldown run out even while timeScale is 0.
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		isCoolDown = false;
	}

	protected void ClickArea()
	{
		// Passing true means a team with no creatures can never be swapped in.
		if (!isReadyMode || isCoolDown || IsAllDeadAreaCreatures(true) || !SingleInstance<BattleDataManager>.Instance.isBattleStatus)
			return;
		SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.ChangeInterfaceStatus(interfaceAreaNo);
	}

	public void StopAllRator()
	{
		StopAllCoroutines();
		// StopAllCoroutines can cut the cooldown before it clears the flag, so the flag is cleared
		// here.
		isCoolDown = false;
	}
}
