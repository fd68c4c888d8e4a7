/*
 * Masks the screen area beyond the defined height with a top bar and a bottom bar. The bars are
 * spawned only when the real screen is taller than that height. The enabled instance is exposed
 * through a static Target.
 */
using UnityEngine;

/// <summary>
/// 정의된 화면 높이를 넘는 영역을 위아래로 가리는 스크린
/// </summary>
public class PreventScreen : Common_Init  
{
	/// <summary>
	/// 양쪽으로 막을 그림
	/// </summary>
	public UISprite BottomSprite;
	public UISprite TopSprite;

	private static PreventScreen _Target;

	public static PreventScreen Target
	{
		get {
			return _Target;
		}
	}

	public static void Show(UIRoot root)
	{
		Vector2 ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
		// Screens no taller than the defined height need no bars, so nothing is spawned.
		if(ScreenSize.y > SingleInstance<PopupManager>.Instance.DefineScreenHeight)
		{
			// 프리팹 로드
			GameObject Prefab = Resources.Load("Prefabs/Common/PreventScreen") as GameObject;
		    PreventScreen Objs = NGUITools.AddChild (null, Prefab).GetComponent<PreventScreen> ();
			// Copies the UI root's scale so the bar sizes, given in UI units, match the rest of
			// the UI.
			Objs.cachedTransform.localScale = root.cachedTransform.localScale;
			Objs.cachedTransform.localPosition = Vector3.zero;
			Objs.setScreenSize (ScreenSize.x, ScreenSize.y, SingleInstance<PopupManager>.Instance.DefineScreenHeight);
		}
	}

	protected override void onUse ()
	{
		base.onUse ();
		_Target = this;
	}

	protected override void onNotUse ()
	{
		base.onNotUse ();
		_Target = null;
	}

	/// <summary>
	/// 스크린 자동 계산
	/// </summary>
	/// <param name="ScreenSizeWidth">Screen size width.</param>
	/// <param name="ScreenSizeHeight">Screen size height.</param>
	/// <param name="DefineScreenSizeHeight">Define screen size height.</param>
	void setScreenSize(float ScreenSizeWidth, float ScreenSizeHeight, float DefineScreenSizeHeight)
	{
		float CalcHeight = ScreenSizeHeight - DefineScreenSizeHeight;

		BottomSprite.width =   Mathf.CeilToInt (ScreenSizeWidth);
		// Example: a screen height of 800 with a defined height of 720 leaves 80, so each bar is
		// 41 high, half plus one unit. The bars sit at y=359 and y=-359, so each overlaps the
		// defined area by one unit.
		BottomSprite.height =  Mathf.CeilToInt (CalcHeight/2f) + 1;

		TopSprite.width = BottomSprite.width;
		TopSprite.height = BottomSprite.height;
		TopSprite.cachedTransform.localPosition = new Vector3 (0, DefineScreenSizeHeight/2f-1, 0);
		BottomSprite.cachedTransform.localPosition = new Vector3 (0, -DefineScreenSizeHeight/2f+1, 0);
	}
}
