/*
 * Handles a footer button in the party scene. On release it plays a sound and then takes one of
 * three paths: it saves the edited deck to the server before changing scene, resets organization
 * in change mode, or changes scene directly. A release is skipped if the touch dragged off or
 * falls within the press cooldown. The button's GameObject name picks the destination in
 * loadScene.
 */
using UnityEngine;
using WWWKit;

public class PartyFooterBtn : MonoBehaviour
{
	private PartySceneManager _characterManager;
	private bool _isDragOut;
	private int _onPressCounter;

	void Start ()
	{
		_characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
		_isDragOut = false;
	}
	
	void Update ()
	{
		// シーン遷移直後のタッチミス対応
		if (0 < _onPressCounter)
		{
			// Counts down one per frame; while it is above zero, OnPress returns at once.
			_onPressCounter--;
		}
	}
	
	void OnPress(bool isDown)
	{
		// シーン遷移直後のタッチミス対応
		if (0 < _onPressCounter)
		{
			return;
		}
		// Both down and up events restart the cooldown at GameSettings.TAP_COUNT frames, so a
		// release arriving within that many frames of its press is ignored.
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown)
		{
			_isDragOut = false;
		}
		else
		{
			if(_isDragOut)
			{
				return;
			}
			// Setting the flag here makes a second release without a new press do nothing.
			_isDragOut = true;
			
			if("Organization" == PartyData.Scene && "PartyOrganizaationScene" == Application.loadedLevelName)
			{
				if("BackBtn" == gameObject.name)
				{
					SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
				}
				else
				{
					SoundSwitchManager.playSE(SoundManager.SE.DONE);
				}

				// 編成キャラを取得
				string deck = _characterManager.getDeckData();
				// A deck string of four commas counts as empty. Only a non-empty selected deck
				// becomes active, and an empty active deck falls back to deck 1.
				if(",,,," != _characterManager._deckList[PartySceneManager.DeckNo])
				{
					UserData.trnUserBasic.activeDeckNo = PartySceneManager.DeckNo;
				}

				if(",,,," == _characterManager._deckList[UserData.trnUserBasic.activeDeckNo])
				{
					UserData.trnUserBasic.activeDeckNo = 1;
				}

				WWWClient www =  new WWWClient(this);
				www.AddData("deck_list", deck);
				www.AddData("active", UserData.trnUserBasic.activeDeckNo.ToString());
				
				// Local deck data is saved and the scene changes only after the server accepts the
				// deck; errors are only logged, so the player stays on this screen.
				www.OnSuccess += () =>{
					_characterManager.setDeckData();
					_characterManager.saveNewCharaId();
					loadScene(gameObject.name);
				};

				www.OnNormalError += (WWWKit.NormalError normalError) =>
				{
					Debug.Log("NormalError");
				};

				www.OnError +=  (WWWKit.Error error) =>
				{
					Debug.Log("Error");
				};

				www.postConnect(GameSettings.ApiType.CharacterRegisterDeck, true);
			}
			else if("Change" == PartyData.Scene)
			{
				SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
				_characterManager.initOrganization();
			}
			else
			{
				if("BackBtn" == gameObject.name)
				{
					SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
				}
				else
				{
					SoundSwitchManager.playSE(SoundManager.SE.DONE);
				}

				loadScene(gameObject.name);
			}
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}
	
	private void loadScene(string name)
	{
		// Home needs a server call before loading, BackBtn returns to PartyData.PreScene, and any
		// name not listed here does nothing.
		if(name == "HomeScene")
		{
			WWWClient www =  new WWWClient(this);

			www.OnSuccess += () =>{
				SceneTransitionManager.LoadLevel("HomeScene", true, true);
			};
			
			www.postConnect(GameSettings.ApiType.Home, true);
		}
		else if(name == "MenuScene")
		{
			SceneTransitionManager.LoadLevel("MenuScene", true, true);
		}
		else if(name == "PartyScene")
		{
			SceneTransitionManager.LoadLevel("PartyScene", true, true);
		}
		else if(name == "AreaMapScene")
		{
			SceneTransitionManager.LoadLevel("AreaMapScene", true, true);
		}
		else if(name == "ScoutScene")
		{
			SceneTransitionManager.LoadLevel("ScoutScene", true, true);
		}
		else if(name == "ShopScene")
		{
			SceneTransitionManager.LoadLevel("ShopScene", true, true);
		}
		else if(name == "FriendScene")
		{
			SceneTransitionManager.LoadLevel("FriendScene", true, true);
		}
		else if(name == "BackBtn")
		{
		    SceneTransitionManager.LoadLevel(PartyData.PreScene, true, true);
		}
	}
}
