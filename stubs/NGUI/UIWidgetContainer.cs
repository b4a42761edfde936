// Stand-in for NGUI 3.x UIWidgetContainer (library not served by a registry): the common base of buttons, grids and bars.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
