using UnityEngine;

/// <summary>
/// 대상 위젯 옆에 뜨는 툴팁 팝업. Show(true, 대상) 으로 띄우고 Show(false, ...) 로 닫는다
/// </summary>
public abstract class Tooltip<T> : PopupInstance<T> where T : Tooltip<T>
{
	/// <summary>
	/// 대상 옆 어느 방향에 놓이는지
	/// </summary>
	protected static ENUM_POSITION_TYPE _PosType = ENUM_POSITION_TYPE.VERTICAL;

	private UIWidget Target;

	/// <summary>
	/// IsShow 이면 Target 옆에 툴팁을 띄워 돌려주고, 아니면 닫고 null
	/// </summary>
	public static T Show(bool IsShow, UIWidget Target)
	{
		if (!IsShow)
		{
			Hide();
			return null;
		}
		T popup = Show();
		popup.Target = Target;
		popup.Reposition();
		return popup;
	}

	/// <summary>
	/// 대상 위치와 툴팁 크기에 맞춰 놓는다 (VERTICAL : 대상이 화면 아래쪽이면 위에, 위쪽이면 아래에)
	/// </summary>
	protected void Reposition()
	{
		if (Target == null)
			return;

		cachedTransform.position = Target.cachedTransform.position;
		Vector3 pos = cachedTransform.localPosition;
		float bgHeight = BgWidget != null ? BgWidget.height : 0f;
		switch (_PosType)
		{
			case ENUM_POSITION_TYPE.VERTICAL:
				float offset = (Target.height + bgHeight) / 2f;
				pos.y += pos.y < 0f ? offset : -offset;
				break;
		}

		// 화면 밖으로 나가지 않게
		Vector2 screen = SingleInstance<PopupManager>.Instance.ScreenSize;
		float halfWidth = BgWidget != null ? BgWidget.width / 2f : 0f;
		pos.x = Mathf.Clamp(pos.x, -screen.x / 2f + halfWidth, screen.x / 2f - halfWidth);
		cachedTransform.localPosition = pos;
	}
}
