/*
 * Raises the sprite's sorting order and plays its scale tween on press. It restores order 0 and
 * reverses the tween when the pointer leaves or the tap completes.
 */
using UnityEngine;

public class FooterButtonMotion : MonoBehaviour {

	void OnMouseDown ()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
		gameObject.GetComponent<TweenScale>().PlayForward();
	}

	void OnMouseExit()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}

	void OnMouseUpAsButton ()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
