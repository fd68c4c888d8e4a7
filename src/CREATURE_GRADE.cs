/// <summary>
/// 등급(레어도) 이름 : 값은 레어도 숫자
/// </summary>
public enum CREATURE_GRADE
{
	Commonhero_Rare = 2,
	Epichero = 4,
}
