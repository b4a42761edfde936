/*
 * Opens the equipment list scene and records in PartyData which equipment type this button stands
 * for and which scene to return to. An ALL button also checks at Start whether list window scripts
 * exist for both accessories and costumes. If both exist, it shows the separate accessory and
 * costume buttons, moves the sale and bus buttons, and hides itself. Otherwise it only takes the
 * party menu button sprite.
 */
using UnityEngine;
using WWWKit;
using SimpleJSON;

public class EquipButton : MonoBehaviour {
	//--- enum ---
	public enum equipType {
		ALL,
		Accessory,
		Costume
	}

	//--- field ---
	private bool _isDragOut;
	/// <summary>
	/// Number of frames during which every OnPress call, down or up, is ignored. It is set to
	/// GameSettings.TAP_COUNT after each handled call and lowered by one in Update.
	/// </summary>
	private int _onPressCounter;
	[SerializeField]
	private GameObject _equipAccessoryButton;
	[SerializeField]
	private GameObject _equipCostumeButton;
	[SerializeField]
	private GameObject _saleButton;
	[SerializeField]
	private GameObject _busButton;
	[SerializeField]
	private equipType _buttonType;

	//--- method ---
	// 初期化処理
	private void Start() {
		_isDragOut = false;

		if(equipType.ALL != _buttonType){
			return;
		}

		Sprite btnbasa = Resources.Load<Sprite>("PartyMenuScene/MenuButton/party_menu_button_basa_min");

		bool existsAccessory = ResourceManager.foundSenarioScript("party/equip/AccessoryListWindowData.txt");
		bool existsCostume = ResourceManager.foundSenarioScript("party/equip/CostumeListWindowData.txt");

		// アクセサリーとコスチュームが両方対応している場合は個別ボタン表示に
		if(existsAccessory && existsCostume){
			_equipAccessoryButton.SetActive(true);
			_equipAccessoryButton.GetComponent<UI2DSprite>().sprite2D = btnbasa;
			_equipCostumeButton.SetActive(true);
			_equipCostumeButton.GetComponent<UI2DSprite>().sprite2D = btnbasa;
			_saleButton.transform.localPosition = new Vector3(100,-126,0);
			_busButton.transform.localPosition = new Vector3(348,-126,0);
			gameObject.SetActive(false);
		}else{
			gameObject.GetComponent<UI2DSprite>().sprite2D = btnbasa;
		}
	}

	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			// A release after a drag-out, or a second release with no new press in between, does
			// nothing.
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;

			// SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			PartyData.Scene = "EquipList";
			PartyData.preScene = Application.loadedLevelName;
			PartyData.SelectEquip = _buttonType;

			EquipListControl.initScroll();

			SceneTransitionManager.LoadLevel("EquipListScene",true,true,true);
		}
	}

	// ドラッグアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}
}
