/*
 * Close control for the raid popup. A tap only plays the close sound and closes the
 * AreaMapPopupControl three parents up while the finished flag is set, and the tap then clears the
 * flag.
 */
using UnityEngine;

public class RaidPopup : MonoBehaviour {

	private bool _isDragOut;
	private int _onPressCounter;
	/// <summary>
	/// Static, so one flag is shared by every instance and set from outside through
	/// missionIsFinished.
	/// </summary>
	private static bool _missionIsFinished;

	/// <summary>
	/// 初期化を行います
	/// </summary>	
	private void Awake()
	{
		
	}
	
	/// <summary>
	/// スタート
	/// </summary>	
	private void Start()
	{
		_isDragOut = false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>	
	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タッチイベント
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) {return;}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (!_isDragOut && _missionIsFinished)
			{
				//キャンセル音
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				
				//終了時間を過ぎている場合だけ、ポップアップを戻ります。
				transform.parent.parent.parent.GetComponent<AreaMapPopupControl>().close();
				
				
				_missionIsFinished = false;
			}
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}

	public static void missionIsFinished(bool isFinished)
	{
		_missionIsFinished = isFinished;
	}

}
