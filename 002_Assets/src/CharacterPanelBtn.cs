/*
 * Drives one party-slot panel while PartyData.Scene is "Organization". A short tap opens "Change"
 * mode for that slot. Holding for INTERVAL_TIME seconds lifts the panel: Update raises its draw
 * depth, shifts it along z, sets _isCharacterMoved and stores its name in SelectCharaName. OnDrag
 * then slides the lifted panel horizontally. OnDrop, run on the panel it lands on, swaps slot
 * positions, party order and slot tags. On release the panel snaps back to the BASE_POS entry for
 * its tag "PanelIndex0" to "PanelIndex4".
 */
using UnityEngine;

public class CharacterPanelBtn : MonoBehaviour {
	/// <summary>
	/// Seconds a press must be held before the panel lifts; reset after every lift, release or
	/// cancel.
	/// </summary>
	private const float INTERVAL_TIME = 0.2f;
	private float _interval;
	/// <summary>
	/// Local positions of the five slots, indexed by the number in the panel's "PanelIndexN" tag.
	/// </summary>
	private Vector3[] BASE_POS = new Vector3[5] {
		new Vector3(-374, -19, 0),
		new Vector3(-223, -19, 0),
		new Vector3(-72, -19, 0),
		new Vector3(79, -19, 0),
		new Vector3(230, -19, 0)
	};
    
    /// <summary>
    /// _isLongTapped runs from press-down until the hold expires, the press is released, or a
    /// horizontal drag cancels it; _isCharacterMoved holds from the lift until release.
    /// </summary>
    private bool _isLongTapped;
    private bool _isCharacterMoved;
	private bool _isDragOut;
    private Camera _nguiCamera;
    private PartySceneManager _characterManager;
    private int _onPressCounter;

	void Start () {
        // Adds scale feedback: 1.1 while pressed, no change on hover.
        this.gameObject.AddComponent<UIButtonScale>();
        this.gameObject.GetComponent<UIButtonScale>().hover = new Vector3(1f, 1f, 1f);
        this.gameObject.GetComponent<UIButtonScale>().pressed = new Vector3(1.1f, 1.1f, 1.1f);

        _isCharacterMoved = false;
        _interval = INTERVAL_TIME;
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
        _nguiCamera = _characterManager._nguiCamera;
        init();
	}

    // Use this for initialization
    void init()
    {
    }

    void OnBecameVisible()
    {
        Debug.Log("可視状態");
    }

    void OnBecameInvisible()
    {
        Debug.Log("不可視状態");
    }

     void Update()
    {
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }

        // The press counter keeps counting down in every scene; only the hold logic below is
        // limited to Organization.
        if (PartyData.Scene != "Organization")
        {
            return;
        }

