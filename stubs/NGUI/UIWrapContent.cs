// Stand-in for NGUI 3.x UIWrapContent (library not served by a registry): keeps the item size of a wrapped list; nothing is dragged, so nothing wraps.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}
