/*
 * Runs one tab button of the dictionary. The tab's parent name is mapped to an index: field tabs,
 * one tie-up tab and rarity tabs. On Start, the tie-up tab is placed after the field tabs that
 * exist, and other tabs are hidden when no field ID matches their index. A release that was not
 * dragged out hides the button, saves the index in PlayerPrefs and asks DictionaryControl to
 * rebuild the list by field or by rarity.
 */
using UnityEngine;

public class DictionaryTabControl : MonoBehaviour {

    private bool _isDragOut;
	private int				_onPressCounter;

	private const int START_POS_X = -400;
	private const int START_POS_Y = 224;
	private const int SPACE_X     = 96;

    /// <summary>
    /// Parent names map as follows: tab_0 to tab_7 give 0 to 7, tab_1000 gives TAB_TIE_UP, and
    /// tab_100 to tab_104 give 100 to 104.
    /// </summary>
    public const int TAB_MAX      = 8;
	public const int RARE_TAB_MAX = 5;
	public const int TAB_TIE_UP   = 1000;
	public const int TAB_RARE_START = 100;

    private GameObject UITabList;

    // Use this for initialization
    void Awake()
    {
        // Done in Awake so UITabList is found before any Start uses it.
        UITabList = GameObject.Find("UITabList").gameObject;
    }

    void Start()
    {
        _isDragOut = false;

        int nameIndex = checkTabIndex(this.gameObject.transform.parent.name);
        if (nameIndex == TAB_TIE_UP)
        {
            int index = 0;
            for (int i = 0; i < GameSettings.getFieldNameCount(); i++)
            {
                int id = GameSettings.getFieldIdFromIndex(i);
                if (id == -1)
                {
                    continue;
                }
                string tabName = "tab_" + id.ToString();
                if (null == UITabList.transform.FindChild(tabName))
                {
                    continue;
                }
                index++;
            }
            // Sits one slot past the existing field tabs; with 3 matching tabs, x = -400 + 96*3 =
            // -112.
            gameObject.transform.parent.localPosition = new Vector3(START_POS_X + (SPACE_X) * index, START_POS_Y, 0);
        }
        else
        {
            // Every other tab, rarity tabs included, stays visible only if some field ID equals
            // its index.
            for (int i = 0; i < GameSettings.getFieldNameCount(); i++)
            {
                int id = GameSettings.getFieldIdFromIndex(i);
                if (id == -1)
                {
                    continue;
                }
                if (nameIndex == id)
                {
                    return;
                }
            }

            // FieldTabDataにない、解放されていないタブなので非表示にする
            this.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

	void Update() {
		if ( 0 < _onPressCounter ) {
			_onPressCounter--;
		}
	}

    void OnPress(bool isDown)
    {
		if ( 0 < _onPressCounter ) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
        if (isDown)
        {
            _isDragOut = false;
        }
        else
        {
            if (_isDragOut)
            { return; }

            _isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// Only this button object is deactivated, not its parent tab.
			gameObject.SetActive (false);
            int nameIndex = checkTabIndex(this.gameObject.transform.parent.name);
            PlayerPrefs.SetInt("DictionaryTabIndex", nameIndex);
            // An index of -1 from an unknown name also takes the field branch, since it is below
            // TAB_RARE_START.
            if (TAB_TIE_UP == nameIndex || TAB_RARE_START > nameIndex)
            {
                GameObject.Find("DictionaryControl").GetComponent<DictionaryControl>().initGoodField(nameIndex);
            }
            else
            {
                GameObject.Find("DictionaryControl").GetComponent<DictionaryControl>().initRare(nameIndex);
            }
		}
	}

    void OnDragOut()
    {
        _isDragOut = true;
    }
    
    public int checkTabIndex(string tabName)
    {
        for (int i = 0; i < TAB_MAX; i++)
        {
            if (tabName == ("tab_" + i.ToString()))
            {
                return i;
            }
        }

        if (tabName == ("tab_" + TAB_TIE_UP.ToString()))
        {
            return TAB_TIE_UP;
        }

        // Matches tab_10 followed by a digit from 0 to 4, so tab_103 returns 103.
        for (int i = 0; i < RARE_TAB_MAX; i++)
        {
            if (tabName == ("tab_10" + i.ToString()))
            {
                return TAB_RARE_START + i;
            }
        }
        // Returned for any name not matched above.
        return -1;
    }
}
