// Stand-in for NGUI 3.x UICamera (library not served by a registry): there is no screen to raycast, so a tap is delivered to a named
// object with Tap, as NGUI delivers a touch to the collider it hits: OnPress(true), OnPress(false), then OnClick (UIButton runs its onClick on it);
// Unity's OnMouseDown and OnMouseUpAsButton come with the press and the release. Drag delivers a flick: the press, OnDragStart,
// OnDrag with the move, OnDragOut as the finger leaves the object, OnDragEnd and the release (no click).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool allowMultiTouch = true;

	// False when NGUI would not deliver the touch: the object is inactive or its collider is disabled.
	public static bool Tap(GameObject go)
	{
		if (!Touchable(go)) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);	// Unity's own mouse events for the touch on the collider
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (!Touchable(go)) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragOut", go, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool Touchable(GameObject go)
	{
		Collider col = go.GetComponent<Collider>();
		return go.activeInHierarchy && (col == null || col.enabled);
	}
}
