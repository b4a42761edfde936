// Stand-in for NGUI 3.x UIScrollView (library not served by a registry): nothing is dragged; ResetPosition scrolls back to the start,
// moving the panel as NGUI's MoveRelative does (transform and clip offset in opposite directions).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// NGUI sets the drag amount from the content's bounds and pivot; here only the clip offset
	/// goes back to zero, whatever the content.
	/// </summary>
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 co = panel.clipOffset;
		transform.localPosition += new Vector3(co.x, co.y, 0f);
		panel.clipOffset = Vector2.zero;
	}
}
