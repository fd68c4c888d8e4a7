using UnityEngine;

/// <summary>
/// 스킬 컷인의 눈 이미지 한 칸 (CutInScript 가 움직인다)
/// </summary>
public class EyeCutIn : Common_Cached
{
	public UISprite targetSprite;
	public ParticleControl targetParticle;
	public Common_Action targetAction;
}
