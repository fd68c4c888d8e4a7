/*
 * Polls every listened event key once a second and tells that key's listeners only when its on/off
 * status changes. EventStatusDic holds the last status broadcast per key. While IsPreventView is
 * set, the timed check is skipped. Clearing it runs a check at once, so a change made in the
 * meantime is reported then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 기획 데이터 INFO_EVENT 의 이벤트가 켜지고 꺼지는 것을 1초마다 보고, 등록된 UI 에 알려 준다
/// IsPreventView 동안은 알림을 미뤘다가 풀릴 때 알려 준다
/// </summary>
public class UserEventManager : MonoSingleInstance<UserEventManager>
{
	private static Dictionary<string, List<UserEventInterface>> EventObjDic = new Dictionary<string, List<UserEventInterface>>();
	private Dictionary<string, bool> EventStatusDic = new Dictionary<string, bool>();
	private float CheckTime;
	private bool _IsPreventView;

	public bool IsPreventView
	{
		get { return _IsPreventView; }
		set
		{
			_IsPreventView = value;
			if (!value)
				CheckEvents();
		}
	}

	/// <summary>
	/// 이벤트가 지금 진행 중인지
	/// </summary>
	public bool IsEventOn(string Key)
	{
		UserEvent userEvent = new UserEvent(SingleInstance<ClientDataManager>.Instance.getEventData(Key));
		return userEvent.EventName != null && userEvent.IsStartEvent && userEvent.IsEnableEvent;
	}

	public void AddEventObj(string Key, UserEventInterface Obj)
	{
		List<UserEventInterface> list;
		if (!EventObjDic.TryGetValue(Key, out list))
		{
			list = new List<UserEventInterface>();
			EventObjDic.Add(Key, list);
		}
		if (!list.Contains(Obj))
			list.Add(Obj);

		bool status = IsEventOn(Key);
		// Only the first registration of a key sets its baseline. The new listener is always told
		// the current status directly, whatever the baseline.
		if (!EventStatusDic.ContainsKey(Key))
			EventStatusDic[Key] = status;
		Obj.CallEvent(status);
	}

	public static void RemoveEventObj(string Key, UserEventInterface Obj)
	{
		List<UserEventInterface> list;
		if (EventObjDic.TryGetValue(Key, out list))
			list.Remove(Obj);
	}

	void Update()
	{
		CheckTime += Time.unscaledDeltaTime;
		// Resetting to zero drops any time past one second, so checks run at most once per frame.
		if (CheckTime < 1f)
			return;
		CheckTime = 0f;
		if (!IsPreventView)
			CheckEvents();
	}

	// 상태가 바뀐 이벤트를 알린다
	private void CheckEvents()
	{
		List<string> keys = new List<string>(EventObjDic.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			string key = keys[i];
			bool status = IsEventOn(key);
			bool before;
			// A key with no recorded status is always broadcast.
			if (EventStatusDic.TryGetValue(key, out before) && before == status)
				continue;
			EventStatusDic[key] = status;

			// Copied first so a listener can remove itself inside CallEvent.
			UserEventInterface[] objs = EventObjDic[key].ToArray();
			for (int j = 0; j < objs.Length; j++)
				objs[j].CallEvent(status);
		}
	}
}
