/*
 * Back button of the party screen, with three paths chosen by PartyData.Scene. In Organization
 * mode within PartyOrganizaationScene, it builds the deck list, picks the active deck and posts
 * both to the CharacterRegisterDeck API. On success it stores deck data and new character ids
 * before loading PartyData.PreScene. In Change mode it returns to organization through
 * initOrganization; in any other case it loads PreScene directly.
 */
using UnityEngine;

using WWWKit;

public class PartyBackBtn : MonoBehaviour {

    private PartySceneManager _characterManager;

    private bool _isDragOut;

    private int _onPressCounter;

    void Start()
    {
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
        _isDragOut = false;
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

                SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

                // 編成画面の場合
                if (PartyData.Scene == "Organization" && Application.loadedLevelName == "PartyOrganizaationScene")
                {
					// Built before activeDeckNo is adjusted; the request carries this string
					// together with the adjusted number.
					string deckListRequestData = _characterManager.getDeckData();
					// The deck being edited becomes active unless its entry is the empty ",,,,".
					// If the active deck is still empty afterwards, deck 1 is used. Example:
					// editing a filled deck 3 makes 3 active; editing an empty deck 3 while the
					// active deck 2 is empty falls back to 1.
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
                        // The scene changes only after the server accepts the deck, in this
                        // callback.
                        SceneTransitionManager.LoadLevel(PartyData.PreScene, true, true, true);
                    };
                    
                    // Errors are only logged, so the screen stays put and another press and
                    // release retries the post.
                    wc.OnNormalError += delegate(NormalError normalError)
                    {
                        Debug.Log("NormalError");
                    };
                    
                    wc.OnError += delegate(Error error)
                    {
                        Debug.Log("Error");
                    };
                    
                    wc.postConnect(GameSettings.ApiType.CharacterRegisterDeck, true);
                }

                // 編成画面に戻る
                else if (PartyData.Scene == "Change")
                {
                    _characterManager.initOrganization();
                }

                // それ以外の場合前画面に戻る
                else
                {
                    SceneTransitionManager.LoadLevel(PartyData.PreScene, true, true, true);
                }
            }
        }        
    }


    void OnDragOut()
    {
        _isDragOut = true;
    }
}
