/*
 * Opens the character status scene for whichever character wears the accessory or costume in this
 * row, on a release that did not drag out. The current EquipControl tab chooses whether the row
 * key is looked up among the user's accessories or costumes. Presses are debounced by a
 * per-instance counter that Update lowers every frame.
 */
using UnityEngine;

public class EquipPanelCharaBtn : MonoBehaviour
{
    private bool _isDragOut;
    private int _onPressCounter;

    void Start()
    {
        _isDragOut = false;
    }

    void Update()
    {
        if (0 < _onPressCounter)
        {
            --_onPressCounter;
        }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;//多重クリック防止用

        if (isDown)
        {
            _isDragOut = false;
            return;
        }

        if (_isDragOut)
        {
            return;
        }

        EquipControl equip = GameObject.FindObjectOfType<EquipControl>();
        // The row key is the grandparent object's name, so that name must parse as an integer or
        // int.Parse throws.
        int tabIdx = int.Parse(transform.parent.parent.name);

        int targetCharacterId = 0;
        switch (equip.CurtTabState)
        {
            case EquipControl.TabState.ACCESSORY:
                {
                    targetCharacterId = UserData.trnUserAccessory[tabIdx].equipCharacterId;
                }
                break;

            case EquipControl.TabState.COSTUME:
                {
                    targetCharacterId = UserData.trnUserCostume[tabIdx].equipCharacterId;
                }
                break;

            default:
                break;
        }

        // An item that no character wears has equipCharacterId 0, so nothing happens.
        if (0 < targetCharacterId)
        {
            CharacterStatusControl.SelectCharaId = targetCharacterId;
            SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
