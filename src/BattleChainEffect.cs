/*
 * Shows chain info at battle start. ReadyChainInfo stores the abilities and flags and hides the
 * object. StartChainInfo then shows it with the creature names joined by commas, and hides it
 * again after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 시작 때 체인(조합/지역) 효과가 걸린 크리처를 알려준다
/// </summary>
public class BattleChainEffect : Common_Cached
{
	public GameObject targetChainObj;
	public GameObject areaChainObj;
	public UILabel chainLabel;

	private List<Ability> chainAbilityList = new List<Ability>();
	private bool isTargetChain;
	private bool isAreaChain;

	public void ReadyChainInfo(List<Ability> abilityList, bool isTargetChaining, bool isAreaChaining)
	{
		chainAbilityList.Clear();
		if (abilityList != null)
			chainAbilityList.AddRange(abilityList);
		isTargetChain = isTargetChaining;
		isAreaChain = isAreaChaining;
		cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// 체인이 있으면 2초 동안 보여준다
	/// </summary>
	public void StartChainInfo()
	{
		// Nothing is shown when no ability was given.
		if (chainAbilityList.Count == 0)
			return;
		cachedGameObject.SetActive(true);
		if (targetChainObj != null)
			targetChainObj.SetActive(isTargetChain);
		if (areaChainObj != null)
			areaChainObj.SetActive(isAreaChain);
		if (chainLabel != null)
		{
			List<string> names = chainAbilityList.ConvertAll(target => target.mInfo.CharName);
			chainLabel.text = string.Join(", ", names.ToArray());
		}
		// Stopping the running hide first restarts the two-second timer on each call.
		StopCoroutine("HideRator");
		StartCoroutine("HideRator");
	}

	IEnumerator HideRator()
	{
		yield return new WaitForSeconds(2f);
		cachedGameObject.SetActive(false);
	}
}
