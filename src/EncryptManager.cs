/// <summary>
/// 중요한 수치를 메모리에 암호화해서 저장한다. 변조가 발견되면 IsCheatStatus 가 되고 통신을 막는다
/// </summary>
public static class EncryptManager
{
	/// <summary>
	/// 지금 암호화에 쓰는 키 (GameManager 가 실행마다 바꾼다)
	/// </summary>
	public static int secretXor = 0x2F3A5C71;

	/// <summary>
	/// 변조가 발견됐는지
	/// </summary>
	public static bool IsCheatStatus
	{
		get;
		private set;
	}

	private static int MakeCheck(int data, int key)
	{
		unchecked { return data * 31 + key; }
	}

	public static EncData ConvertEncInt(int value)
	{
		EncData enc;
		enc.Key = secretXor;
		enc.Data = value ^ enc.Key;
		enc.Check = MakeCheck(enc.Data, enc.Key);
		return enc;
	}

	/// <summary>
	/// 원래 값. 예전 키로 암호화 된 값이면 지금 키로 다시 암호화 한다
	/// </summary>
	public static int RevertEncInt(ref EncData data)
	{
		if (data.Check != MakeCheck(data.Data, data.Key))
			IsCheatStatus = true;

		int value = data.Data ^ data.Key;
		if (data.Key != secretXor && data.Key != 0)
			data = ConvertEncInt(value);
		return value;
	}
}
