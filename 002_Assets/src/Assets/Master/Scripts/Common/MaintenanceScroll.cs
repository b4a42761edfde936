/*
 * Sets up the maintenance window's scroll bar once in Start and records the pointer's y position
 * on the first drag frame, resetting it on release; -1000 marks no drag in progress.
 */
using UnityEngine;

public class MaintenanceScroll : MonoBehaviour {
	private const float SCROLL_MIN = 320f;
	private const float SCROLL_MAX = 320f;

	private float _nowPotition;

	private AgreementScrollBar _bar;

	void Start () {
		_nowPotition = -1000;
		_bar = GameObject.Find("MaintenanceWindow(Clone)/ScrollBar").gameObject.GetComponent<AgreementScrollBar>();
		_bar.updateBar(SCROLL_MIN, SCROLL_MAX, SCROLL_MAX, 12, 12);
	}

	void OnMouseDrag() {
		if (_nowPotition == -1000) {
			_nowPotition = Input.mousePosition.y;
		} else {
			return;
		}
	}

	void OnMouseUp() {
		_nowPotition = -1000;
	}
}
