using UnityEngine;

/// <summary>
/// 시나리오 효과 담당
/// </summary>
public class ScenarioEffectObj : Common_Cached 
{
	public enum ScenarioEffectObjType
	{
		LabelObj = 0,
		SpriteObj
	};

	public int Tag;		// 쓰기 편안 하도록 
	public UIPanel thisPanel;	// 시나리오 팝업 영역 (항밨공) 기존 팝업은 메이저 팝업안에 자식으로 들어 있기 때문에 UI계산이 이상할 수 있다.
	public ScenarioEffectObjType Type;
	public bool IsAble;		// 사용 되는 아이템 인지 확인 - 패킹용 obj로 사용 가능 할 수도 있음
	public UISprite ThisSprite;
	public UILabel ThisLabel;
	public Common_Action ThisCommonAction;
	public UIWidget ThisWiget;

	// 현제 루틴 중지 + xxANDAction 관련
	public void ClearAllRutine()
	{
		StopAllCoroutines(); 
		ThisCommonAction.StopAllActions();
	}
		
}
