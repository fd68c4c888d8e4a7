/// <summary>
/// MonoBehaviour가 아닌 클래스의 싱글톤
/// 처음 Instance를 부를 때 생성하고, Destroy를 하면 다음에 다시 생성한다
/// </summary>
public class SingleInstance<T> where T : class, new()
{
	private static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new T();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// 인스턴스가 생성되어 있는지
	/// </summary>
	public static bool IsInstanceNotNull()
	{
		return _Instance != null;
	}

	/// <summary>
	/// 인스턴스 파기
	/// </summary>
	public virtual void Destroy()
	{
		_Instance = null;
	}
}
