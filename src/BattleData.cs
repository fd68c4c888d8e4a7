/*
 * Fills the result label and up to three rows of per-creature battle stats; each row index maps to
 * the same index in every label array.
 */
using UnityEngine;

/// <summary>
/// 전투 결과 화면의 크리처별 전투 기록 (준 데미지, 받은 데미지, 회복, 처치)
/// </summary>
public class BattleData : Common_Cached
{
	public UILabel resultLabel;
	public UILabel[] nameLabels;
	public UILabel[] attackDamageLabels;
	public UILabel[] receiveDamageLabels;
	public UILabel[] healLabels;
	public UILabel[] killLabels;

	public void SetCreatureInfo(bool isWin, Ability ability1, Ability ability2, Ability ability3)
	{
		if (resultLabel != null)
			resultLabel.text = SingleInstance<StringManager>.Instance.getString(isWin ? "BattleWin" : "BattleLose");
		Ability[] abilities = { ability1, ability2, ability3 };
		for (int i = 0; i < abilities.Length; i++)
		{
			Ability ability = abilities[i];
			// A null ability blanks its whole row, while an ability without battle data keeps its
			// name but blanks the numbers.
			BattleDataInfo info = ability != null ? ability.mBattleDataInfo : null;
			SetLabel(nameLabels, i, ability != null ? ability.mInfo.CharName : string.Empty);
			SetLabel(attackDamageLabels, i, info != null ? info.totalAttackDamage.ToString() : string.Empty);
			SetLabel(receiveDamageLabels, i, info != null ? info.totalReceiveDamage.ToString() : string.Empty);
			SetLabel(healLabels, i, info != null ? info.totalHeal.ToString() : string.Empty);
			SetLabel(killLabels, i, info != null ? info.killCount.ToString() : string.Empty);
		}
	}

	static void SetLabel(UILabel[] labels, int index, string text)
	{
		// Rows are skipped where an array is shorter than three or holds an empty slot.
		if (labels != null && index < labels.Length && labels[index] != null)
			labels[index].text = text;
	}
}
