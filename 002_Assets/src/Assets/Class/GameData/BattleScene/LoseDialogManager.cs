/*
 * Fills the lose dialog's currency label with the sum of free and paid currency, in both Start and
 * OnEnable so reopening the dialog refreshes it. Two further methods can show that total, or
 * double the consumed KP, as digit sprites. They write the lowest digit to the "…1" child and hide
 * the child objects for digits the number does not have.
 */
using UnityEngine;

public class LoseDialogManager : MonoBehaviour
{
    void Start()
    {
        setKirakiraCount();
    }

    void OnEnable()
    {
        setKirakiraCount();
    }

    //キラキラ所持数をラベルに表示
    private void setKirakiraCount()
    {
        int kiraKira = UserData.trnUserBasic.freeMoney
            + UserData.trnUserBasic.payMoney;

        UILabel label = base.gameObject.transform.FindChild("centerBackground/kirakira").GetComponent<UILabel>();
        label.text = "(現在のキラキラ所持数:[6cffec]" + kiraKira.ToString() + "[-]個)";
    }

    //キラキラ所持数を数字画像で表示
    private void setKiraKiraTextImage()
    {
        string[] digitNames = new string[] { "Kira1", "Kira10", "Kira100", "Kira1000", "Kira10000" };

        int kiraKira = UserData.trnUserBasic.freeMoney
            + UserData.trnUserBasic.payMoney;
        string numberText = kiraKira.ToString();
        int digit = numberText.Length;

        //使わない桁は非表示
        for (int index = digit; index < digitNames.Length; index++)
        {
            UI2DSprite unused = base.gameObject.transform.FindChild("kirakiraNumber/" + digitNames[index]).GetComponent<UI2DSprite>();
            unused.gameObject.SetActive(false);
        }

        //上の桁から画像を設定
        for (int index = 0; index < numberText.Length; index++)
        {
            string number = numberText.Substring(index, 1);
            // digit-1 maps the leftmost character to the highest-place sprite, and the decrement
            // moves one place lower on each pass.
            UI2DSprite sprite = base.gameObject.transform.FindChild("kirakiraNumber/" + digitNames[digit - 1]).GetComponent<UI2DSprite>();
            sprite.sprite2D = Resources.Load<Sprite>("Battle/Images/result/result_numR_" + number);
            sprite.gameObject.SetActive(true);
            digit--;
        }
    }

    //消費KPを数字画像で表示
    private void setKpTextImage()
    {
        int kp = GameObject.Find("BattleManager").GetComponent<BattleManager>().ConsumedKP * 2;
        string[] digitNames = new string[] { "kp1", "kp10", "kp100", "kp1000", "kp10000", "kp100000" };

        string numberText = kp.ToString();
        int digit = numberText.Length;

        //使わない桁は非表示
        for (int index = digit; index < digitNames.Length; index++)
        {
            UI2DSprite unused = base.gameObject.transform.FindChild("info/" + digitNames[index]).GetComponent<UI2DSprite>();
            unused.gameObject.SetActive(false);
        }

        //上の桁から画像を設定
        for (int index = 0; index < numberText.Length; index++)
        {
            string number = numberText.Substring(index, 1);
            UI2DSprite sprite = base.gameObject.transform.FindChild("info/" + digitNames[digit - 1]).GetComponent<UI2DSprite>();
            sprite.sprite2D = Resources.Load<Sprite>("Battle/Images/result/result_numW_" + number);
            sprite.gameObject.SetActive(true);
            digit--;
        }
    }
}
