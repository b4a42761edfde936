/*
 * One sale tab row that toggles its own selection on each release without a drag. Selecting adds
 * its id to the catalog, shows the mask and count, and writes its selection number. Deselecting
 * hides them, removes the id, and renumbers the higher counts through resetCountNum. Reaching ten
 * selections opens the sale dialog at once.
 */
using UnityEngine;

public class SalePanel : MonoBehaviour {
    private bool _isDragOut = false;
    private int _onPressCounter = 0;

    private AccessoryCatalogControl _manager;

    void Start () {
        _manager = GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>();
        _isDragOut = false;
    }

    void Update()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    private void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown == true)
        {
            _isDragOut = false;
        }
        else
        {
            // 長押ししてたら処理しない
            if (true == _isDragOut)
            {
                return;
            }
            // Set after handling, so a second release without a new press-down is ignored.
            _isDragOut = true;

            var userAcceId = transform.GetComponent<AcceSaleInfo>().UserAcceId;
            var equipCharaId = transform.GetComponent<AcceSaleInfo>().EquipCharaId;

            // A visible count means this row is selected. Its number is read before the count is
            // hidden, because resetCountNum needs it to renumber the rest.
            if (gameObject.transform.FindChild("Sale/Count").gameObject.activeSelf)
            {
                gameObject.transform.FindChild("Sale/Mask").gameObject.SetActive(false);
                int selectNum = int.Parse(gameObject.transform.FindChild("Sale/Count/Label").gameObject.GetComponent<UILabel>().text);
                gameObject.transform.FindChild("Sale/Count").gameObject.SetActive(false);
                _manager.removeSelectSalePanelId(userAcceId);
                _manager.resetCountNum(selectNum);
            }
            else
            {
                // The id is added before the count is read, so the label shows the new total; the
                // third selection shows 3.
                _manager.setSelectSalePanelId(userAcceId);

                gameObject.transform.FindChild("Sale/Mask").gameObject.SetActive(true);
                var countField = gameObject.transform.FindChild("Sale/Count").gameObject;
                countField.SetActive(true);
                countField.transform.FindChild("Label").GetComponent<UILabel>().text = _manager.getSelectPanelNum().ToString();
                // 余談だが、10まで行ったら即時先方処理を行う
                if (10 <= _manager.getSelectPanelNum())
                {
                    if (GameObject.Find("UI Root/SaleObjects/SaleBtn"))
                    {
                        GameObject.Find("UI Root/SaleObjects/SaleBtn").GetComponent<SaleBtn>().accessorySale();
                    }
                }
            }
        }
    }

    private void OnDragOut()
    {
        _isDragOut = true;
    }

    private void panelColorChange(Color color)
    {
        var windowField = transform.FindChild("Window").gameObject;
        UI2DSprite[] elementElements = windowField.GetComponentsInChildren<UI2DSprite>();
        for (int i = 0; i < elementElements.Length; i++)
        {
            elementElements[i].color = color;
        }
    }
}
