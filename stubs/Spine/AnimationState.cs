// Stand-in for spine-csharp 2.x Spine.AnimationState and TrackEntry (runtime not served by a registry): tracks play named animations
// that last a fixed AnimationState.Duration of game time (no skeleton is drawn); Update raises Complete, with the 2.x signature,
// once when a non-looping animation reaches its EndTime and at the end of every loop of a looping one, as spine-csharp 2.x does.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Time;
		public float EndTime;
	}

	public class AnimationState
	{
		public const float Duration = 0.5f;

		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			TrackEntry entry = new TrackEntry { Animation = new Animation(animationName, Duration), Loop = loop, EndTime = Duration };
			tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex < tracks.Count) tracks[trackIndex] = null;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float lastTime = current.Time;
				current.Time += delta;
				float endTime = current.EndTime;
				bool complete = current.Loop
					? (int)(current.Time / endTime) > (int)(lastTime / endTime)
					: lastTime < endTime && current.Time >= endTime;
				if (complete && Complete != null) Complete(this, i, (int)(current.Time / endTime));
			}
		}
	}
}
