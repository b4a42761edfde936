// Stand-in for spine-unity 2.x SkeletonAnimation (runtime not served by a registry): AnimationName sets track 0 of its
// Spine.AnimationState (with loop) as spine-unity 2.x does; Update advances skeleton and state by Time.deltaTime * timeScale, so a
// non-looping animation raises state.Complete after Spine.AnimationState.Duration seconds of game time. Reset makes a new state
// (dropping its handlers, as spine-unity does) and restarts the set animation.
using UnityEngine;

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	public float timeScale = 1f;
	public Spine.AnimationState state;

	string _animationName;

	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.name;
		}
		set
		{
			if (_animationName == value) return;
			_animationName = value;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	public override void Reset()
	{
		base.Reset();
		state = new Spine.AnimationState();
		if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
	}

	/// <summary>
	/// The state is never applied to bones here, whereas spine-unity applies it every frame.
	/// </summary>
	void Update()
	{
		float delta = Time.deltaTime * timeScale;
		skeleton.Update(delta);
		state.Update(delta);
	}
}
