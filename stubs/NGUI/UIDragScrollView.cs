// Stand-in for NGUI 3.x UIDragScrollView (library not served by a registry): marks an object whose drags scroll its view; nothing is dragged here.
using UnityEngine;

/// <summary>
/// Empty here, whereas NGUI's class has a scrollView field and passes presses, drags and scrolls on
/// to it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
}
