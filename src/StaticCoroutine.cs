/*
 * Runs coroutines for code that has no MonoBehaviour of its own and plays two tweens: a scale
 * pulse and a curved move along a quadratic Bezier. The single instance is created on first access
 * and kept across scene loads. PingPong keeps at most one pulse per GameObject, using two
 * dictionaries: one for the running routine and one for the scale it started from. Both tweens
 * invoke their callback when they end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 씬이 바뀌어도 살아있는 코루틴 실행기 (MonoBehaviour 가 아닌 곳에서 코루틴, 간단한 연출)
/// </summary>
public class StaticCoroutine : MonoBehaviour
{
	private static StaticCoroutine _Instance;

	public static StaticCoroutine Instance
	{
		get
		{
			if (_Instance == null)
			{
				GameObject obj = new GameObject("StaticCoroutine");
				DontDestroyOnLoad(obj);
				_Instance = obj.AddComponent<StaticCoroutine>();
			}
			return _Instance;
		}
	}

	// 진행 중인 PingPong (같은 오브젝트는 새것으로 바꾼다)
	private Dictionary<GameObject, IEnumerator> PingPongDic = new Dictionary<GameObject, IEnumerator>();
	private Dictionary<GameObject, Vector3> PingPongOriginDic = new Dictionary<GameObject, Vector3>();

	public void startStaticCoroutine(IEnumerator routine)
	{
		if (routine != null)
			StartCoroutine(routine);
	}

	public void stopStaticCoroutine(IEnumerator routine)
	{
		if (routine != null)
			StopCoroutine(routine);
	}

	/// <summary>
	/// 커졌다 돌아오는 연출. isLoop 이면 오브젝트가 꺼질 때까지 반복
	/// isBigScale 이면 ScaleValue 까지 커지고, 아니면 1.1배
	/// </summary>
	public void PingPong(GameObject Target, float Delay = 0f, bool isLoop = true, bool isBigScale = false, Action FinishCallback = null, float ScaleValue = 0f)
	{
		if (Target == null)
			return;

		IEnumerator before;
		if (PingPongDic.TryGetValue(Target, out before))
		{
			// Stopping a pulse midway would leave the object enlarged, so its recorded scale is
			// restored before the new baseline is captured; otherwise repeated calls would
			// compound the scale.
			StopCoroutine(before);
			PingPongDic.Remove(Target);
			Vector3 originScale;
			if (PingPongOriginDic.TryGetValue(Target, out originScale))
				Target.transform.localScale = originScale;
		}
		PingPongOriginDic[Target] = Target.transform.localScale;

		// ScaleValue is used only when isBigScale is set and ScaleValue is positive. isBigScale
		// with the default ScaleValue 0 still peaks at 1.1.
		float peak = (isBigScale && ScaleValue > 0f) ? ScaleValue : 1.1f;
		IEnumerator routine = PingPongRoutine(Target, Delay, isLoop, peak, FinishCallback);
		PingPongDic.Add(Target, routine);
		StartCoroutine(routine);
	}

	private IEnumerator PingPongRoutine(GameObject Target, float Delay, bool isLoop, float Peak, Action FinishCallback)
	{
		Transform trans = Target.transform;
		Vector3 origin = trans.localScale;
		const float HalfTime = 0.15f;

		float wait = 0f;
		// Unscaled time keeps the delay and the pulse running while timeScale is 0.
		while (wait < Delay)
		{
			wait += Time.unscaledDeltaTime;
			yield return null;
		}

		do
		{
			float time = 0f;
			while (time < HalfTime * 2f)
			{
				// A destroyed or inactive target ends the current swing, and the do-while then
				// stops looping.
				if (Target == null || !Target.activeInHierarchy)
					break;
				time += Time.unscaledDeltaTime;
				// t rises from 0 to 1 over 0.15 s, then falls as 2 - time/HalfTime. At time 0.225,
				// t is 0.5, so with Peak 1.1 the scale is origin * 1.05.
				float t = Mathf.Clamp01(time / HalfTime);
				if (time > HalfTime)
					t = Mathf.Clamp01(2f - time / HalfTime);
				trans.localScale = origin * Mathf.Lerp(1f, Peak, t);
				yield return null;
			}
			if (Target == null)
				break;
			trans.localScale = origin;
		}
		while (isLoop && Target != null && Target.activeInHierarchy);

		if (Target != null)
		{
			PingPongDic.Remove(Target);
			PingPongOriginDic.Remove(Target);
		}
		if (FinishCallback != null)
			FinishCallback();
	}

	/// <summary>
	/// From 에서 To 까지 Control 을 지나는 곡선(베지어)으로 Duration 동안 움직인다 (localPosition)
	/// </summary>
	public void setPoinyToMove(Common_Cached Target, Vector3 From, Vector3 To, Vector2 Control, float Duration, Action FinishCallback = null)
	{
		StartCoroutine(PointToMoveRoutine(Target, From, To, new Vector3(Control.x, Control.y, From.z), Duration, FinishCallback));
	}

	private IEnumerator PointToMoveRoutine(Common_Cached Target, Vector3 From, Vector3 To, Vector3 Control, float Duration, Action FinishCallback)
	{
		float time = 0f;
		while (Target != null && time < Duration)
		{
			// Scaled deltaTime, unlike PingPong, so this move slows or freezes with timeScale.
			time += Time.deltaTime;
			float t = Duration > 0f ? Mathf.Clamp01(time / Duration) : 1f;
			float u = 1f - t;
			// At t 0.5 the point is 0.25 From + 0.5 Control + 0.25 To.
			Target.cachedTransform.localPosition = u * u * From + 2f * u * t * Control + t * t * To;
			yield return null;
		}
		// When Duration is zero or less the loop never runs, so this line alone places Target at
		// To.
		if (Target != null)
			Target.cachedTransform.localPosition = To;
		if (FinishCallback != null)
			FinishCallback();
	}
}
