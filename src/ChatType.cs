/// <summary>
/// Chat line kind; the Chat constructor treats every value other than SystemMessage as user talk.
/// </summary>
public enum ChatType
{
	UserTalk,
	SystemMessage,
}
