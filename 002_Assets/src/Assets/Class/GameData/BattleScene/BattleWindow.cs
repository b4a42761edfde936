/*
 * Forwards a completed tap on this object to BattleManager.touchCheck, passing the object's name.
 * OnPress events that arrive while the frame counter set by the previous accepted one is still
 * running are dropped. A release is forwarded only if no drag-out occurred since the press.
 */
using UnityEngine;

public class BattleWindow : MonoBehaviour
{
    private bool _isDragOut;
    private BattleManager _battleManager;
	private int _onPressCounter;

	// Use this for initialization
	void Awake()
	{
    
	}

	void Start()
    {
        this._isDragOut = false;

        this._battleManager = GameObject.Find("BattleManager").gameObject.GetComponent<BattleManager>();
    }

    // Update is called once per frame
    void Update()
    {
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
    }

    private void OnPress(bool isDown)
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		// The press and the release both set this counter. A release is therefore ignored until
		// the countdown started by its press has run out, one frame per Update.
		this._onPressCounter = GameSettings.TAP_COUNT;
			
		if (isDown) {
			this._isDragOut = false;

		} else if (!this._isDragOut) {
			//サムネイルをタップした時のみ
			this._isDragOut = true;
		
			this._battleManager.touchCheck(base.name);
		}
    }

    void OnDragOut()
    {
        this._isDragOut = true;

    }



}
