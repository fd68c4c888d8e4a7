/*
 * Wraps one applicant's User for the request list and numbers each instance from an increasing
 * static counter.
 */
using UnityEngine;

public class GuildRequestUserData : MonoBehaviour
{
    private static int DataNoOrder;
	private int _DataNo;
	private User _GuildMember;

	//--Con
	protected GuildRequestUserData()
	{
		_DataNo = ++DataNoOrder;
	}

	public GuildRequestUserData(User userData) : this()
	{
		_GuildMember = userData;
	}

	public User GuildUser
	{
		get
		{
			return _GuildMember;
		}
	}
}
