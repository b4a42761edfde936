/*
 * Opens the character status scene for the character shown by this button's parent object. In
 * Organization or Change mode inside PartyOrganizaationScene, and only after the tutorial ends, it
 * first posts the deck to the CharacterRegisterDeck API and switches scenes only in the success
 * callback. In every other case it stores deck data locally and switches at once. Either way, the
 * parent's character id is parsed to int into CharacterStatusControl.SelectCharaId before
 * CharacterStatusScene loads.
 */
using UnityEngine;

using WWWKit;

public class StatusBtn : MonoBehaviour {

    private PartySceneManager _characterManager;

    private bool _isDragOut;

    private int _onPressCounter;


	void Start () {
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
	}

    void Update()
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }


    void OnPress(bool isDown)
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        
        if (isDown)
        {
            _isDragOut = false;
        }

        else
        {
            if (!_isDragOut)
            {
                _isDragOut = true;

                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                if ("PartyOrganizaationScene" == Application.loadedLevelName)
                {
                    if(PartyData.Scene == "Organization" || PartyData.Scene == "Change")
                    {
						// Before the tutorial ends, nothing is posted and the local path below
						// runs.
						if (TutorialData.TutorialEnd == UserData.trnUserBasic.tutorialProgress)
						{
							//編成状況の通信
							string deckListRequestData = _characterManager.getDeckData();
							// Same active-deck rule as the party back button: the current deck
							// becomes active unless it is the empty ",,,,", and an empty active
							// deck falls back to deck 1.
							if (",,,," != _characterManager._deckList[PartySceneManager.DeckNo])
							{
								UserData.trnUserBasic.activeDeckNo = PartySceneManager.DeckNo;
							}
							if (",,,," == _characterManager._deckList[UserData.trnUserBasic.activeDeckNo])
							{
								UserData.trnUserBasic.activeDeckNo = 1;
							}

                            WWWClient wc = new WWWClient(this);
                            wc.AddData("deck_list", deckListRequestData);
                            wc.AddData("active", UserData.trnUserBasic.activeDeckNo.ToString());
                            
                            wc.OnSuccess += delegate()
                            {
                                _characterManager.setDeckData();
                                _characterManager.saveNewCharaId();
                                string charaId = _characterManager.getCharacterId(gameObject.transform.parent.gameObject);
                                // The id from the parent object must parse as an int, or int.Parse
                                // throws before the scene loads.
                                CharacterStatusControl.SelectCharaId = int.Parse(charaId);

                                SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
                            };
                            
                            // Failures are only logged; the scene stays and a new press and
                            // release tries again.
                            wc.OnNormalError += delegate(NormalError normalError)
                            {
                                Debug.Log("NormalError");
                            };
                            
                            wc.OnError += delegate(Error error)
                            {
                                Debug.Log("Error");
                            };
                            // The flag passed to postConnect is false only when this component's
                            // GameObject is named HomeScene.
                            bool cancelAutoExecution = true;
                            if (this.name == "HomeScene") cancelAutoExecution = false;
                            wc.postConnect(GameSettings.ApiType.CharacterRegisterDeck, cancelAutoExecution);
                            
                            // Keeps the local path below from loading the scene before the post
                            // finishes.
                            return;
                        }
                    }
                }

                // Reached outside the party scene, in other modes, or during the tutorial.
                _characterManager.setDeckData();

                string charaId_ = _characterManager.getCharacterId(gameObject.transform.parent.gameObject);
                CharacterStatusControl.SelectCharaId = int.Parse(charaId_);

                SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
            }
        }
    }


    void OnDragOut()
    {
        _isDragOut = true;
    }
}
