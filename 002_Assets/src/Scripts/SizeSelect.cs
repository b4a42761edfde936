/*
 * Handles a tap on a size button or the Cancel button. On release, Cancel just destroys the object
 * three parents up. Any other button parses its own name as the size, hands it to
 * CostumeBuyControl, starts the purchase and then destroys the same ancestor.
 */
using UnityEngine;

public class SizeSelect : MonoBehaviour
{
	private bool _isDragOut;
	private int _onPressCounter;

	private void Start()
	{
		this._isDragOut = false;
	}

	private void Update()
	{
		if (0 < this._onPressCounter)
		{
			this._onPressCounter--;
		}
	}

	private void OnPress(bool isDown)
	{
		if (0 < this._onPressCounter)
		{
			return;
		}

		this._onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			this._isDragOut = false;
		}
		else
		{
			if (this._isDragOut)
			{
				return;
			}

			this._isDragOut = true;
			if (base.name == "Cancel")
			{
				SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
				Object.Destroy(base.transform.parent.parent.parent.gameObject);
			}
			else
			{
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				var selectSize = int.Parse(base.gameObject.name);

				// SelectSize is set before costumeBuyConnect is called, so an object named "2"
				// sends size 2.
				GameObject.Find("EquipControl").GetComponent<CostumeBuyControl>().SelectSize = selectSize;
				GameObject.Find("EquipControl").GetComponent<CostumeBuyControl>().costumeBuyConnect();
				Object.Destroy(base.transform.parent.parent.parent.gameObject);
			}
		}
	}

	private void OnDragOut()
	{
		this._isDragOut = true;
	}
}
