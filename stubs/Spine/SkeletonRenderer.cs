// Stand-in for spine-unity 2.x SkeletonRenderer (runtime not served by a registry): holds the skeleton data asset and a skeleton;
// Reset (called on Awake, as spine-unity does) makes a new skeleton. Nothing is drawn.
using UnityEngine;
using Spine;

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;

	protected virtual void Awake()
	{
		Reset();
	}

	public virtual void Reset()
	{
		skeleton = new Skeleton();
	}
}
