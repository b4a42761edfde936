// Stand-in for NGUI 3.x UIProgressBar (library not served by a registry): keeps its value, clamped to 0..1 as NGUI does.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	float mValue = 1f;

	/// <summary>
	/// Setting the value here notifies no onChange listeners and moves no foreground, unlike NGUI.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
