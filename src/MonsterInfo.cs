using SimpleJSON;

/// <summary>
/// 스테이지 웨이브에 나올 몬스터 정보 (서버 stage 데이터 한 줄)
/// 값 형식 : 게이트 디펜스는 목록의 정보를 복사해 태그만 바꿔 다시 넣는다
/// </summary>
public struct MonsterInfo
{
	public int monTag;
	public JSONNode monItem;			// 처치 보상 (아이템 정보 JSON)
	public int monNo;
	public ENUM_MONSTER_TYPE monType;
	public int monPower;
	public int monStartHp;
	public float monAttPowerful;
	public float monDefPowerful;
	public float monHpPowerful;
	public int monIncomeStage;
	public bool isGiant;
}
