/*
 * Each time the object is enabled, restarts its Spine animation named animation as a single
 * non-looping play, then destroys the object when that play completes.
 */
using UnityEngine;
using Spine;

public class TapAnimeDestroy : MonoBehaviour {

		// Use this for initialization
		void Start () {
	}

	void OnEnable()
	{
		 SkeletonAnimation skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		skeletonAnimation.Reset();
		skeletonAnimation.AnimationName = "animation";
		skeletonAnimation.loop = false;
		skeletonAnimation.state.Complete += endAnime;
	}

	private void endAnime(Spine.AnimationState state, int trackIndex, int loopcount) {

		Object.Destroy (this.gameObject);
	}
}
