/// <summary>
/// 전투 결과 화면의 크리처 경험치 변화
/// </summary>
public class ExpStruct
{
	public int charNo;
	public int CharRarity;
	public int before_Level;
	public int before_Exp;
	public int before_MaxExp;
	public int after_Level;
	public int after_Exp;
	public int after_MaxExp;
	public int gainExp;
}
