/*
 * Opens the recommended-friends popup. An accepted release clones the popup prefab under the
 * object named UI Root and names the clone OptimalPopup, which is the name OptimalBtn finds and
 * destroys. If an object with that name already exists, nothing is created, so repeated taps do
 * not stack popups.
 */
using UnityEngine;

public class OptimalPopupGenerateBtn : MonoBehaviour {

    private bool _isDragOut;
    /// <summary>
    /// Prefab cloned by NGUITools.AddChild when no popup is open.
    /// </summary>
    public GameObject popup;

    private int _onPressCounter;

    void Start()
    {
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
            // A drag off the button since the press cancels the release.
            if (_isDragOut)
            {
                return;
            }

            _isDragOut = true;

            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            // ポップアップが生成されてなかったら生成
            if (!GameObject.Find("OptimalPopup"))
            {
                Debug.Log("選択したボタン：" + gameObject.name);

                GameObject g = NGUITools.AddChild(GameObject.Find("UI Root"), popup);
                g.name = "OptimalPopup";
            }


        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
