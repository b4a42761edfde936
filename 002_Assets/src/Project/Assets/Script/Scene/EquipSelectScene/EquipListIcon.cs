/*
 * Turns a list slot into a button. Start adds a shared background sprite, a collider and press
 * scaling. A release that was not dragged off opens the equip scene matching PartyData.SelectEquip
 * for the character whose user id is the object's name.
 */
using UnityEngine;

public class EquipListIcon : MonoBehaviour {

	//タップ回数カウンタ
	private int _onPressCounter = 0;
	private bool _isDragOut = false;

	/// <summary>
	/// Loaded once and shared by every icon through this static field.
	/// </summary>
	private static Sprite _info_base_list_1 = null;
    private void Start()
    {

        if (null == _info_base_list_1)
        {
            _info_base_list_1 = Resources.Load<Sprite>("AccessoryCatalogScene/info_base_list_1");
        }
        //背景スプライトを設定
        gameObject.GetComponent<UI2DSprite>().sprite2D = _info_base_list_1;
        
        //コライダーとスケールボタンをアタッチ
		gameObject.AddComponent<BoxCollider>();
		gameObject.GetComponent<BoxCollider>().size = gameObject.GetComponent<UIWidget>().localSize;
		gameObject.AddComponent<UIButton>();
		gameObject.AddComponent<UIButtonScale>();
		gameObject.GetComponent<UIButtonScale>().hover = new Vector3(1.0f,1.0f,1.0f);
		gameObject.GetComponent<UIButtonScale>().pressed = new Vector3(1.1f,1.1f,1.1f);
		_isDragOut = false;
	}
    
    void Update()
    {
        //カウンタが0より大きかったら
        if (0 < _onPressCounter)
        {
            //減らす
            _onPressCounter--;
        }
    }

	/// <summary>
	/// Press and release both start a GameSettings.TAP_COUNT frame countdown that Update
	/// decrements, and any event arriving while it runs is ignored.
	/// </summary>
	void OnPress(bool isDown)
	{
		//カウンタが0より大きかったらリターン
		if (0 < _onPressCounter) return;

		//カウンタセット
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			//OnPressでDown時にドラッグフラグを初期化
			_isDragOut = false;
		}else if(!isDown && !_isDragOut){
			//OnDragOutしていなかったら
			_isDragOut = true;
			SoundSwitchManager.playSE (SoundManager.SE.DONE);
			// The name is the user character id set by EquipListControl; a non-numeric name makes
			// int.Parse throw.
			int charaId = int.Parse (name);
			EquipControl.selectedCharacterId = charaId;
			PartyData.equipPreScene = Application.loadedLevelName;
			switch (PartyData.SelectEquip) {
				case EquipButton.equipType.ALL:
				SceneTransitionManager.LoadLevel("EquipScene", true, true, true);
					break;
				case EquipButton.equipType.Accessory:
				SceneTransitionManager.LoadLevel("EquipAccessoryScene", true, true, true);
					break;
				case EquipButton.equipType.Costume:
				SceneTransitionManager.LoadLevel("EquipCostumeScene", true, true, true);
					break;
				default:
					break;
			}
		}
	}

	void OnDragOut()
	{
		//ドラッグされたらOnPressで装備画面を開かないようにする
		_isDragOut = true;
	}
}
