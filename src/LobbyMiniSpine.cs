/*
 * Giant mini figure that wanders left and right in the lobby. The UserGiant setter loads the Spine
 * data for the giant's CharNo and loops "idle", or hides the figure when set to null. onStart
 * records the start position and scale, and onEnter starts MoveGiantRoutine. That routine
 * alternates direction, picks a random X target and moves one unit per frame toward it. Meanwhile
 * Y drifts toward a random target within ±30 of the start, and a new Y target is picked about once
 * a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyMiniSpine : Common_Init
{
	/* ===== Inspector ===== */

	public SkeletonAnimation GiantMiniSpine;

	/* ===== 변수 모음 ===== */
	Vector3 StartPos;
	Vector3 StartScale;
	int MovePos = 1;
	int MaxPosY = 20;
	int MaxPosX = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth/2-400;
	
	/// <summary>
	/// When true, the next pass of the routine flips direction instead of moving.
	/// </summary>
	bool IsMoveTurn = true;
	
	private enum ENUM_MOVE_DIRECTION { LEFT = 0, RIGHT = 1 }
	/// <summary>
	/// The routine flips the direction before the first walk, so starting at RIGHT makes the first
	/// walk go left.
	/// </summary>
	ENUM_MOVE_DIRECTION Type = ENUM_MOVE_DIRECTION.RIGHT;

	Giant _UserGiant;
	/* ===== 접근자 ===== */
	public Giant UserGiant
	{
		get{return _UserGiant;}
		set
		{
			_UserGiant=value;
			if(UserGiant!=null)
			{
			//GiantMinimi
				SingleInstance<SpineManager>.Instance.ChangeSpine(GiantMiniSpine
				, CommonNew.StrBuilder.AppendFormat("GiantMinimiData_{0}", UserGiant.UserCreature.mInfo.CharNo).ToString() 
				, "SkeletonData");
				
				GiantMiniSpine.state.SetAnimation(0,"idle",true);
			}else{
				GiantMiniSpine.cachedGameObject.SetActive(false);
			}
		}
	}

	/* ===== 유니티 기본 함수 ===== */
	protected override void onInit()
	{
		base.onInit();
	}

	protected override void onStart()
	{
		base.onStart();

		StartPos = cachedTransform.localPosition;
		StartScale = cachedTransform.localScale;
	}

	protected override void onEnter()
	{
		base.onEnter();

		StartCoroutine(MoveGiantRoutine());
	}

	/* ===== 메서드 모음 ===== */
	IEnumerator MoveGiantRoutine()
	{
		while (true) {
			if (IsMoveTurn) {
				IsMoveTurn = false;
				// A flip uses one frame; the walk starts on the next pass.
				switch (Type) {
				case ENUM_MOVE_DIRECTION.LEFT:
					Type = ENUM_MOVE_DIRECTION.RIGHT;
					break;
				case ENUM_MOVE_DIRECTION.RIGHT:
					Type = ENUM_MOVE_DIRECTION.LEFT;
					break;
				}
			} else {
				int FinalPosX = 0;
				switch (Type) {
				case ENUM_MOVE_DIRECTION.LEFT:
					// A negative X scale mirrors the figure so it faces left.
					cachedTransform.localScale = new Vector3 (-StartScale.x, StartScale.y, StartScale.z);
					// The int Random.Range excludes its max. With a DefineMaxScreenWidth of 1280,
					// the left target falls between -339 and -50, and the right target between 50
					// and 439.
					FinalPosX = -Random.Range (50, SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth / 2 - 300);
					break;
				case ENUM_MOVE_DIRECTION.RIGHT:
					FinalPosX = Random.Range (50, SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth / 2 - 200);
					cachedTransform.localScale = StartScale;
					break;
				}
				
				float DesPosY = Random.Range (StartPos.y - 30f, StartPos.y + 30f);
				
				float PosYDelayTime = 1f;
				float PosYStartTime = Time.realtimeSinceStartup;
				float PosYWaitTime = 0f;
				
				while (true) {
					bool IsBreak = false;
					int PosX = 0;
					float PosY = 0;
					
					// Once more than 1 second of real time has passed, a new Y target is picked
					// and the timer restarts.
					if (PosYWaitTime > PosYDelayTime) {
						DesPosY = Random.Range (StartPos.y - 30f, StartPos.y + 30f);
						PosYStartTime = Time.realtimeSinceStartup;
						PosYWaitTime = 0f;
					}
					
					// Y moves 0.3 per frame toward the target and may jitter around it once there.
					if (DesPosY > cachedTransform.localPosition.y) {
						PosY = 0.3f;
					} else {
						PosY = -0.3f;
					}
					
					switch (Type) {
					case ENUM_MOVE_DIRECTION.LEFT:
						// The arrival check comes before the move, so the loop ends on the first
						// frame the figure is at or past the target. Speed is per frame, so it
						// depends on frame rate.
						IsBreak = cachedTransform.localPosition.x <= FinalPosX;
						PosX = -1;
						break;
					case ENUM_MOVE_DIRECTION.RIGHT:
						IsBreak = cachedTransform.localPosition.x >= FinalPosX;
						PosX = 1;
						break;
					}
					
					
					if (IsBreak) {
						break;
					}
					
					PosYWaitTime = Time.realtimeSinceStartup - PosYStartTime;
					// Z is forced to 0 on every step.
					cachedTransform.localPosition = new Vector3 (cachedTransform.localPosition.x + PosX, cachedTransform.localPosition.y + PosY, 0);
				
					yield return null;
				}
				
				// After arriving, the next pass flips direction and the figure walks back the
				// other way.
				IsMoveTurn = true;
			}
			
			yield return null;
		}
	}
}
