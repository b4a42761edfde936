// Stand-in for NGUI 3.x UICamera (library not served by a registry): there is no screen to raycast, so a tap is delivered to a named
// object with Tap, as NGUI delivers a touch to the front-most collider it hits: OnPress(true), OnPress(false), then OnClick (UIButton runs its onClick on it);
// Unity's OnMouseDown and OnMouseUpAsButton come with the press and the release. Drag delivers a flick held over frames: the press,
// a frame, Input.mousePosition moved by the flick with OnDragStart and OnDrag, a frame, then OnDragOut as the finger leaves the object,
// OnDragEnd and the release (no click). An object placed on the target and drawn over it (a shown mask: a widget of a higher depth)
// whose collider holds the target's centre takes the touch.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool allowMultiTouch = true;

	// False when NGUI would not deliver the touch: the object is inactive or its collider is disabled or gone.
	public static bool Tap(GameObject go)
	{
		go = Hit(go);
		if (go == null) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);	// Unity's own mouse events for the touch on the collider
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static bool Drag(GameObject go, Vector2 delta)
	{
		go = Hit(go);
		if (go == null) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
		Input.mousePosition += new Vector3(delta.x, delta.y, 0f);
		go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
		go.SendMessage("OnDragOut", go, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// The object that takes a touch meant for go, as NGUI's raycast at its centre: go, or the front-most object placed on it (a widget of a
	// higher depth) whose enabled box collider holds that point; null when go is not touchable (a placeholder holds a collider unless
	// the game destroyed it).
	public static GameObject Hit(GameObject go)
	{
		Collider col = go.GetComponents<Collider>().FirstOrDefault();
		if (!go.activeInHierarchy || (col != null ? !col.enabled : !go.Grows(typeof(Collider)))) return null;
		return go.GetComponentsInChildren<BoxCollider>().Where(b => b.enabled && Depth(b.gameObject) > Depth(go) && Holds(b, go.transform.position))
			.OrderBy(b => Depth(b.gameObject)).LastOrDefault()?.gameObject ?? go;
	}

	static int Depth(GameObject go) => go.GetComponents<UIWidget>().Select(w => w.depth).DefaultIfEmpty().Max();

	static bool Holds(BoxCollider b, Vector3 p)
	{
		Vector3 d = p - b.transform.position - Vector3.Scale(b.center, b.transform.lossyScale), size = Vector3.Scale(b.size, b.transform.lossyScale);
		return Mathf.Abs(d.x) <= Mathf.Abs(size.x) / 2f && Mathf.Abs(d.y) <= Mathf.Abs(size.y) / 2f;
	}
}
