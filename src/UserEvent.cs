/*
 * Decides from JSON-loaded settings whether a timed event is on. InfoEventData parses a named
 * event's date range, allowed weekdays, time-of-day windows and data node. IsStartEvent checks the
 * date range and weekday, while IsEnableEvent checks whether any window covers the current minute
 * of the day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserEvent {
	protected UserEvent() { }
	public UserEvent(InfoEventData _data) {
		InfoData = _data;
	}

	public class EventDuration : object {
		enum ENUM_DURATION_TYPE {
			REPEAT,
			SINGLE,
		}

		protected EventDuration() { }
		public EventDuration(SimpleJSON.JSONNode data) {
			// Expects an array of the type name (REPEAT or SINGLE), a start minute and a duration
			// in minutes, plus a repeat period in minutes at index 3 for REPEAT.
			Type = (ENUM_DURATION_TYPE)Enum.Parse(typeof(ENUM_DURATION_TYPE), data [0].Value);
			StartTime = data [1].AsInt;
			DurationTime = data [2].AsInt;
			if(Type == ENUM_DURATION_TYPE.REPEAT) 
				RepeatTime = data [3].AsInt;
		}

		ENUM_DURATION_TYPE Type;
		int StartTime;
		int DurationTime;
		int RepeatTime;

		public bool IsEnable {
			get {
				double DateTick = SingleInstance<GameManager>.Instance.NowTime;
				// NowTime is treated as seconds. The remainder by 86400 gives seconds into the
				// day, and dividing by 60 gives minutes: 3 days plus 37800 s gives 630, which is
				// 10:30.
				float Minute = (float)(DateTick % 86400d / 60d);

				switch(Type) {
				case ENUM_DURATION_TYPE.SINGLE:
					// Both ends are inclusive, so a start of 600 with a duration of 60 covers
					// minutes 600 through 660.
					if(Minute >= StartTime && StartTime + DurationTime >= Minute)
						return true;
					break;

				case ENUM_DURATION_TYPE.REPEAT:		// 반복
					// The minute is first folded into the period: period 120, start 0 and duration
					// 30 cover 0-30, 120-150, 240-270 and so on.
					float RepeatCheck = (Minute % RepeatTime);
					if(StartTime <= RepeatCheck && StartTime + DurationTime >= RepeatCheck)
						return true;
					break;
				}
				return false;
			}
		}
	}

	public class InfoEventData : object {
		protected InfoEventData() {
			DurationList = new List<EventDuration>();
			DayList = new List<DayOfWeek>();
		}
		
		public InfoEventData(string Key, SimpleJSON.JSONNode data) : this() {
			EventName = Key;

			string startDate = data ["start_date"].Value;
			StartTime = Convert.ToDateTime(startDate);
			
			string endDate = data ["end_date"].Value;
			EndTime = Convert.ToDateTime(endDate);
			
			SimpleJSON.JSONNode durationNode = data ["duration"];
			for(int i = 0; i < durationNode.Count; i++)
				DurationList.Add(new EventDuration(durationNode [i]));
			
			SimpleJSON.JSONNode dayNode = data ["day"];
			for(int i = 0; i < dayNode.Count; i++) {
				// Weekday names not defined in DayOfWeek are skipped instead of being parsed.
				if(Enum.IsDefined(typeof(DayOfWeek), dayNode [i].Value))
					DayList.Add((DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayNode [i].Value));
			}
			
			EventData = data ["data"];
		}
		
		public string EventName;
		public DateTime StartTime;
		public DateTime EndTime;

		public List<EventDuration> DurationList;
		public List<DayOfWeek> DayList;

        public SimpleJSON.JSONNode EventData;
	}

	InfoEventData InfoData;

	public string EventName {
		get { return InfoData != null ? InfoData.EventName : null; }
	}

	public bool IsEnableEvent {
		get {
            if (InfoData != null) {

                for (int i = 0; i < InfoData.DurationList.Count; i++) {
                    if (InfoData.DurationList[i].IsEnable) {
                        return true;
                    }
                }
            }

            return false;
		}
	}

	public bool IsStartEvent {
		get {
            if (InfoData != null) {
                DateTime Now = SingleInstance<GameManager>.Instance.NowDate;
                // Both the start and the end dates are inclusive.
                if (DateTime.Compare(Now, InfoData.StartTime) >= 0 && DateTime.Compare(Now, InfoData.EndTime) <= 0) {
                    // An empty day list allows every weekday.
                    if (InfoData.DayList.Count == 0 || InfoData.DayList.Contains(SingleInstance<GameManager>.Instance.NowDate.DayOfWeek)) {
                        return true;
                    }
                }
            }

            return false;
		}
	}

	public SimpleJSON.JSONNode EventData {
		get { return InfoData.EventData; }
	}
}
