// Stand-in for NGUI 3.x UIButton (library not served by a registry): on OnClick (sent by UICamera.Tap) it runs its onClick delegates;
// isEnabled is its collider's, as in NGUI, and the state shows as the target's colour and 2D sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public Sprite hoverSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;

	Sprite mNormalSprite2D;

	public Sprite normalSprite2D { get { return mNormalSprite2D; } set { mNormalSprite2D = value; UpdateColor(true); } }

	public override bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UpdateColor(true);
		}
	}

	// The sprite first, so that a placeholder target gets a UI2DSprite (which the colour then tints), not a bare UIWidget.
	public override void UpdateColor(bool instant)
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UI2DSprite sp = tweenTarget.GetComponent<UI2DSprite>();
		Sprite s = isEnabled ? mNormalSprite2D : disabledSprite2D;
		if (sp != null && s != null) sp.sprite2D = s;
		base.UpdateColor(instant);
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
