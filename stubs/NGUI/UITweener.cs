// Stand-in for NGUI 3.x UITweener (library not served by a registry): a tween that, once its duration of game time has passed
// (counted in Update), sets its end value (to when played forward, from when reversed) and switches itself off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mTime;
	bool mForward = true;

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		mForward = forward;
		mTime = 0f;
		enabled = true;
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime < duration) return;
		OnUpdate(mForward);
		enabled = false;
	}

	protected abstract void OnUpdate(bool forward);
}
