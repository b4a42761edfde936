/*
 * Handles the farewell button on the party screen. When a release is accepted, it reads the
 * selected farewell list from PartySceneManager. If the list is empty, it only plays the close
 * sound; otherwise it opens a no/yes dialog showing the stock EXP to be gained. Choosing yes posts
 * the selected character ids to the CharacterSale API. On success, the manager's farewell list is
 * cleared, the scroll position is reset, and the filtered list and character count are rebuilt. A
 * frame counter throttles taps: OnPress sets it and Update counts it down.
 */
using UnityEngine;

using WWWKit;

public class FarewellBtn : MonoBehaviour {

    /// <summary>
    /// Set by OnDragOut and cleared on each press down, so a finger that slides off the button
    /// before lifting cancels the action.
    /// </summary>
    private bool _isDragOut;
    private PartySceneManager _partyManager;

    /// <summary>
    /// Frames left before another OnPress is accepted. An accepted event sets it to
    /// GameSettings.TAP_COUNT and Update lowers it by one per frame. Both press and release pass
    /// through this gate, so a release arriving while the counter is above zero is dropped with its
    /// action.
    /// </summary>
    private int _onPressCounter;

    
	void Start()
	{
        _partyManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
        _isDragOut = false;
	}


    void Update()
    {
        // 多連続対策
        if(0 < _onPressCounter)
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
        
        if(isDown)
        {
            _isDragOut = false;
        }

        else
        {
            if (!_isDragOut)
            {
                // お別れリストが無かったら
                if (0 == _partyManager.getFarewellList().Count)
                {
                    SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
                    return;
                }

                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                // The no answer does nothing; the dialog's own closing is all that happens.
                System.Action noAction = () =>
                {
                    return;
                };

                System.Action yesAction = () =>
                {
                    Debug.Log("売却通信");
                    // The id string is read when yes is chosen, not when the dialog opens.
                    string param = _partyManager.getFarewellData();

                    WWWClient wc = new WWWClient(this);

                    wc.AddData("character_ids", param);

                    wc.OnSuccess += delegate()
                    {
                        // フレンズリストのデータを削除
                        _partyManager.clearFarewellList();

                        // スクロールポジション初期化
                        PartySceneManager._scrollPosX = 0f;

                        // 表示更新
                        _partyManager.initFilterChange(PartySceneManager.filterStateMain, PartySceneManager.filterStateGroup, PartySceneManager.filterStateGround);
                        // Runs after the list is cleared and the filter is rebuilt, so the count
                        // reflects the sold characters being gone.
                        _partyManager.updateCharaNum();
                    };
                    
                    wc.OnNormalError += delegate(NormalError normalError)
                    {
                        CommonDialog.OpenFromText(normalError.ErrorMessage, "閉じる");
                    };
                    
                    wc.OnError += delegate(Error error)
                    {
                        error.CancelAutoExecution = true;
                        CommonDialog.OpenFromText(error.ErrorMessage, "閉じる");
                    };
                    
                    wc.postConnect(GameSettings.ApiType.CharacterSale, true);
                    
                };

                // Computed before the dialog opens so the amount can be shown in its text.
                string stockExp = _partyManager.getFarewellStockEXP().ToString();

                CommonDialog.OpenFromText("選択したフレンズとお別れしますか？\n（ストックEXP " + stockExp + "取得）\n（装備中のアクセサリは外されます。）", "いいえ", "はい", noAction, yesAction);

            }
        }
    }


    void OnDragOut()
    {
        _isDragOut = true;
    }
}
