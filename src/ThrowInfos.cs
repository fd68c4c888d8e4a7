/// <summary>
/// 투사체(ThrowObject) 설정 : 종류, 충돌 크기, 동작 옵션
/// </summary>
public class ThrowInfos
{
	public ThrowObject.THROW_KIND throwKind = ThrowObject.THROW_KIND.NONE;
	public float ThrowSizeX;
	public float ThrowSizeY;
	public float ThrowCenterX;
	public float ThrowCenterY;
	public float ThrowExRadious;		// 추가 반경
	public float ThrowSizeCircle;
	public float finishAlphaDuration;
	public bool isArrowAngle;
	public bool isDontGroundTrigerAble;
	public bool isPreventDetectRemove;
	public bool isPhysicObj;
	public bool isPhysicFixAngle;
}
