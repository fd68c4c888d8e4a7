using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 이름 붙은 타이머. 시간이 되면 콜백 (REPEAT 는 반복)
/// </summary>
public class TimerManager : MonoSingleInstance<TimerManager>
{
	public class TimerData
	{
		public enum ENUM_TIMER_TYPE
		{
			REPEAT,
		}

		public float ElapsedTime;
		public ENUM_TIMER_TYPE TimerType;
		public Action Callback;
		public float Interval;

		/// <summary>
		/// StartTime : 처음 지난 시간, Interval : 콜백 간격(초)
		/// </summary>
		public TimerData(float StartTime, ENUM_TIMER_TYPE Type, Action _Callback, float _Interval)
		{
			ElapsedTime = StartTime;
			TimerType = Type;
			Callback = _Callback;
			Interval = _Interval;
		}
	}

	private Dictionary<string, TimerData> TimerDic = new Dictionary<string, TimerData>();

	/// <summary>
	/// 타이머 추가 (같은 이름이면 바꾼다)
	/// </summary>
	public void PushTimerData(string Key, TimerData Data)
	{
		TimerDic[Key] = Data;
	}

	void Update()
	{
		List<string> keys = new List<string>(TimerDic.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			TimerData data;
			if (!TimerDic.TryGetValue(keys[i], out data))
				continue;
			data.ElapsedTime += Time.unscaledDeltaTime;
			if (data.ElapsedTime < data.Interval)
				continue;
			data.ElapsedTime = 0f;
			if (data.Callback != null)
				data.Callback();
		}
	}
}
