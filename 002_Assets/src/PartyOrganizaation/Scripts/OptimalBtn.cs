/*
 * Drives the buttons of the recommended-friends popup. The button whose GameObject is named
 * btn_all asks OptimalSelect for an all-attribute pick. Buttons named in _attributes ask for a
 * pick of their mapped attribute number. The result goes to PartySceneManager.initOptimalSelect,
 * and then the object named OptimalPopup is destroyed. At Start, an attribute button turns white
 * and gets a 120 by 62 BoxCollider only if the user owns at least one character of that attribute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptimalBtn : MonoBehaviour {

    private PartySceneManager _partyManager;

    private bool _isDragOut;

    private int _onPressCounter;

    /// <summary>
    /// Name the GameObject must have to act as the all-attributes button.
    /// </summary>
    private string ALL = "btn_all";

    /// <summary>
    /// Maps button GameObject names to the attribute number passed to optimalAttribute and compared
    /// with MasterData attributes. Every button other than btn_all must be a key here, because
    /// checkBtnState indexes this dictionary directly.
    /// </summary>
    private Dictionary<string, int> _attributes = new Dictionary<string, int>()
    {
        {"btn_pure", 1},
        {"btn_passion", 4},
        {"btn_cool", 5}
    };


	void Start () 
    {
        _partyManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();

        checkBtnState();
	}

    void Update()
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    /// <summary>
    /// おすすめフレンズボタンが押された
    /// </summary>
    /// <param name="isDown"></param>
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

                // Looked up at release time, so an object named OptimalSelect must exist when the
                // button is tapped.
                OptimalSelect optimalSelect = GameObject.Find("OptimalSelect").GetComponent<OptimalSelect>();

                // 全属性
                if (gameObject.name == ALL)
                {
                    Debug.Log("選択したボタン：" + gameObject.name);

                    _partyManager.initOptimalSelect(optimalSelect.optimalAll());
                } 

                else if(_attributes.ContainsKey(gameObject.name))
                {
                    Debug.Log("選択したボタン：" + gameObject.name);
                    
                    _partyManager.initOptimalSelect(optimalSelect.optimalAttribute(_attributes[gameObject.name]));
                }

                // Runs after either branch, and also when the name matched neither, so the popup
                // always closes.
                GameObject.Destroy(GameObject.Find("OptimalPopup").gameObject);
            }
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }


    /// <summary>
    /// ボタンの状態変更
    /// </summary>
    private void checkBtnState()
    {
        // The all-attributes button needs no ownership check.
        if(gameObject.name == ALL)
        {
            return;
        }

        // Scans every owned character. The trn id comes from the dictionary key, parsed to int,
        // and is used to find the master id and then its attribute.
        IDictionary userCharacters = UserData.trnUserCharacter;
        List<string> notChara = new List<string>();
        foreach (DictionaryEntry pair in userCharacters)
        {
            int trnId = int.Parse(pair.Key.ToString());
            int mstId = UserData.trnUserCharacter[trnId].mstId;
            int attribute = MasterData.mstCharacter[mstId].Attribute;
            
            // notChara holds at most this button's own name, so the loop below changes only this
            // button, found again by name.
            if (attribute == _attributes[gameObject.name] && !notChara.Contains(gameObject.name))
            {
                Debug.Log("attribute:" + attribute);
                notChara.Add(gameObject.name);
            }
        }

        for(int i = 0; i < notChara.Count; i++)
        {
            GameObject obj = GameObject.Find(notChara[i]);
            obj.GetComponent<UI2DSprite>().color = Color.white;
            obj.GetComponent<UIButton>().defaultColor = Color.white;
            obj.AddComponent<BoxCollider>();
            obj.GetComponent<BoxCollider>().size = new Vector3(120, 62, 1);

        }
    }
}
