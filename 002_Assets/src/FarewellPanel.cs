/*
 * While PartyData.Scene is "Farewell", a tap toggles this character in the manager's farewell
 * list. A selected entry has its marker icon shrunk away and is removed from the list after the
 * animation ends. An unselected entry is added with a marker that scales in. Once the list holds
 * SELECT_MAX ids, tapping an unselected panel instead opens a confirmation dialog. "Yes" posts the
 * selected ids to the CharacterSale API, and on success the list is cleared and the filtered view
 * is rebuilt from scroll position 0. It uses the same frame-count debounce and drag-out cancel as
 * the other panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarewellPanel : MonoBehaviour
{
    private const int SELECT_MAX = 10;

	private PartySceneManager _partyManager;
	private bool _isDragOut;
    private int _onPressCounter;

    public GameObject _farewellIconPrefab;

    // Use this for initialization
    void Start()
    {
		_partyManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
    }

    void Update() {
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

    void OnPress(bool isDown)
    {
		if (PartyData.Scene != "Farewell") {
			return;
		}

        if (0 < _onPressCounter) {
            return;
        }

        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else if (!isDown && !_isDragOut)
        {
            setFarewellCharacter();
        }
    }

    void OnDragOut()
    {
		if (PartyData.Scene != "Farewell") {
			return;
		}

        _isDragOut = true;
    }
    
    /// <summary>
    /// iTween calls this when the shrink finishes and passes the icon; the id stays in the list
    /// during the 0.3 s animation.
    /// </summary>
    void CompleteHandler(GameObject icon)
    {
        string id = _partyManager.getCharacterId(this.gameObject);

        Destroy(icon);

        _partyManager.removeFarewellList(id);
    }

    void setFarewellCharacter()
    {
        List<string> farewellList = _partyManager.getFarewellList();

        string id = _partyManager.getCharacterId(this.gameObject);

        if(farewellList.Contains(id))
        {
            SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

            // The marker is the child that NGUITools.AddChild made from the FarewellIcon prefab,
            // which Unity names with "(Clone)".
            GameObject icon = this.gameObject.transform.FindChild("FarewellIcon(Clone)").gameObject;
            iTween.ScaleTo(icon, iTween.Hash("x", 0,
                                             "y", 0,
                                             "time", 0.3f,
                                             "oncomplete", "CompleteHandler",
                                             "oncompletetarget", this.gameObject,
                                             "oncompleteparams", icon
            ));
        }
        else
        {
            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            // Example: with 10 ids selected, tapping an eleventh panel does not add it; the dialog
            // offers to part with the 10 already listed.
            if (SELECT_MAX <= farewellList.Count) {
                System.Action no = () => {
                    return;
                };

                System.Action yes = () => {
                    Debug.Log("売却通信");
                    string characterIds = _partyManager.getFarewellData ();

                    WWWKit.WWWClient client = new WWWKit.WWWClient(this);
                    client.AddData("character_ids", characterIds);

                    client.OnSuccess += () => {
                        _partyManager.clearFarewellList();

                        //全部リに戻す
                        PartySceneManager._scrollPosX = 0.0f;
                        _partyManager.initFilterChange(PartySceneManager.filterStateMain,
                            PartySceneManager.filterStateGroup,
                            PartySceneManager.filterStateGround
                        );

                        _partyManager.updateCharaNum();
                    };

                    client.OnNormalError += (WWWKit.NormalError normalError) => {
                        CommonDialog.OpenFromText(normalError.ErrorMessage, "閉じる", null);
                    };

                    client.OnError += (WWWKit.Error error) => {
                        error.CancelAutoExecution = true;
                        CommonDialog.OpenFromText(error.ErrorMessage, "閉じる", null);
                    };

                    client.postConnect(GameSettings.ApiType.CharacterSale, true);
                };

                string exp = _partyManager.getFarewellStockEXP().ToString();

                // The button order matches the action order: "いいえ" runs no, "はい" runs yes.
                CommonDialog.OpenFromText("選択したフレンズとお別れしますか？\n（ストックEXP " + exp+ "取得）\n（装備中のアクセサリは外されます。）", "いいえ", "はい", no, yes);
            }
            else {
                _partyManager.addFarewellList(id);

                GameObject icon = NGUITools.AddChild(this.gameObject, Resources.Load("PartyCommon/Prefabs/FarewellIcon") as GameObject);
                // Starts at 1.5 and eases down to 1 over 0.5 s.
                icon.transform.localScale = new Vector3(1.5f, 1.5f, 0f);

                iTween.ScaleTo(icon, iTween.Hash("x", 1,
                                                 "y", 1,
                                                 "time", 0.5f
                ));
            }
        }
    }
}
