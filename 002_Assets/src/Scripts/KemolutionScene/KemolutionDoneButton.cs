/*
 * Asks for confirmation when the button is released without a drag-out. On yes, it posts a
 * CharacterEvolution request for the character chosen by KemolutionManager. After success it shows
 * a dialog and then returns to PartyOrganizaationScene.
 */
using UnityEngine;
using WWWKit;

public class KemolutionDoneButton : MonoBehaviour {
	private bool _isDragOut;
	private int _onPressCounter;
	void Start () {
		_isDragOut = false;
	}
	
	void Update () {
		if (0 < this._onPressCounter) {
			this._onPressCounter -= 1;
		}
	}
	/// <summary>
	/// The counter works as in the back button. Both the down and the up event restart it, so a
	/// release within TAP_COUNT frames of the press is ignored.
	/// </summary>
	void OnPress (bool isDown) {
		
		if (0 < this._onPressCounter) {
			return;
		}
		
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			this._isDragOut = false;
		} else {
			if (this._isDragOut) {
				return;
			}

			System.Action actionYes = delegate {
				this.kemolutionConnect();
			};
			CommonDialog.OpenFromText("けもりゅーしょんしますか？", "はい", "いいえ", actionYes, null);
		}
	}

	private void kemolutionConnect() {
		var client = new WWWClient (this);

		// Both handlers are attached before postConnect so the reply cannot come back without a
		// handler. On a normal error the dialog only closes, and the scene stays.
		client.OnSuccess += delegate {
			System.Action action = () => {
				SceneTransitionManager.LoadLevel("PartyOrganizaationScene", true, true);
			};
			CommonDialog.OpenFromText("進化に成功しました。", "はい", action);
		};
		
		client.OnNormalError += (NormalError normalError) =>
		{
			System.Action action = () => {
				
			};
			CommonDialog.OpenFromText(normalError.ErrorMessage, "はい", action);
		};
		
		// getCharacterId returns -1 when no owned character matches, and that is sent as "-1".
		string baseMstCharacterId = GameObject.Find("KemolutionManager").GetComponent<KemolutionManager>().getCharacterId().ToString();
		client.AddData("base_character_id", baseMstCharacterId);
		client.postConnect(GameSettings.ApiType.CharacterEvolution, true);
	}

	void OnDragOut() {
		this._isDragOut = true;
	}
}
