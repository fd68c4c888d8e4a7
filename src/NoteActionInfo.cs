/// <summary>
/// 크리처가 실행하는 행동 하나의 정보
/// BattleDataManager.NewNoteActionInfo 로 만들고, 애니메이션 이벤트(actDone)마다 trigeredDoneCount 가 올라간다
/// </summary>
public class NoteActionInfo
{
	public BattleInfos.EnumAction action = BattleInfos.EnumAction.NoneAction;
	public int trigeredDoneCount;
	public int customThrowDoneCount;
}
