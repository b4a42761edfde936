/*
 * Grows the object from zero to its starting scale over animSpeed seconds, then disables itself
 * and invokes endAnimation if one is set.
 */
using UnityEngine;

public class AdvTitleAnim : MonoBehaviour {
	private float elapsedTime;
	private Vector3 originalScale;
	public float animSpeed = 0.5f;

	public System.Action endAnimation{get; set;}
	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		// Progress uses elapsed time from before this frame's increment, so the first frame draws
		// scale zero.
		float progress = elapsedTime / animSpeed;
		progress = Mathf.Clamp01(progress);
		
		transform.localScale = originalScale * progress;
		
		elapsedTime += Time.deltaTime;
		
		if(elapsedTime >= animSpeed){
			enabled = false;
			if(endAnimation != null){
				endAnimation();
			}
		}
	}
}
