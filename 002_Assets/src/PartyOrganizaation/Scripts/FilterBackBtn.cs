/*
 * Closes the filter popup and applies the filter only if something changed. Start snapshots
 * PartySceneManager's three static filter states. On an accepted release the object named
 * FilterPopUp is destroyed. If any state now differs from the snapshot, the scroll position is
 * reset and the manager re-filters. The FilterManager status label is then set to OFF or ON, and
 * the three states are written to PlayerPrefs. The comparison uses the Start snapshot, so this
 * component has to start before the popup changes the states.
 */
using UnityEngine;

public class FilterBackBtn : MonoBehaviour {

    private bool _isDragOut;

    private PartySceneManager _partyManager;

    /// <summary>
    /// Filter states captured at Start. The release compares the current states against these to
    /// decide whether anything needs rebuilding or saving.
    /// </summary>
    private int beforeFilterMain;
    private int beforeFilterGroup;
    private int beforeFilterGround;

    private int _onPressCounter;

	void Start () 
    {
        _isDragOut = false;

        _partyManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
        
        // フィルター変更前フィルターステータス保存
        beforeFilterMain = PartySceneManager.filterStateMain;
        beforeFilterGroup = PartySceneManager.filterStateGroup;
        beforeFilterGround = PartySceneManager.filterStateGround;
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
            if(!_isDragOut)
            {
                // Set before acting, so a second release without a fresh press down does nothing.
                _isDragOut = true;
                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                
                //ポップアップを消す
                if (GameObject.Find("FilterPopUp"))
                {
                    GameObject.Destroy(GameObject.Find("FilterPopUp"));
                }
                
                // フィルター変更無いなら出荷
                if (beforeFilterMain == PartySceneManager.filterStateMain &&
                    beforeFilterGroup == PartySceneManager.filterStateGroup &&
                    beforeFilterGround == PartySceneManager.filterStateGround)
                {
                    // With no change, the popup is closed but nothing is rebuilt, relabelled or
                    // saved.
                    return;
                }

                // スクロールポジション初期化
                PartySceneManager._scrollPosX = 0f;

                // 表示更新
                _partyManager.initFilterChange(PartySceneManager.filterStateMain, PartySceneManager.filterStateGroup, PartySceneManager.filterStateGround);
                
                // フィルター表示更新
                if(GameObject.Find("FilterManager"))
                {
                    // 表示更新
                    if(PartySceneManager.filterStateMain == int.MaxValue && PartySceneManager.filterStateGroup == int.MaxValue && PartySceneManager.filterStateGround== int.MaxValue)
                    {
                        // int.MaxValue in all three states is treated as no filter and labelled
                        // OFF; any other value in any state gives ON.
                        GameObject.Find("FilterManager").transform.FindChild("status").GetComponent<UILabel>().text = "OFF";
                    }
                    else
                    {
                        GameObject.Find("FilterManager").transform.FindChild("status").GetComponent<UILabel>().text = "ON";
                    }
                }
                
                // フィルター設定値保存
                PlayerPrefs.SetInt("filterStateMain", PartySceneManager.filterStateMain);
                // The group state is stored under the key filterStateOnlyGroup, not
                // filterStateGroup, so whatever reads it back must use the same key.
                PlayerPrefs.SetInt("filterStateOnlyGroup", PartySceneManager.filterStateGroup);
                PlayerPrefs.SetInt("filterStateGround", PartySceneManager.filterStateGround);
           }
        }
    }
            
    void OnDragOut()
    {
        _isDragOut = true;

    }
}
