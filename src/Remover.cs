using UnityEngine;

/// <summary>
/// 웨이브 영역의 바닥/좌/우 경계. 닿은 투사체는 사라진다
/// </summary>
public class Remover : Common_Cached
{
	public BoxCollider2D groundRemover;
	public BoxCollider2D leftRemover;
	public BoxCollider2D rightRemover;
}
