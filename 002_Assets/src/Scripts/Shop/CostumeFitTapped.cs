/*
 * Opens the try-on popup when tapped. OnPress ignores events until the per-frame counter runs out
 * and clears the drag flag on press-down. On a release without a drag-out it looks up the costume
 * by id in the shop lineup and passes that entry and the color to CostumePopupControl.setCostume.
 */
using UnityEngine;

public class CostumeFitTapped : MonoBehaviour
{
    private bool _isDragOut;
    private int _cosMstId;
    private int _cosColor;
    private int _onPressCounter;

    void Start()
    {
        _isDragOut = false;
    }

    public void initParam(int cosMstId, int cosColor)
    {
        _cosMstId = cosMstId;
        _cosColor = cosColor;
    }


    private void Update()
    {
		if(0 < _onPressCounter)
		{
			_onPressCounter -- ;
		}
    }

    private void OnPress(bool isDown)
    {
		if(0 < _onPressCounter)
		{
			return;
		}
		// Both press and release refill the counter, so a release that comes within TAP_COUNT
		// frames of its press is ignored.
		_onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
            return;
        }

        if (_isDragOut)
        {
            return;
        }
        _isDragOut = true;
        // SE:ボタンSE
        SoundSwitchManager.playSE(SoundManager.SE.DONE);
        Debug.Log("試着ボタンタップ costumeID:" + _cosMstId);
        CostumeShopList costumeData = null;
        foreach (CostumeShopList cosInfo in ConnectData.shopLineupList.costumeShopList)
        {
            if (cosInfo.id == _cosMstId)
            {
                costumeData = cosInfo;
                break;
            }
        }
        Debug.Log("costumeData.name:" + costumeData.name);
        CostumePopupControl popup = GameObject.Find("CostumeRoot/CostumeParent").transform.FindChild("FitPopup").GetComponent<CostumePopupControl>();
        popup.gameObject.SetActive(true);
        popup.setCostume(costumeData, _cosColor);
    }

    private void OnDragOut()
    {
        _isDragOut = true;
    }
}
