/// <summary>
/// 메모리 변조를 막기 위해 암호화해서 들고 있는 int (EncryptManager 로 넣고 뺀다)
/// </summary>
public struct EncData
{
	public int Data;
	public int Key;
	public int Check;
}
