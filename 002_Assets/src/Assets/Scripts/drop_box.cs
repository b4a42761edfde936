/*
 * Plays the Spine animation named drop when the object starts, and destroys the object once that
 * animation reports completion.
 */
using UnityEngine;

public class drop_box : MonoBehaviour {
	// Use this for initialization
	void Start () {
		SkeletonAnimation	skel	= this.gameObject.GetComponent<SkeletonAnimation>();
		// ループ再生のオフ
		skel.AnimationName       = null;
		// アニメ再生
		skel.AnimationName       = "drop";
		// 再生完了コールバック
		skel.state.Complete     += Complete;
	}

	void Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
		Destroy (this.gameObject);
	}

}
