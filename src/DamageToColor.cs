/// <summary>
/// 데미지 숫자 색
/// </summary>
public class DamageToColor
{
	public enum DAMAGE_KIND
	{
		NORMAL,
		CRITICAL,
		BLOCK,
		HEAL,
	}
}
