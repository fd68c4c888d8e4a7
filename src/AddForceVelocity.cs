/// <summary>
/// 크리처에 일정 시간 동안 주는 힘 (대시 등)
/// CreatureBasic.setAddForceVelocity 로 넘기면 onTime 동안 MaxForce 로 밀고 속도는 MaxSpeed 로 제한한다
/// 값 형식 : 호출하는 쪽이 필드 여섯 개를 모두 채워 넘긴다
/// </summary>
public struct AddForceVelocity
{
	public float onTime;
	public float pastTime;
	public float MaxForce;
	public float MaxSpeed;
	public bool isReducing;
	public bool isPreventAutoStop;
}
