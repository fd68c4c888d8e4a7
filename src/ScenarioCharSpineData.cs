/// <summary>
/// 시나리오 캐릭터 이벤트에 세운 캐릭터 정보 (태그, 크리쳐 번호, 줄 번호)
/// </summary>
public class ScenarioCharSpineData
{
	public int Tag;
	public int CharNo;
	public int PosNo;

	public ScenarioCharSpineData(int tag, int charNo, int posNo)
	{
		Tag = tag;
		CharNo = charNo;
		PosNo = posNo;
	}
}
