/// <summary>
/// 전투 한 판 동안 크리처 하나의 기록 (CreateCharacterManager.CreateCreature 가 Ability 에 새로 붙인다)
/// </summary>
public class BattleDataInfo
{
	public int totalAttackDamage;
	public int totalReceiveDamage;
	public int totalHeal;
	public int killCount;
}
