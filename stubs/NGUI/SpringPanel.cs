// Stand-in for NGUI 3.x SpringPanel (library not served by a registry): the spring NGUI adds to a scrolled panel; nothing is dragged
// here, so none is started, and the game only switches it off.
using UnityEngine;

/// <summary>
/// Empty here; NGUI's SpringPanel moves its panel toward a target each frame and has a static
/// Begin.
/// </summary>
public class SpringPanel : MonoBehaviour
{
}
