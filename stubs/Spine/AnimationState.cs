// Stand-in for Spine.AnimationState, AnimationStateData, TrackEntry and Event (Spine is not here; see README).
// Nothing is drawn: entries only run their clock and raise Start/Event/Complete/End, so callers that wait for them go on.
using System.Collections.Generic;

namespace Spine
{
	public delegate void StartEndDelegate(AnimationState state, int trackIndex);
	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class AnimationStateData
	{
		public SkeletonData skeletonData;
		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float delay;
		internal int events, loops;
		internal bool ended;
		// Seconds played, and the length of one play (the animation's duration unless the caller sets it).
		public float time, endTime;
		public Animation Animation;
		public bool Loop;
		public float Time { get { return time; } set { time = value; } }
		public float EndTime { get { return endTime; } set { endTime = value; } }
		public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
	}

	public class Event
	{
		public EventData Data;
		public Event(EventData data) { Data = data; }
		public override string ToString() { return Data.Name; }
	}

	public class AnimationState
	{
		List<TrackEntry> tracks = new List<TrackEntry>();
		AnimationStateData data;
		public AnimationStateData Data { get { return data; } }
		public event StartEndDelegate Start, End;
		public event CompleteDelegate Complete;
		public event EventDelegate Event;

		public AnimationState(AnimationStateData data) { this.data = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		TrackEntry NewEntry(string animationName, bool loop, float delay)
		{
			TrackEntry e = new TrackEntry();
			e.Animation = data.skeletonData.FindAnimation(animationName);
			e.Loop = loop;
			e.delay = delay;
			e.endTime = e.Animation == null ? 0 : e.Animation.Duration;
			return e;
		}

		// Makes entry current on the track: End is raised for the old entry while it is still current
		// (handlers read it by GetCurrent); if a handler put another entry there meanwhile, that one stays.
		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			TrackEntry old = tracks[index];
			if (old != null && !old.ended)
			{
				old.ended = true;
				if (End != null) End(this, index);
				if (tracks[index] != old) return;
			}
			tracks[index] = entry;
			if (entry != null && Start != null) Start(this, index);
		}

		// Replaces what plays on the track (and drops what was queued after it).
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry e = NewEntry(animationName, loop, 0);
			SetCurrent(trackIndex, e);
			return e;
		}

		// Queues an entry to start delay seconds after the last queued one ends; on an empty track it starts now.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry e = NewEntry(animationName, loop, delay);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) { SetCurrent(trackIndex, e); return e; }
			while (last.next != null) last = last.next;
			last.next = e;
			return e;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) SetCurrent(i, null);
		}

		// Advances every track by delta seconds: the animation's event at the middle of each play, Complete at
		// the end of each play; a played non-looping entry ends (End), and a queued entry follows after its delay.
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				if (e == null) continue;
				e.time += delta;
				float end = e.endTime;
				if (end <= 0) end = 0.0001f;
				EventData ev = e.Animation == null ? null : e.Animation.eventData;
				while (ev != null && tracks[i] == e && (e.Loop || e.events == 0) && e.time >= end * (e.events + 0.5f))
				{
					e.events++;
					if (Event != null) Event(this, i, new Event(ev));
				}
				while (tracks[i] == e && (e.Loop || e.loops == 0) && e.time >= end * (e.loops + 1))
				{
					e.loops++;
					if (Complete != null) Complete(this, i, e.loops);
				}
				if (tracks[i] != e) continue;
				if (e.next != null)
				{
					if (e.time >= end + e.next.delay) SetCurrent(i, e.next);
				}
				else if (!e.Loop && e.time >= end) SetCurrent(i, null);
			}
		}
	}
}
