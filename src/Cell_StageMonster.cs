/// <summary>
/// 스테이지 정보의 등장 몬스터 (보스, 일반, 졸개) 썸네일
/// </summary>
public class Cell_StageMonster : Cell_CreatureThum
{
}
