using System.Collections.Generic;

/// <summary>
/// 공격 한 번의 정보 (공격자, 데미지, 부가효과, 밀어내기)
/// CreatureBasic.setDamaged 가 읽는다
/// </summary>
public class AttackInfos
{
	public CreatureBasic attackerCreature;
	public NoteActionInfo noteAction;
	public int damage;
	public int trigeredDoneCount;
	public int damageAbleCount;
	public AttackEffectType attType = AttackEffectType.MILLE;
	public ATTACK_FORCE_KIND attForceType = ATTACK_FORCE_KIND.NONE;
	public float addForceToX;
	public float addForceToY;
	public bool isDownAttack;
	public int waveDuration;				// 파동 공격 지속시간 (초)
	public List<EtcOption> etcOptionList = new List<EtcOption>();
	public List<CreatureBasic> forceTargetList = new List<CreatureBasic>();
}
