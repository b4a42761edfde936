// Stand-in for NGUI 3.x UIButtonScale (library not served by a registry): keeps the hover and pressed scales (nothing is drawn, so no scaling is shown).
using UnityEngine;

/// <summary>
/// Only the scales are kept; NGUI's UIButtonScale tweens its target to them on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
}
