// Stand-in for NGUI 3.x UIRect (library not served by a registry): the base of widgets and panels, with their alpha and rectangle.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public abstract void SetRect(float x, float y, float width, float height);

	// NGUI updates anchors here; nothing is drawn, so there is nothing to update.
	public void Update() { }
}
