/// <summary>
/// 전투 중 크리처 능력치 (CharacterEnter.battleDataSetting 이 채운다)
/// </summary>
public class BattleDataStruct
{
	public int hp;
	public int hpTotal;
	public float hpAmount;
	public int att;
	public int def;
	public float cri;
	public float block;
	public float resist;
	public float moveSpeed;
	public float moveForce;
	public float coolDownSkill;
	public float coolDownAction1;
	public float coolDownAction2;
	public float coolDownAction3;
	public float coolDownAction4;
}
