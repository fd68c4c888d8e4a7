using UnityEngine;

/// <summary>
/// "새로운 것 있음" 표시. 자식 클래스가 UpdateNewIcon 에서 IsNew 를 정하면 표시(위젯)가 켜지고 꺼진다
/// NewListKey 가 있으면 setNewListDelay 로 정한 시간 동안은 표시하지 않는다
/// </summary>
public abstract class NewIcon : UpdatePopup
{
	public string NewListKey;

	private UIWidget _IconWidget;
	private bool _IsNew;

	private UIWidget IconWidget
	{
		get
		{
			if (_IconWidget == null)
				_IconWidget = GetComponent<UIWidget>();
			return _IconWidget;
		}
	}

	protected bool IsNew
	{
		get { return _IsNew; }
		set
		{
			_IsNew = value && !IsDelay(NewListKey);
			if (IconWidget != null)
				IconWidget.enabled = _IsNew;
		}
	}

	protected override void onStart()
	{
		base.onStart();
		updatePopup();
	}

	protected override void updatePopup()
	{
		base.updatePopup();
		UpdateNewIcon();
	}

	protected abstract void UpdateNewIcon();

	/// <summary>
	/// Key 의 표시를 DelaySecond 초 동안 쉰다 (유저 저장 데이터에 끝나는 시간)
	/// </summary>
	public static void setNewListDelay(string Key, int DelaySecond)
	{
		double endTime = SingleInstance<GameManager>.Instance.NowTime + DelaySecond;
		SingleInstance<ClientDataManager>.Instance.setUserClientData(Key, endTime.ToString());
	}

	private static bool IsDelay(string Key)
	{
		if (string.IsNullOrEmpty(Key))
			return false;
		double endTime;
		string saved = SingleInstance<ClientDataManager>.Instance.getUserClientData(Key);
		return double.TryParse(saved, out endTime) && endTime > SingleInstance<GameManager>.Instance.NowTime;
	}
}