        if (_isLongTapped)
        {
            _interval -= Time.deltaTime;
            if (_interval < 0)
            {
                // BlankPanel never lifts, so its hold just ends and the timer resets.
                if (this.gameObject.name == "BlankPanel")
                {
                    Debug.Log("isblankPanel");
                    _isCharacterMoved = false;
                    _isLongTapped = false;
                    _interval = INTERVAL_TIME;
                }
                else
                {
                    // Lift: move one world unit along -z, draw 15 depth levels above the other
                    // panels, and shrink the collider to a unit box at z 100; resetPanelStatus
                    // undoes the depth change and the collider size.
                    this.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);

                    UI2DSprite[] sprites = this.gameObject.transform.GetComponentsInChildren<UI2DSprite>();
                    for(int i=0; i<sprites.Length; i++) {
                        sprites[i].depth += 15;
                    }

                    UILabel[] labels = this.gameObject.transform.GetComponentsInChildren<UILabel>();
                    for(int i=0; i<labels.Length; i++) {
                        labels[i].depth += 15;
                    }
                    Vector3 center = this.gameObject.GetComponent<BoxCollider>().center;
                    this.gameObject.GetComponent<BoxCollider>().center = new Vector3(center.x, center.y, 100f);
                    this.gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);

                    Debug.Log("_isCharacterMoved_True!!");
                    _isCharacterMoved = true;
                    _interval = INTERVAL_TIME;
                    _isLongTapped = false;
                    _characterManager.SelectCharaName = this.gameObject.name;
                }
            }
        }
    }
	
   void OnPress(bool isDown) {
		if (PartyData.Scene != "Organization") {
			return;
		}

        // Inside the debounce window a press still starts or clears the hold, but the tap,
        // snap-back and reset steps are skipped.
        if (0 < _onPressCounter) {
            if (isDown) {
                _characterManager.SelectCharaName = string.Empty;
                _isDragOut = false;
                _isLongTapped = true;
                _interval = INTERVAL_TIME;
            } else if (!isDown) {
                _isCharacterMoved = false;
                _isLongTapped = false;
                _interval = INTERVAL_TIME;
            }
            return;
        }

        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown) {
            _characterManager.SelectCharaName = string.Empty;
            _isDragOut = false;

            _isLongTapped = true;
            _interval = INTERVAL_TIME;
        }
        else if (!isDown) {
            // The tag must be PanelIndex0 to 4; any other tag gives index 5, which is past
            // BASE_POS's last entry.
            int index = getCharaIndex(this.gameObject.tag);
            this.transform.localPosition = BASE_POS[index];

            // A release with no drag-out and no lift counts as a tap: it records the slot and
            // character id, switches to "Change" and builds the change view.
            if (!_isDragOut) {
                _isDragOut = true;
                if (!_isCharacterMoved)
                {
                    SoundSwitchManager.playSE(SoundManager.SE.DONE);
                    int charaIndex = getCharaIndex(this.gameObject.tag);
                    PartySceneManager.BlankPanelIndex = charaIndex;

                    string id = _characterManager.getCharacterId(this.gameObject);
                    PartyData.ChangeSelectCharaId = id;
                    PartyData.Scene = "Change";
                    _characterManager.initChange();

                    string partyOrderId = _characterManager.getCharacterId(this.gameObject);
                }
            }
            if (_isCharacterMoved) {
                resetPanelStatus(this.gameObject);
            }
            _isCharacterMoved = false;
            _isLongTapped = false;
            _interval = INTERVAL_TIME;
        }
    }

	void OnDrag(Vector2 delta) {
		if (PartyData.Scene != "Organization") {
			return;
		}

        if (0 < _onPressCounter) {
            return;
        }

		if (_isCharacterMoved) {
			
	        // Projects the mouse through the NGUI camera at the panel's own z and keeps only x, so
	        // the panel slides horizontally within Clamp's range.
	        Vector3 pos = _nguiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z));
	        this.gameObject.transform.position = new Vector3(pos.x, this.transform.position.y, this.transform.position.z);

	        Clamp();
		}else if(Mathf.Abs(delta.x) > 10.0f)
		{
			_isLongTapped = false;
			_interval = INTERVAL_TIME;
		}
	}

	void OnDragOut() {
		if (PartyData.Scene != "Organization") {
			return;
		}

        _isDragOut = true;
	}

   void OnDrop(GameObject drag) {
		if (PartyData.Scene != "Organization") {
			return;
		}

        if (0 < _onPressCounter) {
            return;
        }

        // A swap needs a dropped object whose name contains "Panel" and a lift recorded in
        // SelectCharaName.
        if (!drag.name.Contains ("Panel")) {
			return;
		}

		if (_characterManager.SelectCharaName == string.Empty || drag.name == "StatusBtn" )
        {
            return;
        }

        // When either side is BlankPanel, this slot becomes the blank index, and the drop is
        // refused if isPartyLeader(drag) is true.
        if (this.gameObject.name == "BlankPanel" || drag.name == "BlankPanel")
        {
            PartySceneManager.BlankPanelIndex = getCharaIndex(this.gameObject.tag);
			
			if ( _characterManager.isPartyLeader(drag) ) {
				return;	
			}
        }


        // Example: dropping the PanelIndex1 panel on PanelIndex3 moves drag to BASE_POS[3] (x 79)
        // and this panel to BASE_POS[1] (x -223).
        int fromNum = getCharaIndex(this.gameObject.tag);
        int toNum   = getCharaIndex(drag.tag);

        drag.transform.localPosition = BASE_POS[fromNum];
        this.transform.localPosition = BASE_POS[toNum];

        string id1 = _characterManager.getCharacterId(drag);
        string id2 = _characterManager.getCharacterId(this.gameObject);

        _characterManager.changePartyCharacterOrder(id1,id2);
        _characterManager.setPartyStatus(drag, _characterManager.getCharacterId(drag), false);
        _characterManager.setPartyStatus(this.gameObject, _characterManager.getCharacterId(this.gameObject), false);

        // Swapping tags keeps each tag matching its new slot for later getCharaIndex calls.
        string tag1 = drag.tag;
        drag.tag = this.gameObject.tag;
        this.gameObject.tag = tag1;
    }
    
    void resetPanelStatus(GameObject obj)
    {
        UI2DSprite[] sprites = obj.transform.GetComponentsInChildren<UI2DSprite>();
        for(int i=0; i<sprites.Length; i++) {
            sprites[i].depth -= 15;
        }

        UILabel[] labels = obj.transform.GetComponentsInChildren<UILabel>();
        for(int i=0; i<labels.Length; i++) {
            labels[i].depth -= 15;
        }
        obj.GetComponent<BoxCollider>().size = new Vector3(142, 359, 300);
    }

    void Clamp() {
        Vector3 pos = this.transform.position;
        pos.x = Mathf.Clamp(pos.x, -1.2f, 0.7f);
        this.transform.position = pos;
    }

    /// <summary>
    /// Maps "PanelIndex0" to "PanelIndex4" onto 0 to 4; any other tag returns 5.
    /// </summary>
    private int getCharaIndex(string tag)
    {
        for (int index = 0; index < 5; index++)
        {
            if ("PanelIndex" + index == tag)
            {
                return index;
            }
        }

        return 5;
    }
}
