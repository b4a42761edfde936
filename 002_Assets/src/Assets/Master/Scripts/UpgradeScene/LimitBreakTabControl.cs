/*
 * Empty component with no state or behaviour beyond its constructor.
 */
using UnityEngine;

public class LimitBreakTabControl : MonoBehaviour {
	public LimitBreakTabControl() {
	}
}
