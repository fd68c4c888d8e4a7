/// <summary>
/// Which chat tab a line belongs to: channel or guild.
/// </summary>
public enum ChatTabType
{
	Channel,
	Guild,
}
