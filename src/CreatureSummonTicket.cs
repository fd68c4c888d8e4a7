/// <summary>
/// 크리쳐 소환권 : 소환서와 같이 정해진 크리쳐가 나온다
/// </summary>
public class CreatureSummonTicket : CreatureSummon
{
	public CreatureSummonTicket() : base()
	{
	}
}
