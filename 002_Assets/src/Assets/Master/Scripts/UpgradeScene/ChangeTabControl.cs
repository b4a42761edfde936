/*
 * Empty component with no state or behaviour beyond its constructor.
 */
using UnityEngine;

public class ChangeTabControl : MonoBehaviour {
	public ChangeTabControl() {
	}
}
