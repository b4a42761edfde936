// Stand-in for NGUI 3.x UIFont (library not served by a registry): a bitmap font that labels refer to; nothing is drawn.
using UnityEngine;

/// <summary>
/// Empty here; NGUI's UIFont holds the glyph data, its material and atlas.
/// </summary>
public class UIFont : MonoBehaviour
{
}
