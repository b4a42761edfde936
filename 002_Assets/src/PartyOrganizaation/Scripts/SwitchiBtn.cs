/*
 * Cycles the info shown on party panels through three modes: STATUS to SKILL to EQUIP and back to
 * STATUS. Start reads the stored mode from the static PartyData.PanelInfo and sets the label to
 * match. Each accepted release advances the mode and writes it back to PartyData.PanelInfo, so the
 * choice outlives this object. It then asks PartySceneManager.changePanelInfo to redraw.
 */
using UnityEngine;

public class SwitchiBtn : MonoBehaviour {

    private bool _isDragOut;

    private PartySceneManager _characterManager;

    /// <summary>
    /// Local copy of the mode; the label shows the name of the mode it holds.
    /// </summary>
    private PartyData.PanelInfoType type;

    private int _onPressCounter;


    void Start()
    {
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();

        _isDragOut = false;

        type = PartyData.PanelInfo;

        if (type == PartyData.PanelInfoType.SKILL)
        {
            changeText("スキル");
        }
        
        else if(type == PartyData.PanelInfoType.STATUS)
        {
            changeText("ATK / HP");
        }

        else if(type == PartyData.PanelInfoType.EQUIP)
        {
            changeText("アクセサリ");
        }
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

                // Example: SKILL becomes EQUIP with the label アクセサリ. Any other value stays
                // unchanged but is still written back and redrawn.
                if(type == PartyData.PanelInfoType.SKILL)
                {
                    type = PartyData.PanelInfoType.EQUIP;
                    changeText("アクセサリ");
                }
                else if(type == PartyData.PanelInfoType.STATUS)
                {
                    type = PartyData.PanelInfoType.SKILL;
                    changeText("スキル");
                }
                else if(type == PartyData.PanelInfoType.EQUIP)
                {
                    type = PartyData.PanelInfoType.STATUS;
                    changeText("ATK / HP");
                } 

                PartyData.PanelInfo = type;

                _characterManager.changePanelInfo(type);

            }
        }
    }


    void OnDragOut()
    {
        _isDragOut = true;
    }


    private void changeText(string text)
    {
        // Requires a child object named Label that carries a UILabel.
        transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = text;
    }
}
