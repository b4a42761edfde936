// Stand-in for NGUI 3.x UIButtonColor (library not served by a registry): tints its target widget with the colour of the button's state.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	Color mDefaultColor = Color.white;

	public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; UpdateColor(true); } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	// Shows the state at once (there is no fade to wait for).
	public virtual void UpdateColor(bool instant)
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) w.color = isEnabled ? mDefaultColor : disabledColor;
	}
}
