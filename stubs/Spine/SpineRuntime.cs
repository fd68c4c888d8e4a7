// Stand-in for the Spine runtime (spine-csharp): AnimationState, TrackEntry, Animation, Event, Skeleton, SkeletonData.
// Plain: blank skeleton data (every named animation exists and lasts SkeletonData.DefaultDuration seconds);
// AnimationState keeps its tracks on the simulated clock and raises Start / Complete / End, and the Spine events that the host's
// table keys in an animation (Animation.Events; none in blank data).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public string name;
		public float duration;
		public Animation(string name, float duration) { this.name = name; this.duration = duration; }
		/// <summary>The events keyed in the animation: (time, event name).</summary>
		public readonly List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();
		public float Duration { get { return duration; } set { duration = value; } }
		public override string ToString() { return name; }
	}

	public class EventData
	{
		public string Name;
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data;
		public Event(EventData data) { Data = data; }
		public override string ToString() { return Data.Name; }
	}

	/// <summary>Spine's list type; only what the game calls.</summary>
	public class ExposedList<T> : List<T>
	{
		public void Clear(bool clearArray) { Clear(); }
	}

	public class SkeletonData
	{
		/// <summary>Length of an animation whose duration is not known (blank data).</summary>
		public static float DefaultDuration = 1f;
		public readonly Dictionary<string, Animation> Animations = new Dictionary<string, Animation>();

		/// <summary>Blank data: any non-empty name is an animation of DefaultDuration.</summary>
		public Animation FindAnimation(string animationName) {
			if (string.IsNullOrEmpty(animationName)) return null;
			Animation a;
			if (!Animations.TryGetValue(animationName, out a)) Animations[animationName] = a = new Animation(animationName, DefaultDuration);
			return a;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data;
		public float r = 1, g = 1, b = 1, a = 1;
		public Skeleton(SkeletonData data) { Data = data; }
		public void SetColor(Color color) { r = color.r; g = color.g; b = color.b; a = color.a; }
	}

	public class TrackEntry
	{
		public Animation animation;
		public bool loop;
		public float time, lastTime = -1, endTime, timeScale = 1;
		public override string ToString() { return animation == null ? "<none>" : animation.name; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start, End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		/// <summary>Spine events fired this frame (none: blank data).</summary>
		public ExposedList<Event> events = new ExposedList<Event>();
		public float TimeScale = 1f;

		public AnimationState(SkeletonData data) { this.data = data ?? new SkeletonData(); }

		public Animation isExistAnimation(string animationName) { return data.FindAnimation(animationName); }

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null; }

		TrackEntry NewEntry(string animationName, bool loop) {
			Animation anim = data.FindAnimation(animationName);
			if (anim == null) throw new System.ArgumentException("Animation not found: " + animationName);
			return new TrackEntry { animation = anim, loop = loop, endTime = anim.duration };
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			TrackEntry entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		void SetCurrent(int index, TrackEntry entry) {
			while (tracks.Count <= index) tracks.Add(null);
			TrackEntry current = tracks[index];
			if (current != null && End != null) End(this, index);
			tracks[index] = entry;
			if (Start != null) Start(this, index);
		}

		public void ClearTrack(int trackIndex) {
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null) return;
			if (End != null) End(this, trackIndex);
			tracks[trackIndex] = null;
		}

		public void ClearTracks() { for (int i = 0; i < tracks.Count; i++) ClearTrack(i); tracks.Clear(); }

		/// <summary>Advances every track: Complete at the end of each loop (or of a one-shot), End when a one-shot has run out or is replaced.</summary>
		public void Update(float delta) {
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float last = Mathf.Max(current.lastTime, 0f), time = current.time + delta * current.timeScale, end = Mathf.Max(current.endTime, 0.0001f);
				current.time = time;
				foreach (KeyValuePair<float, string> key in current.animation.Events)
					if (key.Key >= last && key.Key < time && Event != null) Event(this, i, new Event(new EventData(key.Value)));
				if (current.loop ? (int)(time / end) > (int)(last / end) : (last < end && time >= end)) {
					int count = (int)(time / end);
					if (Complete != null) Complete(this, i, count);
				}
				if (tracks[i] != current) continue;
				if (!current.loop && current.lastTime >= end) ClearTrack(i);
				else current.lastTime = time;
			}
		}
	}
}
