using UnityEngine;

/// <summary>
/// 개발용 로그
/// </summary>
public static class Log
{
	public static void TestError(string message)
	{
		Debug.LogError(message);
	}
}
