/*
 * Assigns the starting sprites of a status panel from the caller's list: the panel itself, its
 * Mask child, its StatusBtn child and that button's Label child, in IMAGE_LIST_NUM order. The list
 * needs at least four entries. If a named child is missing, FindChild returns null and reading
 * .gameObject throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusPanelInit : MonoBehaviour
{
    private enum IMAGE_LIST_NUM
    {
        BLACK_PANEL = 0,
        STATUS_BLACK_8,
        BTN_SMALL_1,
        BTN_LABEL
    }

    public void setStartImage(List<Sprite> imageList)
    {

        GameObject maskObj     = this.gameObject.transform.FindChild("Mask").gameObject;
        GameObject statusBtnObj = this.gameObject.transform.FindChild("StatusBtn").gameObject;
        GameObject statusLabel  = statusBtnObj.transform.FindChild("Label").gameObject;
        GameObject rarity       = this.gameObject.transform.FindChild("Rarity").gameObject;

        this.gameObject.GetComponent<UI2DSprite>().sprite2D = imageList[(int)IMAGE_LIST_NUM.BLACK_PANEL];
        maskObj.GetComponent<UI2DSprite>().sprite2D      = imageList[(int)IMAGE_LIST_NUM.STATUS_BLACK_8];
        statusBtnObj.GetComponent<UI2DSprite>().sprite2D = imageList[(int)IMAGE_LIST_NUM.BTN_SMALL_1];
        statusLabel.GetComponent<UI2DSprite>().sprite2D  = imageList[(int)IMAGE_LIST_NUM.BTN_LABEL];
    }
}
