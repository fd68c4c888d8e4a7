/*
 * Each LateUpdate eases the camera's x toward the followed creature, or otherwise the followed
 * transform, plus a side offset. Unless isFollowMarginFree is set, that x is clamped to the
 * current wave's area, and y and z are pinned to fYCam and fZcam. Zoom moves curZoom toward
 * targetZoom at 2 units per unscaled second and writes it to orthographicSize. InitIn3D sets the
 * zoom and takes the clamp area from wave 1, and setMarginWaveStage moves the area for later
 * waves. Unscaled time keeps following and zooming going when timeScale is 0.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 전투 카메라 : 대상(크리처나 카메라 타겟)을 x 축으로 따라가고, 웨이브 영역 밖으로는 나가지 않는다.
/// 줌(orthographicSize)과 화면 흔들기도 맡는다
/// </summary>
public class FollowCamera : Common_Cached
{
	public enum ZoomStatus
	{
		Default,
		ZoomIn,
		ZoomOut,
	}

	public Camera thisCamera;
	public GameObject ObjLayer;
	public AudioSource FollowCameraAudioSource;
	public Common_Action commonAction;
	public StageBgEffect stageBgEffect { get; set; }

	public float fZcam = -1000f;
	public float fYCam = 0f;
	public float zeroZoom = 1f;
	public float sizeZoomGiant = 1.3f;
	public float curZoom = 1f;
	public float targetZoom = 1f;
	public float cameraSideFixTumAddValue = 50f;
	public bool isFollowMarginFree;

	private Transform followTarget;
	private CreatureBasic followCreature;
	private float sideVisibleValue;
	private float marginCenterX;
	private float areaHalfSize;
	private float followSpeed = 5f;

	void Awake()
	{
		if (commonAction == null)
			commonAction = NGUITools.AddMissingComponent<Common_Action>(cachedGameObject);
		if (thisCamera == null)
			thisCamera = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		// A followed creature wins over a plain transform, and each setter clears the other field.
		Transform target = followCreature != null ? followCreature.creatureTransform : followTarget;
		if (target != null)
		{
			Vector3 pos = cachedTransform.localPosition;
			float toX = target.localPosition.x + sideVisibleValue;
			if (!isFollowMarginFree)
				toX = Mathf.Clamp(toX, marginCenterX - areaHalfSize, marginCenterX + areaHalfSize);
			// At 0.02 s a frame the factor is 0.1, so 10% of the gap closes each frame. Clamp01
			// caps it at 1 on long frames, so the camera never overshoots.
			pos.x = Mathf.Lerp(pos.x, toX, Mathf.Clamp01(Time.unscaledDeltaTime * followSpeed));
			pos.y = fYCam;
			pos.z = fZcam;
			cachedTransform.localPosition = pos;
		}
		if (curZoom != targetZoom)
		{
			curZoom = Mathf.MoveTowards(curZoom, targetZoom, Time.unscaledDeltaTime * 2f);
			if (thisCamera != null)
				thisCamera.orthographicSize = curZoom;
		}
	}

	public void InitIn3D()
	{
		if (thisCamera != null)
		{
			thisCamera.orthographic = !CreatureBasic.Is3DConverting;
			thisCamera.orthographicSize = zeroZoom;
		}
		curZoom = targetZoom = zeroZoom;
		marginCenterX = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1).x;
		AreaHalfSizeCheck();
	}

	#region 따라가기
	public void setFollowTarget(Transform target)
	{
		followCreature = null;
		followTarget = target;
	}

	public void setFollowTarget(CreatureBasic creature, bool isForce)
	{
		// Without isForce, a creature only replaces an empty creature slot, but it still replaces
		// a plain transform target.
		if (isForce || followCreature == null)
		{
			followTarget = null;
			followCreature = creature;
		}
	}

	/// <summary>
	/// 연출용으로 카메라 타겟 오브젝트를 따라간다
	/// </summary>
	public void setFollowControlObject(Transform controlObject)
	{
		setFollowTarget(controlObject);
	}

	public void clearFollowInfo()
	{
		followTarget = null;
		followCreature = null;
	}

	/// <summary>
	/// 앞 크리처가 화면 안에 보이도록 따라가는 위치를 옆으로 민다
	/// </summary>
	public void SetAutoSideVisible(float sideValue)
	{
		// The fixed cameraSideFixTumAddValue (50 by default) is always added to the given offset.
		sideVisibleValue = sideValue + cameraSideFixTumAddValue;
	}

	public void setMarginWaveStage(int waveNo)
	{
		marginCenterX = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(waveNo).x;
		AreaHalfSizeCheck();
	}

	/// <summary>
	/// 카메라가 움직일 수 있는 반폭 : 웨이브 영역 반폭에서 화면 반폭을 뺀 값
	/// </summary>
	public void AreaHalfSizeCheck()
	{
		float screenHalf = SingleInstance<BattleDataManager>.Instance.ScreenSize.x * 0.5f;
		// Example: area 2000 and screen width 1200 give 1000 - 600 = 400. A screen wider than the
		// area gives 0, which pins the camera to the centre.
		areaHalfSize = Mathf.Max(0f, SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f - screenHalf);
	}
	#endregion

	#region 줌 / 흔들기
	public void setCameraChangeSize(float size)
	{
		targetZoom = size;
	}

	public void setZoom(ZoomStatus status, bool isForce = false, bool isIgnoreTimeScale = false, float duration = 0.5f)
	{
		float size = zeroZoom;
		switch (status)
		{
			// ZoomIn is 80% of zeroZoom, ZoomOut is sizeZoomGiant, and Default is zeroZoom.
			case ZoomStatus.ZoomIn: size = zeroZoom * 0.8f; break;
			case ZoomStatus.ZoomOut: size = sizeZoomGiant; break;
		}
		// Only a forced call with a non-positive duration jumps at once; any other call is eased
		// by LateUpdate.
		if (isForce && duration <= 0f)
		{
			curZoom = size;
			if (thisCamera != null)
				thisCamera.orthographicSize = size;
		}
		targetZoom = size;
	}

	public void setStopDefaultZoomRutine()
	{
		// This stops any zoom in progress where it stands.
		targetZoom = curZoom;
	}

	public void setShake(float duration, float amount, float increaseRate, bool isForce, float increaseShakeTime)
	{
		GameObject shakeObj = thisCamera != null ? thisCamera.gameObject : cachedGameObject;
		ShakeScript shake = NGUITools.AddMissingComponent<ShakeScript>(shakeObj);
		// The amount is multiplied by increaseRate before it is handed to ShakeScript.
		shake.setShake(duration, amount * increaseRate, isForce, false, increaseShakeTime);
	}
	#endregion

	public void StopAllRator()
	{
		// The coroutines on commonAction run on another component, so they are stopped separately.
		StopAllCoroutines();
		if (commonAction != null)
			commonAction.StopAllCoroutines();
	}
}
