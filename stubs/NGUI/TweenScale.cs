// Stand-in for NGUI 3.x TweenScale (library not served by a registry): tweens the local scale between from and to (see UITweener).
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(bool forward)
	{
		transform.localScale = forward ? to : from;
	}
}
