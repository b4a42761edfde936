/*
 * Upgrade button for one bus part. On a release without dragging, and with isBusLevelUp set, it
 * records the part picked by its parent's name and shows the upgrade popup. Otherwise it opens a
 * dialog stating that the player level is too low. It uses the same tap countdown and drag-out
 * flag as the other buttons.
 */
using UnityEngine;

/// <summary>
/// 強化を行うボタン
/// </summary>
public class JapariBusBuildUpBtn : MonoBehaviour {

	/// <summary>
	/// タップされたか
	/// </summary>
	bool _isDragOut;

	/// <summary>
	/// 強化が可能か
	/// </summary>
	public bool isBusLevelUp{
		get; set;
	}


	/// <summary>
	/// タップ後動きがあるまで通らない
	/// </summary>
	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		_isDragOut = false;

		Sprite okTexture = Resources.Load<Sprite>("Common/Button/btn_small_1");
		gameObject.GetComponent<UI2DSprite>().sprite2D = okTexture;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		if( 0 < _onPressCounter ){
			_onPressCounter --;
		}
	}
	
	/// <summary>
	/// プレスで呼ばれる
	/// </summary>
	/// <param name="isDown">ボタンを押しているか</param>
	void OnPress (bool isDown) {
		if( 0 < _onPressCounter ){
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if( _isDragOut ){
				return;
			}
			_isDragOut=true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// isBusLevelUp is set from outside and stays false until then.
			if( isBusLevelUp ){
				//選んだパーツを記録
				setSelecyPartsID (this.transform.parent.name);

				//強化詳細ウィンドウを表示させる
				GameObject.Find ("BuildUpPopUp").transform.FindChild ("PopUp").gameObject.SetActive (true);
			} else {
				//強化できないのでメッセージを吐き出す
				CommonDialog.OpenFromText( "プレイヤーレベルが足りません。\nプレイヤーレベルに応じて強化できます。", "OK", null );
			}
		}
		
	}
	
	/// <summary>
	/// ドラッグされたらボタン押下処理を行わない（行かない）
	/// </summary>
	void OnDragOut() {
		_isDragOut=true;
	}

	/// <summary>
	/// The part id has to be stored before the popup is activated, because the popup's OnEnable
	/// reads it; a parent name other than the four listed leaves the previous id in place.
	/// </summary>
	private void setSelecyPartsID(string name){
		// 選んだパーツが記録させる
		if (name == "Interior")
			JapariBusBuildUpControl.SelectPartsID = 1;
		else if (name == "Body")
			JapariBusBuildUpControl.SelectPartsID = 2;
		else if (name == "Eco")
			JapariBusBuildUpControl.SelectPartsID = 3;
		else if (name == "Speed")
			JapariBusBuildUpControl.SelectPartsID = 4;
	}
}
